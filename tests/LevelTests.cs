/*
 * Drives the level scene through the Scenes builder and Host frames, checking what the game's
 * controllers do to panels, PlayerPrefs, time scale, music and the logged ad calls. Every test
 * starts through StartLevel, whose Host.Clear empties objects, timers and prefs, so no test
 * inherits another's state. A setup callback writes prefs or fields after the level is built but
 * before any of its behaviours has had Awake or Start. Triggers are raised with Scenes.Touch. Time
 * passes only through Scenes.Run or Host.Frame, in tenths of a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level scene as the example builds it, driven as a player and the physics would.
/// </summary>
public class LevelTests : SceneTest
{
    /// <summary>
    /// Refetched by each StartLevel, because every load builds a new MAIN object and destroys the
    /// old one.
    /// </summary>
    private GameController game;
    private GuiController gui;

    /// <summary>
    /// Boots the game, loads the level scene, lets setup change it as another scene or save would,
    /// then runs its first frame.
    /// </summary>
    private void StartLevel(System.Action<GameController> setup = null)
    {
        // One frame gives the Start scene's behaviours their Awake and Start. LoadLevel then
        // destroys every object not kept with DontDestroyOnLoad and builds the level directly,
        // without the loading scene.
        Scenes.Start();
        Scenes.Run(0.1f);
        Application.LoadLevel(Scenes.Level);
        game = Scenes.Main.GetComponent<GameController>();
        gui = Scenes.Main.GetComponent<GuiController>();
        // The level's behaviours get Awake, OnEnable and Start only in the Run below, so anything
        // setup writes is already in place when they run.
        setup?.Invoke(game);
        Scenes.Run(0.1f);
    }

    /// <summary>
    /// All lines get OnTriggerEnter in argument order at the same moment, with no frame between
    /// them.
    /// </summary>
    private static void Cross(params GameObject[] lines)
    {
        foreach (GameObject line in lines)
            Scenes.Touch(line, Scenes.CarCollider);
    }

    private void SetControlType(int type)
    {
        Scenes.Main.SendMessage("SetControlType", type, SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void LevelStartsAtStoredLevelWhenItsCheckMatches()
    {
        StartLevel(g =>
        {
            PlayerPrefs.SetInt("CurrentLevel", 3);
            // CurrentLevel's check uses salt 0, as the rewrite checked at 788 shows;
            // LastOpenLevel's uses salt 1, as 818 shows.
            PlayerPrefs.SetString("CurrentLevelVer", Utilities.Md5Sum("3", 0));
        });
        // Of the eight level objects, only index 3 is active.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 8).Where(i => game.levels[i].activeSelf));
        Assert.True(game.carrier.activeSelf);
        Assert.Equal(Scenes.StartPoint.transform.position, Scenes.Car.transform.position);
        Assert.True(game.musicPlayer.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Music Off", gui.muteBtnTxt.text);
        Assert.True(gui.resetBtn.activeSelf);
        Assert.Equal(1, Logged("AdMob: LoadInterstitialAd"));
    }

    [Fact]
    public void LevelFallsToZeroWhenItsCheckFails()
    {
        StartLevel(g =>
        {
            PlayerPrefs.SetInt("CurrentLevel", 3);
            // A salt-1 check string doesn't match CurrentLevel's salt 0, so the stored 3 is
            // rejected.
            PlayerPrefs.SetString("CurrentLevelVer", Utilities.Md5Sum("3", 1));
        });
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 8).Where(i => game.levels[i].activeSelf));
        Assert.False(game.carrier.activeSelf);
        // Both keys are rewritten for level 0, the level actually shown.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel", -1));
        Assert.Equal(Utilities.Md5Sum("0", 0), PlayerPrefs.GetString("CurrentLevelVer"));
    }

    [Fact]
    public void ControlTypeShowsItsPanelAndMinusOneReopensTheSelector()
    {
        StartLevel();
        SetControlType(1);
        Assert.True(gui.controlGUI2.activeSelf);
        Assert.False(gui.selectControl.activeSelf);
        SetControlType(-1);
        Assert.True(gui.selectControl.activeSelf);
        Assert.False(gui.controlGUI2.activeSelf);
        SetControlType(0);
        Assert.True(gui.controlGUI1.activeSelf);
        Assert.False(gui.controlGUI2.activeSelf);
    }

    [Fact]
    public void LinesInOrderWinOneSecondLater()
    {
        StartLevel();
        // Twelve seconds of frames pass before the crossings.
        Scenes.Run(12);
        Cross(Scenes.StartLine, Scenes.CheckLine, Scenes.FinishLine);
        // Nine frames make 0.9 s and the panel is still hidden; two more make 1.1 s and it shows,
        // which brackets a one-second delay.
        Scenes.Run(0.9f);
        Assert.False(gui.winGui.activeSelf);
        Scenes.Run(0.2f);
        Assert.True(gui.winGui.activeSelf);
        // Compared against a threshold rather than zero.
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, PlayerPrefs.GetInt("LastOpenLevel", 0));
        // The won level, 1, is stored with its salt-1 check string.
        Assert.Equal(Utilities.Md5Sum("1", 1), PlayerPrefs.GetString("LastOpenLevelVer"));
        Assert.Equal(1, Logged("Chartboost: showInterstitial Default"));
    }

    [Fact]
    public void LinesOutOfOrderWinNothing()
    {
        StartLevel();
        // The checkpoint comes before the start line here, so no win follows.
        Cross(Scenes.CheckLine, Scenes.StartLine, Scenes.FinishLine);
        Scenes.Run(2);
        Assert.False(gui.winGui.activeSelf);

        StartLevel();
        // A finish crossed before the checkpoint isn't redeemed by crossing the checkpoint and
        // finish afterwards; no unlock is even written.
        Cross(Scenes.StartLine, Scenes.FinishLine, Scenes.CheckLine, Scenes.FinishLine);
        Scenes.Run(2);
        Assert.False(gui.winGui.activeSelf);
        Assert.False(PlayerPrefs.HasKey("LastOpenLevel"));
    }

    [Fact]
    public void WinKeepsAHigherUnlockOnlyWhenItsCheckMatches()
    {
        // With salt 1 the stored 5 passes its check and stays above the won level 1. With salt 0
        // it fails and the unlock drops to 1. Either way the check string is rewritten with salt
        // 1.
        foreach (int salt in new[] { 1, 0 })
        {
            StartLevel(g =>
            {
                PlayerPrefs.SetInt("LastOpenLevel", 5);
                PlayerPrefs.SetString("LastOpenLevelVer", Utilities.Md5Sum("5", salt));
            });
            Cross(Scenes.StartLine, Scenes.CheckLine, Scenes.FinishLine);
            Scenes.Run(1.1f);
            int expected = salt == 1 ? 5 : 1;
            Assert.Equal(expected, PlayerPrefs.GetInt("LastOpenLevel", 0));
            Assert.Equal(Utilities.Md5Sum(expected.ToString(), 1), PlayerPrefs.GetString("LastOpenLevelVer"));
        }
    }

    [Fact]
    public void CargoLeavingItsVolumeLosesOneSecondLater()
    {
        StartLevel();
        // The car collider leaving the volume costs nothing; only the object set as the volume's
        // cargo does.
        Scenes.Touch(Scenes.CargoVolume, Scenes.CarCollider, "OnTriggerExit");
        Scenes.Run(1.5f);
        Assert.False(gui.loseGui.activeSelf);
        Scenes.Touch(Scenes.CargoVolume, Scenes.Cargo, "OnTriggerExit");
        // The same 0.9 s and 1.1 s bracket as the win.
        Scenes.Run(0.9f);
        Assert.False(gui.loseGui.activeSelf);
        Scenes.Run(0.2f);
        Assert.True(gui.loseGui.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
    }

    [Fact]
    public void BonusSphereCountsAndBecomesTheResetTarget()
    {
        StartLevel();
        Rigidbody body = Scenes.Car.GetComponent<Rigidbody>();
        // A non-zero velocity and a position past the sphere (70 against 40) make the reset's
        // zeroing and move visible.
        body.velocity = body.angularVelocity = new Vector3(3, 0, 1);
        Scenes.Car.transform.position = new Vector3(70, 0, 5);
        Scenes.Touch(Scenes.Sphere, Scenes.CarCollider);
        Assert.False(Scenes.Sphere.activeSelf);
        Assert.Equal("1", gui.cpCounter.text);
        game.OnBtnResetCar();
        // The reset target becomes the sphere's (40, 1, 5) instead of StartPoint's (10, 0, 5).
        Assert.Equal(Scenes.Sphere.transform.position, Scenes.Car.transform.position);
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(Vector3.zero, body.angularVelocity);

        // Cleared before the first frame, this hides the reset button.
        StartLevel(g => g.levelHasSavePoints = false);
        Assert.False(gui.resetBtn.activeSelf);
    }

    [Fact]
    public void EscapeTogglesPauseUnlessTheSelectorOrWinPanelIsOpen()
    {
        StartLevel();
        // The selector is active as built, so Escape does nothing until a control type is picked.
        Host.Frame(0.1f, KeyCode.Escape);
        Assert.False(gui.pauseGui.activeSelf);
        SetControlType(0);
        Host.Frame(0.1f, KeyCode.Escape);
        Assert.True(gui.pauseGui.activeSelf);
        Assert.False(gui.pauseBtn.activeSelf);
        Assert.True(Time.timeScale < 0.001f);
        Assert.True(AudioListener.pause);
        game.OnBtnContinue();
        Assert.False(gui.pauseGui.activeSelf);
        Assert.True(gui.pauseBtn.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        // The win panel is opened by hand to check that Escape then leaves the pause panel closed.
        gui.winGui.SetActive(true);
        Host.Frame(0.1f, KeyCode.Escape);
        Assert.False(gui.pauseGui.activeSelf);
    }

    [Fact]
    public void MusicButtonStopsTheMusicAndIsRemembered()
    {
        StartLevel();
        AudioSource music = game.musicPlayer.GetComponent<AudioSource>();
        game.OnBtnMusic();
        Assert.False(music.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Mute", 0));
        Assert.Equal("Music On", gui.muteBtnTxt.text);
        game.OnBtnMusic();
        Assert.True(music.isPlaying);

        // Mute is stored before the first frame, so the music never starts and the button reads
        // Music On.
        StartLevel(g => PlayerPrefs.SetInt("Mute", 1));
        Assert.False(game.musicPlayer.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Music On", gui.muteBtnTxt.text);
    }

    [Fact]
    public void RestartReloadsTheLevelThroughLoadingAndMainMenuGoesToTheMenu()
    {
        StartLevel();
        // Paused first, so the checks at 936 and 944 show Restart and Main Menu restoring time
        // scale 1.
        game.PauseTime();
        game.OnBtnRestart();
        // The Scenes builder gives the loading scene's loader readLevelFromPrefs, so this stored
        // name is the level it loads after the 5.1 s wait.
        Assert.Equal(Scenes.Level, PlayerPrefs.GetString("playerLevel"));
        Assert.Equal(Scenes.Loading, Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Scenes.Run(5.1f);
        Assert.Equal(Scenes.Level, Application.loadedLevelName);

        // The reload destroyed the earlier controller, so the new MAIN's controller is fetched.
        game = Scenes.Main.GetComponent<GameController>();
        game.PauseTime();
        game.OnBtnMainMenu();
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }
}
