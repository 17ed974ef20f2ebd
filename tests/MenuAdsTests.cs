using ChartboostSDK;
using UnityEngine;
using Xunit;

/// <summary>
/// The first scene, the menu, the loading screen and the ads, as the example builds them, with the
/// Chartboost and AdMob stand-ins.
/// </summary>
public class MenuAdsTests : SceneTest
{
    [Fact]
    public void FirstAdsManagerLoadsTheMenuAndStaysTheOnlyInstance()
    {
        Scenes.Start();
        Scenes.Run(0.1f);
        AdsManager first = AdsManager.Instance;
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
        // The count stays at 1 after the first scene loads again, matching the single instance
        // asserted above.
        Assert.Equal(1, Logged("Chartboost: cacheMoreApps"));

        Application.LoadLevel(Scenes.First);
        Scenes.Run(0.1f);
        Assert.Same(first, AdsManager.Instance);
        Assert.Equal(Scenes.First, Application.loadedLevelName);
        Assert.Equal(1, Logged("Chartboost: cacheMoreApps"));
    }

    [Fact]
    public void LoadingScreenLoadsTheStoredLevelAfterFiveSeconds()
    {
        Scenes.Start();
        Scenes.Run(0.1f);
        PlayerPrefs.SetString("playerLevel", Scenes.Level);
        Application.LoadLevel(Scenes.Loading);
        // 0.1 + 4.8 s is still under the five-second wait, and the next 0.3 s crosses it.
        Scenes.Run(4.8f);
        Assert.Equal(Scenes.Loading, Application.loadedLevelName);
        Scenes.Run(0.3f);
        Assert.Equal(Scenes.Level, Application.loadedLevelName);

        // Starting straight at the loading screen, the expected scene after 5.1 s is "menu", not
        // the level stored earlier.
        Scenes.Start(Scenes.Loading);
        Scenes.Run(5.1f);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void ClosedChartboostAdLetsTheLoadingScreenGoOnAtOnce()
    {
        Scenes.Start();
        Scenes.Run(0.1f);
        Application.LoadLevel(Scenes.Loading);
        Scenes.Run(1);
        Chartboost.showInterstitial(CBLocation.Default);
        // Only one simulated second has passed, so the switch to "menu" follows the shown
        // interstitial, not the timer.
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuButtonsPlayRateShareMoreAndExit()
    {
        Scenes.Start();
        Scenes.Run(0.2f);
        MainMenuController menu = UnityEngine.Object.FindObjectOfType<MainMenuController>();
        menu.OnBtnRate();
        menu.OnBtnVk();
        menu.OnBtnFb();
        Assert.Equal(1, Logged("Google Play Game Link not defined"));
        // Both the VK and the Facebook buttons log this line, hence 2.
        Assert.Equal(2, Logged("Social Group Link not defined"));
        Assert.Equal(0, Logged("Application.OpenURL"));

        menu.bundleIdentifier = "com.example.cargo";
        menu.fbLink = "https://facebook.example/cargo";
        menu.OnBtnRate();
        menu.OnBtnFb();
        // The rate link is the Play Store details URL with bundleIdentifier appended.
        Assert.Equal(1, Logged("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.cargo"));
        Assert.Equal(1, Logged("Application.OpenURL https://facebook.example/cargo"));

        menu.OnBtnMore();
        Assert.Equal(1, Logged("Chartboost: showMoreApps"));
        menu.OnBtnExit();
        Assert.Equal(1, Logged("Application.Quit"));
        menu.OnBtnPlay();
        Assert.Equal(Scenes.Level, Application.loadedLevelName);
    }

    [Fact]
    public void PlacesShowChartboostAdsOnlyWithTheirFlagOnceTheTimerRunsOut()
    {
        Scenes.Start();
        Scenes.Run(0.1f);
        AdsManager ads = AdsManager.Instance;
        ads.ShowAds(Location.Pause);
        // At 12.1 s, neither call below produces a Chartboost interstitial.
        Scenes.Run(12);
        ads.ShowAds(Location.Garage);
        Assert.Equal(0, Logged("Chartboost: showInterstitial"));

        ads.ShowAds(Location.Pause);
        ads.ShowAds(Location.MissionEnd);
        // At about 41 s, one of the three calls after the 12-second mark has shown an
        // interstitial.
        Scenes.Run(29);
        ads.ShowAds(Location.MissionEnd);
        Assert.Equal(1, Logged("Chartboost: showInterstitial"));
        Scenes.Run(1.5f);
        ads.ShowAds(Location.MissionEnd);
        Assert.Equal(2, Logged("Chartboost: showInterstitial"));

        ads.ShowAds(Location.Quit);
        // Quit arrives between 1.1 and 1.3 s after the call.
        Scenes.Run(1.1f);
        Assert.Equal(0, Logged("Application.Quit"));
        Scenes.Run(0.2f);
        Assert.Equal(1, Logged("Application.Quit"));
    }

    [Fact]
    public void MainMenuShowsAdmobFirstOnceItsTimerRunsOutUnlessClickedTwice()
    {
        void MenuAfterAdTimers(int clicks)
        {
            Scenes.Start();
            Scenes.Run(0.1f);
            // The click count is set before the 31 s wait.
            AdsManager.Instance.admobAdClickCount = clicks;
            Scenes.Run(31);
            Application.LoadLevel(Scenes.Menu);
            Scenes.Run(0.1f);
        }

        MenuAfterAdTimers(0);
        Assert.Equal(1, Logged("AdMob: ShowInterstitialAd"));
        Assert.Equal(0, Logged("Chartboost: showInterstitial"));
        MenuAfterAdTimers(2);
        // The count stays at 1 from the first run, and Logged also counts the Main Menu line as a
        // "showInterstitial" match.
        Assert.Equal(1, Logged("AdMob: ShowInterstitialAd"));
        Assert.Equal(1, Logged("Chartboost: showInterstitial Main Menu"));
    }
}
