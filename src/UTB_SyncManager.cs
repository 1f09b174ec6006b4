using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static accumulator of player changes waiting to be sent to the server. Changes go into SYNC, or
/// into SyncBackup while a sync is in flight.
/// </summary>
public class UTB_SyncManager
{
    static UTB_SyncInfo SYNC = null;
    static UTB_SyncInfo SyncBackup = null;

    static bool IsDataSyncable = false;
    static bool isSyncing = false;
    static int SyncCounter = 0;
	static MonoBehaviour Ref = null;

    public static void setReference(MonoBehaviour mono)
    {
        Ref = mono;
    }

    public static bool DataSyncable()
    {
        return IsDataSyncable;
    }

    public static void SetDataSyncable(bool syncable)
    {
        IsDataSyncable = syncable;
    }

    // common sync object or its backup while a sync is in flight
    static UTB_SyncInfo GetSyncBO()
    {
        if (isSyncing)
        {
            // means sync is in flight 
            // so return backup object
            // and after confirmation of sync backup will added back to SYNC
            if (SyncBackup == null)
            {
                SyncBackup = new UTB_SyncInfo();
            }

            return SyncBackup;

        }
        else if (SyncBackup != null)
        { // SyncBackup can have data which is to be added as SYNC is sync and the SYNC will be updated after response
            // if app is during sync need to add carryon data to SYNC which is created during sync in flight
            if (SYNC == null)
            {
                SYNC = SyncBackup;
            }
        }
        else
        {
            // in normal situation update SYNC
            if (SYNC == null)
            {
                SYNC = new UTB_SyncInfo();

            }
        }

        return SYNC;
    }

    static UTB_PlayerinfoSyncBO GetPlayerStatsFromSync()
    {
        // GetSyncBO is re-evaluated on every call, so all these calls must happen without
        // isSyncing changing in between.
        if (GetSyncBO().player_info == null)
        {
            GetSyncBO().player_info = new UTB_PlayerinfoSyncBO();
            GetSyncBO().player_info.hq_id = UTB_PlayerController.getHQInfo().hq_id;

        }

        return GetSyncBO().player_info;
    }

    /// <summary>
    /// Unlike the energy, xp and medal setters, this one does not refresh the stored MonoBehaviour
    /// reference.
    /// </summary>
    public static void SetCashDeltaInSync(MonoBehaviour mono, int val,int cashType)
    {
        if (val == 0)
        {
            // zero value need not to update in server
            return;
        }

        GetPlayerStatsFromSync().cash_delta += val;
        // cash_delta_type is a type code, so the latest change's type replaces the earlier one.
        GetPlayerStatsFromSync().cash_delta_type = cashType;
        // a action was performed
		UpdateSyncActionCounter ();

    }

    public static void SetEnergyDeltaInSync(MonoBehaviour mono, int val)
    {
        if (val == 0)
        {
            // zero value need not to update in server
            return;
        }
		setReference (mono);
        GetPlayerStatsFromSync().energy_delta += val;
        // a action was performed
		
		UpdateSyncActionCounter ();
    }

    public static void SetXpDeltaInSync(MonoBehaviour mono, int val)
    {
        if (val == 0)
        {
            // zero value need not to update in server
            return;
        }
		setReference (mono);
        GetPlayerStatsFromSync().xp_delta += val;
        // a action was performed
		
		UpdateSyncActionCounter ();
    }

	public static void SetMedalDeltaInSync(MonoBehaviour mono, int val)
	{
		if (val == 0)
		{
			// zero value need not to update in server
			return;
		}
		setReference (mono);
		GetPlayerStatsFromSync().medal_delta += val;
		// a action was performed
		
		UpdateSyncActionCounter ();
	}

    public static void SetGemsDeltaInSync(MonoBehaviour mono, int val)
    {
        if (val == 0)
        {
            // zero value need not to update in server
            return;
        }

        GetPlayerStatsFromSync().gems_delta += val;

        UpdateSyncActionCounter();
    }

    public static void SetTutorialStateInSync(int val)
    {
        GetPlayerStatsFromSync().is_tutorial_completed = val;
        // a action was performed
		
		UpdateSyncActionCounter ();
    }

    public static void SetEquipedTankIdInSync(int val)
    {
        GetPlayerStatsFromSync().player_equiped_tank_id = val;
        // a action was performed

		UpdateSyncActionCounter ();
    }


    public static void AddHQInfoInSyncBO(MonoBehaviour mono, UTB_HQInfoBO hInfo)
    {

		setReference (mono);

        UTB_HQInfoSyncBO New_hInfo = GetHQSyncInfoFromHQInfo(hInfo);
        // Replaces any earlier HQ entry; only the latest HQ state is kept.
        GetSyncBO().hq_detail = New_hInfo;

		UpdateSyncActionCounter ();
    }

    static UTB_HQInfoSyncBO GetHQSyncInfoFromHQInfo(UTB_HQInfoBO hInfo)
    {
        UTB_HQInfoSyncBO hInfo_new = new UTB_HQInfoSyncBO();
        hInfo_new.hq_id = hInfo.hq_id;
        hInfo_new.coordinate_x = hInfo.coordinate_x;
        hInfo_new.coordinate_y = hInfo.coordinate_y;
        hInfo_new.coordinate_z = hInfo.coordinate_z;
        return hInfo_new;
    }

