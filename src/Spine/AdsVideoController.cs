/*
 * Offers one static call that shows a Heyzap interstitial ad.
 */
using Heyzap;
using UnityEngine;

namespace Spine
{
    public class AdsVideoController : MonoBehaviour
    {
        public static void ShowAdFull()
        {
            HZInterstitialAd.Show();
        }
    }
}
