// Stand-in of the placement ad network: showing a placement records it and logs it; nothing is fetched.
using System.Collections.Generic;
using UnityEngine;

namespace PlacementAds
{
    public static class AdNetwork
    {
        // Placements shown, in order.
        public static readonly List<string> Shown = new List<string>();

        public static void ShowContent(string placement)
        {
            Shown.Add(placement);
            Debug.Log("Ads: placement " + placement);
        }
    }
}
