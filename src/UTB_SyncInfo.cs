/*
 * Groups a sync_id with player stat deltas, hq position and a list of updated items.
 */
using System.Collections.Generic;

public class UTB_SyncInfo
{
    public int sync_id;
    public UTB_PlayerinfoSyncBO player_info;
    public UTB_HQInfoSyncBO hq_detail;
    public List<UTB_ItemInfoSyncBO> updated_items;
}
