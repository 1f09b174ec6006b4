/// <summary>
/// Sync payload giving one hq_id and its float x, y and z position.
/// </summary>
public class  UTB_HQInfoSyncBO
{
    public int hq_id;  
    public float coordinate_x;  
    public float coordinate_y;  
    public float coordinate_z;	   
}
