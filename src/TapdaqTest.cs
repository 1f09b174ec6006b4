using UnityEngine;

// The banner ad of the garage's start views; none once ads are removed.
public class TapdaqTest : MonoBehaviour
{
    public string mainMenuPlacement = "main_menu_banner";

    public void showTapDaqMainmenuAd()
    {
        if (!PreferenceManager.AdsRemoved)
        {
            BannerAds.Banner.Show(mainMenuPlacement);
        }
    }

    public void hideTapDaqMainmenuAd()
    {
        BannerAds.Banner.Hide(mainMenuPlacement);
    }
}
