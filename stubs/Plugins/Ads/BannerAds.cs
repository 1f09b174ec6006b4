// Stand-in of the banner ad network: a banner per placement is shown or hidden; nothing is fetched.
using System.Collections.Generic;
using UnityEngine;

namespace BannerAds
{
    public static class Banner
    {
        // Placements whose banner is on screen.
        public static readonly HashSet<string> Visible = new HashSet<string>();

        public static void Show(string placement)
        {
            Visible.Add(placement);
            Debug.Log("Ads: banner " + placement + " shown");
        }

        public static void Hide(string placement)
        {
            Visible.Remove(placement);
            Debug.Log("Ads: banner " + placement + " hidden");
        }
    }
}
