/*
 * Shows a Google Mobile Ads banner at the top of the screen, in the lite build only. The banner is
 * loaded hidden on enable and shown when a level ends. It is hidden when a level starts, when
 * level choice opens, or when any of the four end-of-level buttons is clicked. In the full build
 * OnEnable only destroys an existing banner, and OnDisable removes every handler and destroys the
 * banner.
 */
using Assets.Scripts.Global;
using GoogleMobileAds.Api;
using UnitySharedLibrary.Global;
using UnityEngine;

public class GoogleMobileAdsScript : MonoBehaviour
{
    /// <summary>
    /// Null until the lite path of OnEnable creates it; ShowBanner and HideBanner assume it is set,
    /// which holds because only the lite path subscribes them.
    /// </summary>
    private BannerView _bannerView;
    
    private void OnEnable()
    {
        // The full build returns here, so no events are subscribed and no banner is created.
        if (!Globals.LITE)
        {
            if (_bannerView != null)
            {
                _bannerView.Destroy();
            }
            return;
        }

        Singleton<PlaceSwitcher>.Instance.PlaceLevelStarted += OnPlaceLevelStarted;
        Singleton<PlaceSwitcher>.Instance.ChooseLevelPhase += OnChooseLevelPhase;
        Singleton<PlaceSwitcher>.Instance.PlaceEndOfLevel += OnPlaceEndOfLevel;

        Singleton<GUISwitcher>.Instance.EolRestartButton.ButtonClicked += HideBanner;
        Singleton<GUISwitcher>.Instance.EolLevelsButton.ButtonClicked += HideBanner;
        Singleton<GUISwitcher>.Instance.EolNextButton.ButtonClicked += HideBanner;
        Singleton<GUISwitcher>.Instance.EolBuyFullGameButton.ButtonClicked += HideBanner;

        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        MyLogger.Info("Initializing Google Ads");
        
        _bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        _bannerView.AdLoaded += HandleAdLoaded;
        _bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        _bannerView.AdOpened += HandleAdOpened;
        _bannerView.AdClosing += HandleAdClosing;
        _bannerView.AdClosed += HandleAdClosed;
        _bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Loading starts while the banner is hidden at once; it becomes visible only through
        // ShowBanner when PlaceEndOfLevel fires.
        RequestBanner();
        HideBanner();
    }

    /// <summary>
    /// Removing a handler that was never added, as in the full build, does nothing for C# events,
    /// so no LITE check is needed. The null checks cover singletons that are already gone.
    /// </summary>
    private void OnDisable()
    {
        if (Singleton<PlaceSwitcher>.Instance != null)
        {
            Singleton<PlaceSwitcher>.Instance.PlaceLevelStarted -= OnPlaceLevelStarted;
            Singleton<PlaceSwitcher>.Instance.ChooseLevelPhase -= OnChooseLevelPhase;
            Singleton<PlaceSwitcher>.Instance.PlaceEndOfLevel -= OnPlaceEndOfLevel;
        }

        if (Singleton<GUISwitcher>.Instance != null)
        {
            Singleton<GUISwitcher>.Instance.EolRestartButton.ButtonClicked -= HideBanner;
            Singleton<GUISwitcher>.Instance.EolLevelsButton.ButtonClicked -= HideBanner;
            Singleton<GUISwitcher>.Instance.EolNextButton.ButtonClicked -= HideBanner;
            Singleton<GUISwitcher>.Instance.EolBuyFullGameButton.ButtonClicked -= HideBanner;
        }
        if (_bannerView != null)
        {
            _bannerView.Destroy();
        }
    }

    private void OnPlaceEndOfLevel(Assets.Scripts.Game.Score.EolMetadata metadata)
    {
        ShowBanner();
    }

    private void OnChooseLevelPhase()
    {
        HideBanner();
    }

    private void OnPlaceLevelStarted()
    {
        HideBanner();
    }

    private void RequestBanner()
    {
        // A request built with the builder's default options only.
        var request = new AdRequest.Builder()
            .Build();

        _bannerView.LoadAd(request);
    }

    private void ShowBanner()
    {
        _bannerView.Show();
    }

    private void HideBanner()
    {
        _bannerView.Hide();
    }

    public void HandleAdLoaded()
    {
    }

    public void HandleAdFailedToLoad(string message)
    {
    }

    public void HandleAdOpened()
    {
    }

    private void HandleAdClosing()
    {
    }

    public void HandleAdClosed()
    {
    }

    public void HandleAdLeftApplication()
    {
    }
}
