// Stand-in for the Heyzap ad service, which is not rebuilt: calls are logged and no ad is ever shown.
using UnityEngine;

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public static void Fetch()
        {
            Debug.Log("Heyzap: interstitial fetched");
        }

        public static void Show()
        {
            Debug.Log("Heyzap: interstitial ad requested (none is shown)");
        }
    }
}
