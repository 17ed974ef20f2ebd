// Stand-in for the AdMob plug-in's AdmobAd, which does not run here: no ad network. It logs what
// it is asked through Debug.Log.
using UnityEngine;

public class AdmobAd
{
    private static readonly AdmobAd instance = new AdmobAd();

    public static AdmobAd Instance()
    {
        return instance;
    }

    public void LoadInterstitialAd(bool isHidden)
    {
        Debug.Log("AdMob: LoadInterstitialAd");
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("AdMob: ShowInterstitialAd");
    }
}
