/*
 * Runs one level scene. Awake reads the saved level number, enables only that level's props, moves
 * the car to the StartPoint and toggles the carrier. Checkpoint triggers call the start,
 * checkpoint and finish handlers, and the finish starts PlayerWin only after both earlier flags
 * are set. PlayerWin then raises the saved unlocked level. Pause, mute and end screens go through
 * the GuiController on the same object, and AdsManager is asked for ads at start and at mission
 * end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public bool levelHasSavePoints = false;

    public string loadingScene = "Loading";
    public string menuScene = "Menu";
	
	public int checkpoints;
	
	public GameObject musicPlayer;
	
	public GameObject[] levels;

    public GameObject carrier;
		
	public Transform savePoint;

    private bool isPause;
	private bool isMute;

    private int curLevel;

    private bool startTriggered;	
	private bool middleTriggered;
	
	private GuiController guiCtrl;

    void Awake()
    {
        guiCtrl = GetComponent<GuiController>();

        // Must be read before LoadLevelProps, which indexes levels with this number.
        curLevel = GetCurrentLevelNum();

        LoadLevelProps(curLevel);

        PositioningCar();
        
        // The carrier is active only for levels 2, 3, 6 and 7; for example, level 4 turns it off.
        if(curLevel == 2 || curLevel == 3 || curLevel == 6 || curLevel == 7)
        {
            carrier.SetActive(true);
        }
        else
        {
            carrier.SetActive(false);
        }
    }

    private int GetCurrentLevelNum()
    {
        int levelNum = PlayerPrefs.GetInt("CurrentLevel", 0);

        string curLevelVer = PlayerPrefs.GetString("CurrentLevelVer", "");

        // The stored check string must equal Utilities.Md5Sum of the number with argument 0. On a
        // mismatch the level falls back to 0, and both keys are rewritten so the pair agrees
        // again.
        string expectedVer = Utilities.Md5Sum(levelNum.ToString(), 0);

        if (!curLevelVer.Equals(expectedVer))
        {
            levelNum = 0;
            PlayerPrefs.SetInt("CurrentLevel", levelNum);
            PlayerPrefs.SetString("CurrentLevelVer", Utilities.Md5Sum(levelNum.ToString(), 0));
        }
        return levelNum;
    }

    // Use this for initialization
    void Start () 
	{
		LoadVolume();
		
		if(guiCtrl.resetBtn)
		{
			if(levelHasSavePoints)
			{
				// The reset position starts at the StartPoint, and TakeCheckpoint moves it forward
				// as spheres are collected.
				savePoint = GameObject.FindGameObjectWithTag("StartPoint").transform;
				guiCtrl.resetBtn.SetActive(true);
			}
			else
			{
				guiCtrl.resetBtn.SetActive(false);
			}
		}

         // Lets any AdsManager cache an interstitial ahead of the mission-end ad.
         if (AdsManager.Instance)
            AdsManager.Instance.CacheAdmobAd();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetPause();
        }
    }

	/// <summary>
	/// Escape, OnBtnPause and OnBtnContinue all route here. Pause toggles only when ShowSomething
	/// reports neither the control selector nor the win screen open.
	/// </summary>
	public void SetPause()
	{
        //Если панель выбора управления - пауза не ставится
        if (!guiCtrl.ShowSomething())
        {
            isPause = !isPause;

            guiCtrl.Pause(isPause);

            if (isPause)
            {
                PauseTime();
            }
            else
            {
                UnpauseTime();
            }
        }
	}

    /// <summary>
    /// Останавить игровое время
    /// </summary>
    public void PauseTime()
    {
        // Time.deltaTime becomes tiny, so the countdowns in AdsManager.Update practically stop
        // while paused.
        Time.timeScale = 0.000000001f;
        AudioListener.pause = true;
    }
    /// <summary>
    /// Возобновить игровое время
    /// </summary>
   public void UnpauseTime()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public void OnBtnPause()
    {
        SetPause();
    }
    
    public void OnBtnContinue()
    {
        SetPause();
    }
    
    public void OnBtnRestart()
    {
        // Time.timeScale persists across scene loads, so it is restored first or the next scene
        // would start frozen.
        UnpauseTime();
        // A LevelLoader in the loading scene with readLevelFromPrefs reads this key to reload the
        // current scene.
        PlayerPrefs.SetString("playerLevel", Application.loadedLevelName);
        Application.LoadLevel(loadingScene);
    }
    
    public void OnBtnMainMenu()
    {
        UnpauseTime();
        Application.LoadLevel(menuScene);
    }

    public void OnBtnMusic()
    {
        // Mute is saved as 1 or 0, and LoadVolume reads it back at Start.
        isMute = !isMute;

        if (isMute)
        {
            musicPlayer.GetComponent<AudioSource>().Stop();
            PlayerPrefs.SetInt("Mute", 1);
        }
        else
        {
            musicPlayer.GetComponent<AudioSource>().Play();
            PlayerPrefs.SetInt("Mute", 0);
        }
        guiCtrl.Mute(isMute);
    }
	
	void LoadVolume () 
	{
		// Any stored value other than 1, including a missing key, counts as unmuted.
		isMute = PlayerPrefs.GetInt("Mute", 0) == 1;
		
		if (isMute) 
		{
			musicPlayer.GetComponent<AudioSource>().Stop();
		} 
		else 
		{
			musicPlayer.GetComponent<AudioSource>().Play();
		}

		guiCtrl.Mute(isMute);
	}
	
	public void StartLineTriggered()
	{
		startTriggered = true;
	}
	
	public void CheckpointTriggered()
	{
		// Order matters: a checkpoint counts only after the start line, and the finish counts only
		// after both.
		if(startTriggered)
		{
			middleTriggered = true;
		}
	}
	
	public void FinishLineTriggered()
	{
		if(startTriggered && middleTriggered)
		{
			StartCoroutine("PlayerWin");
		}
	}
	
	IEnumerator PlayerWin()
	{
        // Unlocks the next level before the one-second delay, then freezes time and shows the win
        // screen.
        SaveLastOpenLevel();

        yield return new WaitForSeconds(1);

        PauseTime();
        
        guiCtrl.winGui.SetActive(true);

        if (AdsManager.Instance)
            AdsManager.Instance.ShowAds(Location.MissionEnd);

    }

    #region Lose on Cargo OUT
    IEnumerator PlayerLose()
    {
        yield return new WaitForSeconds(1);

        PauseTime();

        guiCtrl.loseGui.SetActive(true);

        if (AdsManager.Instance)
            AdsManager.Instance.ShowAds(Location.MissionEnd);
    }
    #endregion
    void SetControlType(int controlType)
	{
		GameObject.FindGameObjectWithTag("Player").SendMessage("SetControlType", controlType, SendMessageOptions.DontRequireReceiver);
	}

    public void TakeCheckpoint(Transform cp)
    {
        // Counts collected bonus spheres. On levels with save points, the latest sphere becomes
        // the reset position.
        checkpoints++;
        guiCtrl.cpCounter.text = checkpoints.ToString();

		if(levelHasSavePoints)
		{
			savePoint = cp;
		}
	}
    private void LoadLevelProps(int levelNum)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i])
                levels[i].SetActive(false);
        }

        // The loop skips empty slots, but the slot for levelNum must hold an object.
        levels[levelNum].SetActive(true);
    }

    private void PositioningCar()
    {
        Transform start = GameObject.FindGameObjectWithTag("StartPoint").transform;

        Transform car = GameObject.FindGameObjectWithTag("Player").transform;

        car.position = start.position;
        car.rotation = start.rotation;
    }

    private void SaveLastOpenLevel()
    {
        int lastOpenLevel = PlayerPrefs.GetInt("LastOpenLevel", 0);

        string lastOpenLevelVer = PlayerPrefs.GetString("LastOpenLevelVer", "");

        // Same check as in GetCurrentLevelNum, but with argument 1 and the LastOpenLevel keys.
        string expectedVer = Utilities.Md5Sum(lastOpenLevel.ToString(),1);

        if (!lastOpenLevelVer.Equals(expectedVer))
        {
            lastOpenLevel = 0;
            PlayerPrefs.SetInt("LastOpenLevel", lastOpenLevel);
            PlayerPrefs.SetString("LastOpenLevelVer", Utilities.Md5Sum(lastOpenLevel.ToString(),1));
        }

        // Only raises the value: winning level 3 stores 4 unless 4 or more is already saved.
        if (lastOpenLevel < curLevel + 1)
        {
            PlayerPrefs.SetInt("LastOpenLevel", curLevel + 1);
            PlayerPrefs.SetString("LastOpenLevelVer", Utilities.Md5Sum((curLevel + 1).ToString(),1));
        }
    }

    public void OnBtnResetCar()
    {
        Transform car = GameObject.FindGameObjectWithTag("Player").transform;

        Rigidbody rb = car.GetComponent<Rigidbody>();
        // Clearing both velocities stops the car from keeping its momentum after it is moved to
        // savePoint.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        car.position = savePoint.position;
        car.rotation = savePoint.rotation;
    }
}

/// <summary>
/// Selects which GameController handler a Checkpoint calls.
/// </summary>
public enum CheckpointType
{
	StartLine,
	Checkpoint,
	FinishLine
}
