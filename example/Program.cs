// The game's start: loads the first scene, then plays one round as a player would, from the menu
// through a level to its finish and back, printing each step.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Scenes.Run(0.1f);
        Debug.Log("> scene " + Application.loadedLevelName + "; pressing Play");
        Object.FindObjectOfType<MainMenuController>().OnBtnPlay();
        Scenes.Run(0.1f);

        GuiController gui = Scenes.Main.GetComponent<GuiController>();
        Debug.Log("> scene " + Application.loadedLevelName + ", level " + PlayerPrefs.GetInt("CurrentLevel", 0)
            + ", car at " + Scenes.Car.transform.position + ", music button: " + gui.muteBtnTxt.text
            + ", control selector shown: " + gui.selectControl.activeSelf);

        Debug.Log("> picking control type 0");
        Scenes.Main.SendMessage("SetControlType", 0, SendMessageOptions.DontRequireReceiver);
        Debug.Log("> control panel shown: " + gui.controlGUI1.activeSelf + ", selector shown: " + gui.selectControl.activeSelf);

        Debug.Log("> crossing the start line, taking the bonus sphere, crossing the checkpoint and the finish");
        Scenes.Touch(Scenes.StartLine, Scenes.CarCollider);
        Scenes.Run(1);
        Scenes.Touch(Scenes.Sphere, Scenes.CarCollider);
        Scenes.Run(1);
        Scenes.Touch(Scenes.CheckLine, Scenes.CarCollider);
        Scenes.Run(1);
        Scenes.Touch(Scenes.FinishLine, Scenes.CarCollider);
        Scenes.Run(1.5f);
        Debug.Log("> win panel shown: " + gui.winGui.activeSelf + ", bonus counter: " + gui.cpCounter.text
            + ", LastOpenLevel " + PlayerPrefs.GetInt("LastOpenLevel", 0) + ", time scale " + Time.timeScale);

        Debug.Log("> pressing Main Menu");
        Scenes.Main.GetComponent<GameController>().OnBtnMainMenu();
        Scenes.Run(0.1f);
        Debug.Log("> scene " + Application.loadedLevelName);
    }
}