    public static void AddItemInfoInSync(MonoBehaviour mono, UTB_ItemInfoBO Iinfo)
    {

        setReference(mono);

        UTB_ItemInfoSyncBO New_Iinfo = GetItemSyncInfoFromItemInfo(Iinfo);
        // the list might be null
        if (GetSyncBO().updated_items == null)
        {
            GetSyncBO().updated_items = new List<UTB_ItemInfoSyncBO>();
        }

        // check for item id is present ? then replace it, else add new one

        if (GetSyncBO().updated_items.Count > 0)
        {

            for (int i = 0; i < GetSyncBO().updated_items.Count; i++)
            {
                if (GetSyncBO().updated_items[i].player_item_id == New_Iinfo.player_item_id) 
                {
                    GetSyncBO().updated_items[i] = New_Iinfo;
                    // a action was performed
					UpdateSyncActionCounter ();

                    return;
                }
            }
        }


        GetSyncBO().updated_items.Add(New_Iinfo);
        // a action was performed

		UpdateSyncActionCounter ();
    }



    static UTB_ItemInfoSyncBO GetItemSyncInfoFromItemInfo(UTB_ItemInfoBO Iinfo)
    {
        UTB_ItemInfoSyncBO Iinfo_new = new UTB_ItemInfoSyncBO();
        // The item's item_id is copied into player_item_id, which is the key used for
        // de-duplication above.
        Iinfo_new.player_item_id = Iinfo.item_id;
        Iinfo_new.hq_id = Iinfo.hq_id;
        Iinfo_new.item_type = Iinfo.item_type;
        Iinfo_new.item_sub_type = Iinfo.item_sub_type;
        Iinfo_new.coordinate_x = Iinfo.coordinate_x;
        Iinfo_new.coordinate_y = Iinfo.coordinate_y;
        Iinfo_new.coordinate_z = Iinfo.coordinate_z;

        return Iinfo_new;
    }

    /// <summary>
    /// Every recorded change marks the data syncable. Once SYNC_MAX_ACTION_LIMIT changes have been
    /// counted, the counter resets and a sync starts, using Ref, which may be null.
    /// </summary>
    static void UpdateSyncActionCounter()
    {
        SetDataSyncable(true); // you need sync now as data action is recorded

        SyncCounter++;

        if (SyncCounter < UTB_Constants.SYNC_MAX_ACTION_LIMIT)
        {
            return;
        }
        // enough actions were recorded, start a sync
        SyncCounter = 0;
        SyncData(Ref, onSyncResponse);

    }


    /**
     * This method will try to update the local data state into saved to server
     */
    public static void SyncData()
    {
        SyncDataLocal(null, onSyncResponse);
    }

    public static void SyncData(MonoBehaviour mono, System.Action<bool, string> Callback)
    {
        setReference(mono);

        SyncDataLocal(mono, Callback);
    }


    static void SyncDataLocal(MonoBehaviour mono, System.Action<bool, string> Callback)
    {
        if (mono == null)
        {
            if (Ref == null)
            {
                // the transport's own object lives across scenes and can run the coroutine
                Ref = Object.FindObjectOfType<UTB_DataTransmissionController>();
            }
            // need ref to start coroutine
            mono = Ref;
        }

        // Sets isSyncing and sends SYNC, so from now on writes go to SyncBackup until the reply
        // clears the flag.
        if (DataSyncable() && !isSyncing)
        {// yes data is modified now

            // obviously sync is in process now
            // Hence tell SYNC is running SYNC need not to update until sync got response(got sync code)
            isSyncing = true;
            UTB_ServerCallsController.Sync(mono, SYNC, (code, message, info) =>
            {
                if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
                {
                    SetSyncBO(info);
                }
                else
                {
                    isSyncing = false; // SYNC keeps its data for the next try
                }
                Callback(code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message);
            });
            return;
        }
        Callback(!DataSyncable(), string.Empty); // nothing to sync, or a sync is in flight
    }



    // sync response needs no handling
    static void onSyncResponse(bool status, string m)
    {
        // need not to do anything update ui 
        // as sync response is not important

    }



    /// <summary>
    /// Sets the sync object.
    /// 
    /// on success response setting the request copy as actual copy
    /// 
    /// send the request and store copy for request
    /// when response success update SYNC with the request copy
    /// </summary>
    /// <param name="info">Sync info.</param>
    public static void SetSyncBO(UTB_SyncInfo info)
    {
        // When backup data exists, the received info is discarded and the data stays marked
        // syncable, so the backup is sent next time.
        isSyncing = false;// sync response done

        if (SyncBackup != null)
        {
            // NOT: sync backup is used only when SYNC is in flight

            SYNC = SyncBackup;
            SyncBackup = null;
            // now backup data will be added to SYNC

        }
        else
        {
            // With no writes during the flight, the server copy replaces SYNC and the dirty flag
            // is cleared.
            SetDataSyncable(false);// server SYNC sync with data

            // dump the received SYNC it is the valid fresh compatibility copy
            SYNC = info;

            // this  data will be sent in next SYNC request
        }
    }

}
