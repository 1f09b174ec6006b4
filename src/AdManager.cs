// Full-screen ad placements of the garage ("main_menu", "store_open", "iap_open"); none once ads are removed.
public class AdManager
{
    public static void ShowPHContent(string placement)
    {
        if (!PreferenceManager.AdsRemoved)
        {
            PlacementAds.AdNetwork.ShowContent(placement);
        }
    }
}
