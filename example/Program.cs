// The game's start: loads the first scene, then plays as a player would, from the menu through a
// level to its finish, a restart through the loading screen, a lost cargo, and back to the menu,
// printing each step.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        // One short run lets the first scene hand over to the menu before the menu controller is
        // looked up.
        Scenes.Run(0.1f);
        Debug.Log("> scene " + Application.loadedLevelName + "; pressing Play");
        Object.FindObjectOfType<MainMenuController>().OnBtnPlay();
        // The run loads the level scene, so Scenes.Main and its components must be read only after
        // it.
        Scenes.Run(0.1f);

        GameController game = Scenes.Main.GetComponent<GameController>();
        GuiController gui = Scenes.Main.GetComponent<GuiController>();
        AudioSource music = game.musicPlayer.GetComponent<AudioSource>();
        Debug.Log("> scene " + Application.loadedLevelName + ", level " + PlayerPrefs.GetInt("CurrentLevel", 0)
            + ", car at " + Scenes.Car.transform.position + ", music playing: " + music.isPlaying
            + ", music button: " + gui.muteBtnTxt.text + ", control selector shown: " + gui.selectControl.activeSelf);

        Debug.Log("> picking control type 0");
        // DontRequireReceiver keeps the call quiet when nothing handles it. Type 0 shows the first
        // control panel and hides the selector.
        Scenes.Main.SendMessage("SetControlType", 0, SendMessageOptions.DontRequireReceiver);
        Debug.Log("> control panel shown: " + gui.controlGUI1.activeSelf + ", selector shown: " + gui.selectControl.activeSelf);
        Debug.Log("> reopening the selector (-1), then picking control type 1");
        // -1 brings the selector back and hides the panels, so type 1 is then picked from the
        // selector again.
        Scenes.Main.SendMessage("SetControlType", -1, SendMessageOptions.DontRequireReceiver);
        Scenes.Main.SendMessage("SetControlType", 1, SendMessageOptions.DontRequireReceiver);
        Debug.Log("> control panels shown: " + gui.controlGUI1.activeSelf + ", " + gui.controlGUI2.activeSelf + "; selector shown: " + gui.selectControl.activeSelf);

        // Escape is ignored while the selector is open, which is why a control type is picked
        // first.
        Host.Frame(0.1f, KeyCode.Escape);
        Debug.Log("> Escape: pause panel shown: " + gui.pauseGui.activeSelf + ", time scale " + Time.timeScale + ", audio paused: " + AudioListener.pause);
        game.OnBtnContinue();
        Debug.Log("> Continue: pause panel shown: " + gui.pauseGui.activeSelf + ", time scale " + Time.timeScale);
        game.OnBtnMusic();
        Debug.Log("> music button: playing " + music.isPlaying + ", Mute " + PlayerPrefs.GetInt("Mute", 0) + ", button now: " + gui.muteBtnTxt.text);
        // The second press brings the music back, so the rest of the run plays with sound.
        game.OnBtnMusic();

        Debug.Log("> crossing the start line and taking the bonus sphere");
        Scenes.Touch(Scenes.StartLine, Scenes.CarCollider);
        Scenes.Run(1);
        // The taken sphere becomes the reset target, so moving the car away and resetting puts it
        // back on the sphere.
        Scenes.Touch(Scenes.Sphere, Scenes.CarCollider);
        Scenes.Car.transform.position = new Vector3(50, 0, 5);
        game.OnBtnResetCar();
        Debug.Log("> bonus counter: " + gui.cpCounter.text + "; reset car: car at " + Scenes.Car.transform.position);

        Debug.Log("> crossing the checkpoint and the finish");
        // Only start, checkpoint, finish in that order wins. The win panel comes about a second
        // after the finish, hence the 1.5 second run.
        Scenes.Run(1);
        Scenes.Touch(Scenes.CheckLine, Scenes.CarCollider);
        Scenes.Run(1);
        Scenes.Touch(Scenes.FinishLine, Scenes.CarCollider);
        Scenes.Run(1.5f);
        Debug.Log("> win panel shown: " + gui.winGui.activeSelf + ", LastOpenLevel " + PlayerPrefs.GetInt("LastOpenLevel", 0)
            + ", time scale " + Time.timeScale);

        Debug.Log("> pressing Restart");
        // Restart goes through the loading screen, which waits about five seconds before loading
        // the level, hence 5.1 seconds.
        game.OnBtnRestart();
        Scenes.Run(0.1f);
        Debug.Log("> scene " + Application.loadedLevelName + ", waiting");
        Scenes.Run(5.1f);
        Debug.Log("> scene " + Application.loadedLevelName);

        Debug.Log("> picking control type 2, then the cargo falls out");
        Scenes.Main.SendMessage("SetControlType", 2, SendMessageOptions.DontRequireReceiver);
        Scenes.Run(3);
        // Only the cargo leaving its volume loses, about a second later.
        Scenes.Touch(Scenes.CargoVolume, Scenes.Cargo, "OnTriggerExit");
        Scenes.Run(1.5f);
        // The level was reloaded by Restart, so the components are looked up again.
        Debug.Log("> lose panel shown: " + Scenes.Main.GetComponent<GuiController>().loseGui.activeSelf);

        Debug.Log("> pressing Main Menu");
        Scenes.Main.GetComponent<GameController>().OnBtnMainMenu();
        Scenes.Run(0.1f);
        MainMenuController menu = Object.FindObjectOfType<MainMenuController>();
        Debug.Log("> scene " + Application.loadedLevelName + "; pressing More, Rate, VK and FB (no links set), then Exit");
        // With no links set, Rate, VK and FB only log that the link is not defined, and Exit logs
        // the quit.
        menu.OnBtnMore();
        menu.OnBtnRate();
        menu.OnBtnVk();
        menu.OnBtnFb();
        menu.OnBtnExit();
    }
}
