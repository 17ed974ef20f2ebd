/*
 * Loads a scene five seconds after start. AdsManager holds this while an ad is shown, and the
 * scene loads at once when the ad is closed or clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour {

	public bool readLevelFromPrefs;

	public string levelName;

	void Start () 
	{
		Invoke("LoadLevel", 5);
	}

	void LoadLevel()
	{
		if (!readLevelFromPrefs)
		{
			Application.LoadLevel(levelName);
		} 
		else
		{
			levelName = "menu";
			if(PlayerPrefs.HasKey("playerLevel"))
			{
				levelName = PlayerPrefs.GetString("playerLevel");
			}
			Application.LoadLevel(levelName);
		}
	}

	public void WaitAds(bool wait)
	{
		if (wait)
		{
			CancelInvoke("LoadLevel");
		}
		else
		{
			LoadLevel();
		}
	}
}
