// The host's part of the game: the scenes that the scripts name, built as Unity's scene files
// would hold them, and the frames and trigger messages that Unity's player and physics give them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene the game loads, and keeps handles on the objects a player or the physics touch.
/// </summary>
public static class Scenes
{
    public const string First = "Start";
    public const string Menu = "Menu";
    public const string Loading = "Loading";
    public const string Level = "Level";

    public static GameObject Main, Car, CarCollider, StartPoint, StartLine, CheckLine, FinishLine, Sphere, Cargo, CargoVolume;

    /// <summary>
    /// Clears the world, then loads the named scene as the game's first.
    /// </summary>
    public static void Start(string scene = First)
    {
        Host.Clear();
        Host.sceneBuilder = Build;
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Runs frames of a tenth of a second for the given time.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += 0.1f)
            Host.Frame(0.1f);
    }

    /// <summary>
    /// What the physics reports when other's collider enters or leaves trigger.
    /// </summary>
    public static void Touch(GameObject trigger, GameObject other, string message = "OnTriggerEnter")
    {
        trigger.SendMessage(message, other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    static void Build(string name)
    {
        switch (name.ToLowerInvariant())
        {
            case "start":
                AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
                ads.autoLoadNextScene = true;
                ads.levelName = Menu;
                ads.adsInMainMenu = ads.adsAtPause = ads.adsAtMissionEnd = ads.adsAtQuit = true;
                ads.delayBetweenAds = 30;
                ads.delayBetweenAdmobAd = 60;
                break;
            case "menu":
                GameObject menu = new GameObject("Menu");
                MainMenuController controller = menu.AddComponent<MainMenuController>();
                controller.playLevel = Level;
                controller.bundleIdentifier = controller.vkLink = controller.fbLink = "";
                menu.AddComponent<AdsRunAtStart>().loc = Location.MainMenu;
                break;
            case "loading":
                new GameObject("LevelLoader").AddComponent<LevelLoader>().readLevelFromPrefs = true;
                break;
            case "level":
                BuildLevel();
                break;
        }
    }

    static void BuildLevel()
    {
        Main = new GameObject("MAIN") { tag = "MAIN" };
        GuiController gui = Main.AddComponent<GuiController>();
        gui.pauseBtn = Panel("PauseButton", true);
        gui.pauseGui = Panel("PausePanel", false);
        gui.selectControl = Panel("SelectControl", true);
        gui.controlGUI1 = Panel("Control1", false);
        gui.controlGUI2 = Panel("Control2", false);
        gui.controlGUI3 = Panel("Control3", false);
        gui.winGui = Panel("WinPanel", false);
        gui.loseGui = Panel("LosePanel", false);
        gui.resetBtn = Panel("ResetButton", true);
        gui.cpCounter = new GameObject("Counter").AddComponent<Text>();
        gui.cpCounter.text = "0";
        gui.muteBtnTxt = new GameObject("MusicButtonText").AddComponent<Text>();

        GameController game = Main.AddComponent<GameController>();
        game.levelHasSavePoints = true;
        game.musicPlayer = new GameObject("Music");
        game.musicPlayer.AddComponent<AudioSource>();
        game.levels = Enumerable.Range(0, 8).Select(i => new GameObject("Level " + i)).ToArray();
        game.carrier = new GameObject("Carrier");

        Car = new GameObject("Car") { tag = "Player" };
        Car.AddComponent<Rigidbody>();
        CarCollider = new GameObject("Car Collider") { tag = "Car Collider" };
        CarCollider.AddComponent<Collider>();
        StartPoint = new GameObject("StartPoint") { tag = "StartPoint" };
        StartPoint.transform.position = new Vector3(10, 0, 5);

        StartLine = Line(CheckpointType.StartLine, 20);
        Sphere = new GameObject("BonusSphere");
        Sphere.AddComponent<BonusSphere>();
        Sphere.transform.position = new Vector3(40, 1, 5);
        CheckLine = Line(CheckpointType.Checkpoint, 60);
        FinishLine = Line(CheckpointType.FinishLine, 100);

        Cargo = new GameObject("Cargo");
        Cargo.AddComponent<Collider>();
        CargoVolume = new GameObject("CargoVolume");
        CargoVolume.AddComponent<CheckingCargo>().cargo = Cargo;
    }

    static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(active);
        return panel;
    }

    static GameObject Line(CheckpointType type, float x)
    {
        GameObject line = new GameObject(type.ToString());
        line.AddComponent<Checkpoint>().checkpointType = type;
        line.transform.position = new Vector3(x, 0, 5);
        return line;
    }
}
