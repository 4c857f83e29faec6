/*
 * Receives the result of an interstitial ad load and records it on Activity1. A loaded ad is
 * stored with a FullScreenContentCallbackOverride attached, a failed load clears the stored ad,
 * and both cases reset Commons.IsAdsLoading.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;

namespace Halma
{
    public class InterstitialCallbackinherit : InterstitialCallback
    {
        public override void OnAdLoaded(InterstitialAd interstitialAd)
        {
            // The cast throws if the running activity is not an Activity1.
            Activity1 A = (Activity1)Microsoft.Xna.Framework.Game.Activity;
            A.interstitialAd = interstitialAd;
            A.interstitialAd.FullScreenContentCallback = new FullScreenContentCallbackOverride();
            halmavs2015.Commons.IsAdsLoading = false;
            base.OnAdLoaded(interstitialAd);
        }

        public override void OnAdFailedToLoad(LoadAdError p0)
        {
            Activity1 A = (Activity1)Microsoft.Xna.Framework.Game.Activity;
            A.interstitialAd = null;
            halmavs2015.Commons.IsAdsLoading = false;
            base.OnAdFailedToLoad(p0);
        }
    }
}
