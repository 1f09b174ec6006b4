/// <summary>
/// Offer request whose constructor sets only remaining_energy, leaving the other fields at 0 until
/// assigned.
/// </summary>
public class UTB_GameOfferReqBO
{
    public int offer_id;
    public int offer_type;
    public float remaining_energy;
    public int gems_cost;
	public UTB_GameOfferReqBO(float rem_energy)
	{
		remaining_energy = rem_energy;
	}
}
