/// <summary>
/// Mission result request whose constructor takes mission number, required energy and status, in
/// that order, and copies each to its field.
/// </summary>
public class UTB_MissionResultRequestBO
{
    public int current_mission_no;
    public int required_mission_energy;
    public int mission_status;
	public UTB_MissionResultRequestBO(int mission_no, int req_energy, int status)
	{
		current_mission_no = mission_no;
		required_mission_energy = req_energy;
		mission_status = status;
	}
}
