// Stands in for the Google Mobile Ads service: keeps the banner's state and logs each change. No ad is fetched.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class AdServiceBannerClient : IGoogleMobileAdsBannerClient
    {
        string adUnitId;
        AdSize adSize;
        AdPosition position;
        bool loaded, shown, destroyed;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
            shown = true;
            Log("created");
        }

        /// <summary>
        /// Loaded at once, with the request ignored; the real client loads an ad asynchronously.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; Log("loaded"); }
        public void ShowBannerView() { shown = true; Log("shown"); }
        public void HideBannerView() { shown = false; Log("hidden"); }
        public void DestroyBannerView() { destroyed = true; Log("destroyed"); }

        void Log(string change) => Debug.Log("Banner " + change + ": " + adUnitId + " " + adSize.width + "x" + adSize.height + " " + position
            + (loaded ? ", loaded" : "") + (shown ? ", shown" : ", hidden") + (destroyed ? ", destroyed" : ""));
    }
}
