// Stand-in for Google Mobile Ads, which can't be had here: Load hands the callback a stand-in ad,
// and Show writes one line to the console and reports the ad dismissed.
using System;
using Android.App;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
    }

    public class LoadAdError
    {
    }

    public class FullScreenContentCallback
    {
        public virtual void OnAdDismissedFullScreenContent()
        {
        }
    }
}

namespace Android.Gms.Ads.Interstitial
{
    public class InterstitialCallback
    {
        public virtual void OnAdLoaded(InterstitialAd interstitialAd)
        {
        }

        public virtual void OnAdFailedToLoad(LoadAdError error)
        {
        }
    }

    public class InterstitialAd
    {
        public FullScreenContentCallback FullScreenContentCallback { get; set; }

        public static void Load(Activity context, string adUnitId, AdRequest request, InterstitialCallback callback)
        {
            callback.OnAdLoaded(new InterstitialAd());
        }

        public void Show(Activity activity)
        {
            Console.WriteLine("interstitial ad shown");
            FullScreenContentCallback?.OnAdDismissedFullScreenContent();
        }
    }
}
