/*
 * Handles main menu buttons. Play loads playLevel, more games defers to AdsManager, and rate, Vk
 * and Fb open their links.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

    public string playLevel;
    public string bundleIdentifier;
    public string vkLink;
    public string fbLink;

    public void OnBtnPlay()
    {
        Application.LoadLevel(playLevel);
    }

    public void OnBtnMore()
    {
        // Without an AdsManager in the scene, this button does nothing.
        if (AdsManager.Instance)
            AdsManager.Instance.ShowMoreGames();
    }

    public void OnBtnRate()
    {
        // A null field would throw here rather than log.
        if (!bundleIdentifier.Equals(string.Empty))
        {
            // The store page URL is built from bundleIdentifier; an empty identifier only logs a
            // message.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
        }
        else
        {
            Debug.Log("Google Play Game Link not defined");
        }
    }

    public void OnBtnExit()
    {
        Application.Quit();
    }

    public void OnBtnVk()
    {
        // An empty link only logs a message, and both social buttons use the same log text.
        if (!vkLink.Equals(string.Empty))
        {
            Application.OpenURL(vkLink);
        }
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }

    public void OnBtnFb()
    {
        if (!fbLink.Equals(string.Empty))
        {
            Application.OpenURL(fbLink);
        }
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }
}
