using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.OS;
using Firebase.Analytics;
using halmavs2015;
using Microsoft.Xna.Framework;

namespace Halma
{
    /// <summary>
    /// The launcher activity: runs the game, preloads the interstitial ad and sends analytics
    /// events.
    /// </summary>
    public class Activity1 : AndroidGameActivity
    {
        /// <summary>
        /// Google's test unit for interstitial ads.
        /// </summary>
        private const string InterstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";

        /// <summary>
        /// The loaded ad, set by InterstitialCallbackinherit and dropped once it has been shown.
        /// </summary>
        public InterstitialAd interstitialAd;

        private Game1 game;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            game = new Game1();
            game.Run();
        }

        /// <summary>
        /// Starts loading an ad unless one is loaded or loading already.
        /// </summary>
        public void PreloadInterstitialAd()
        {
            if (interstitialAd != null || Commons.IsAdsLoading)
            {
                return;
            }
            Commons.IsAdsLoading = true;
            InterstitialAd.Load(this, InterstitialAdUnitId, new AdRequest(), new InterstitialCallbackinherit());
        }

        public void SendEvent(string name)
        {
            FirebaseAnalytics.GetInstance(this).LogEvent(name, new Bundle());
        }
    }

    /// <summary>
    /// Once the shown ad is dismissed, it is dropped and the next one is preloaded.
    /// </summary>
    public class FullScreenContentCallbackOverride : FullScreenContentCallback
    {
        public override void OnAdDismissedFullScreenContent()
        {
            Activity1 A = (Activity1)Game.Activity;
            A.interstitialAd = null;
            A.PreloadInterstitialAd();
            base.OnAdDismissedFullScreenContent();
        }
    }
}
