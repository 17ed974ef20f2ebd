using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Singleton that survives scene loads and decides when interstitials may be shown; Chartboost ads
/// are gated by one timer and AdMob ads by a second timer plus a click cap of two.
/// </summary>
public class AdsManager : MonoBehaviour
{
    // Создаем объект, к которому можно будет обращаться из вне
    public static AdsManager Instance { get; private set; }
	public Market market;
	// ADCOLONY 
	public string bundleVersion;// bundleVersion это внутренняя версия нашего игрового app в пределах аккаунта Adcolony (Control Panel application versions)
    //adcolony GooglePlay settings
    public string adcolonyAppId_GP;//Сюда мы должны будем вставить набор цифр с знаком "app", которые идут после слова "applications" в ссылке с странице нашего баннера в Adcolony (после login)
    public string adcolonyZone_GP;//Сюда мы должны будем вставить набор цифр с знаком "vz", которые идут после слова "zones" в ссылке с странице нашего баннера в Adcolony
    public string adcolonyZoneV4VC_GP;//Зоны релевантны размеру экрана для баннера, V4VC для видео за награду
    //adcolony Amazon settings
    public string adcolonyAppId_Amazon;
    public string adcolonyZone_Amazon;
    public string adcolonyZoneV4VC_Amazon;
    //unityads settings
    public string unityadsGameId;
    public string unityadsZoneV4VC;

    public bool adsInMainMenu;
    public bool adsInGarage;
    public bool adsInPreview;
    public bool adsAtPause;
	public bool adsAtMissionEnd;
	public bool adsAtQuit;
	
	public float delayBetweenAds;
	public float delayBetweenAdmobAd;

    public bool autoLoadNextScene;
    public string levelName;

    private int curAdsId = 0;
    private int curAdsV4VCId = 0;

    private string adcolonyAppId, adcolonyZone, adcolonyZoneV4VC;

    private bool itsTimeToShowAds;
    private float timeToShowAdsDelay = 0;
    private bool itsTimeToShowAdmobAd;
    private float timeToShowAdmobAdDelay = 0;

    private bool admobAdCached = false;
    public int admobAdClickCount = 0;
    private int fail;

    void Awake()
    { 
        // Если экземпляр данного класса уже создан, то удаляем объект
        if (Instance)
        {
            // A second copy arriving with a reloaded scene is removed at once, so only the first
            // instance keeps its settings and event subscriptions.
            DestroyImmediate(gameObject);
        }
        else
        { //otherwise, consider this instance the singleton
        	DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void OnEnable()
    {
        // Subscriptions are paired with the removals in OnDisable so a destroyed duplicate never
        // leaves handlers on the static Chartboost events.
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    void OnDisable()
    {
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
    }

    // Use this for initialization
    void Start ()
    {
        // The first ad waits 12 seconds after start; after that the wait is delayBetweenAds.
        timeToShowAdsDelay = 12;
        // The first AdMob wait uses delayBetweenAds, while later waits use delayBetweenAdmobAd.
        timeToShowAdmobAdDelay = delayBetweenAds;

		if (autoLoadNextScene)
        Application.LoadLevel(levelName);

        Chartboost.cacheMoreApps(CBLocation.Default);
    }

	public void CacheAdmobAd()
	{
		// Requests at most one AdMob load until the cached ad is shown, and none once the click
		// count reaches 2.
		if(!admobAdCached && admobAdClickCount < 2)
		{
			AdmobAd.Instance().LoadInterstitialAd(true);
			admobAdCached = true;
		}
	}

	// Update is called once per frame
	void Update ()
    {
        if(!itsTimeToShowAds)
        {
            timeToShowAdsDelay -= Time.deltaTime;
            if(timeToShowAdsDelay < 0) itsTimeToShowAds = true;
        }
        // With two or more AdMob clicks this timer stops, so itsTimeToShowAdmobAd stays as it was.
        if (!itsTimeToShowAdmobAd && admobAdClickCount < 2)
        {
            timeToShowAdmobAdDelay -= Time.deltaTime;
            if (timeToShowAdmobAdDelay < 0) itsTimeToShowAdmobAd = true;
        }
    }

    public void ShowMoreGames()
    {
        Chartboost.showMoreApps(CBLocation.Default);
    }

    public void ShowAds(Location loc)
    {
        switch (loc)
        {
            case Location.MainMenu:

                if (adsInMainMenu)
                {
                    if (itsTimeToShowAds)
                    {
                        // AdMob takes priority in the main menu when its own timer has run out;
                        // otherwise Chartboost is asked to show instead.
                        if (itsTimeToShowAdmobAd && admobAdClickCount < 2)
                        {
                            AdmobAd.Instance().ShowInterstitialAd();
                            timeToShowAdmobAdDelay = delayBetweenAdmobAd;
                            itsTimeToShowAdmobAd = false;
							admobAdCached = false;
                            // Showing AdMob also restarts the general ad timer, so Chartboost does
                            // not follow straight after.
                            timeToShowAdsDelay = delayBetweenAds;
                            itsTimeToShowAds = false;
                        }
                        else
                        {
                            Chartboost.showInterstitial(CBLocation.MainMenu);
                        }
                    }
                }
                break;
            case Location.Garage:
                if (adsInGarage && itsTimeToShowAds)
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                }
                break;
            case Location.Preview:
                if (adsInPreview && itsTimeToShowAds)
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                }
                break;
            case Location.Pause:
                if (adsAtPause && itsTimeToShowAds)
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                }
                break;
            case Location.MissionEnd:
                if (adsAtMissionEnd && itsTimeToShowAds)
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                }
                break;
            case Location.Quit:
                // Quitting is delayed by 1.2 seconds rather than done at once.
                Invoke("ExitFromApp", 1.2f);
                break;
        }
    }

    public bool ShowAdsReward()
    {
        return false;
    }

    void RewardUser()
    {

    }

    void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            RewardUser();
        }
    }

    void didCloseInterstitial(CBLocation location)
    {
        WaitAds(false);
    }
    void didDisplayInterstitial(CBLocation location)
    {
        WaitAds(true);
        // The general timer restarts only when Chartboost reports a displayed ad, not when one is
        // merely requested.
        itsTimeToShowAds = false;
        timeToShowAdsDelay = delayBetweenAds;
    }
    void didClickInterstitial(CBLocation location)
    {
        WaitAds(false);
    }
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        RewardUser();
    }
    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
    }

    /// <summary>
    /// When the current scene has a LevelLoader, displaying an ad holds the loader, and closing or
    /// clicking it lets the loader continue.
    /// </summary>
    void WaitAds(bool wait)
    {
        LevelLoader loader = FindObjectOfType<LevelLoader>();
        if (loader)
            loader.WaitAds(wait);
    }

    void ExitFromApp()
    {
        Application.Quit();
    }

    void ResetAdsTimer()
    {
    }
}

public enum Location
{
    MainMenu,
    Garage,
    Preview,
    Pause,
    MissionEnd,
    Quit
}

public enum Market
{
    GooglePlay,
    Amazon
}
