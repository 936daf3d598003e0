using GoogleMobileAds.Api;
using UnityEngine;

public class Ads : MonoBehaviour
{
    public string adUnitId;

    public static BannerView bannerView;

    // Awake, so that the banner is there before Controls.Start on every load of Gameplay
    void Awake()
    {
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest());
    }
}
