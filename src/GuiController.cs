/*
 * Holds the level's UI objects and switches them for GameController. Pause swaps the pause button
 * for the pause panel, mute relabels the music button, and SetControlType swaps control panels.
 * ShowSomething tells GameController whether an overlay should block pausing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiController : MonoBehaviour
{
    public GameObject pauseBtn;
    public GameObject pauseGui;
    public GameObject selectControl;

    public GameObject controlGUI1;
    public GameObject controlGUI2;
    public GameObject controlGUI3;

    public GameObject winGui;
    public GameObject loseGui;
    
    public Text cpCounter;

    public Text muteBtnTxt;

    public GameObject resetBtn;

    private GameObject controlGUICurrent;

    public void Pause(bool pause)
    {
        pauseBtn.SetActive(!pause);
        pauseGui.SetActive(pause);
    }

    public void Mute(bool mute)
    {
        // The label offers the opposite action: when muted, it reads Music On.
        muteBtnTxt.text = mute ? "Music On" : "Music Off";
    }

    /// <summary>
    /// Types 0 to 2 choose a control panel and close the selector; -1 hides the chosen panel and
    /// reopens the selector; other values change nothing.
    /// </summary>
    void SetControlType(int type)
    {
        switch (type)
        {
            case 0:
                controlGUICurrent = controlGUI1;
                controlGUICurrent.SetActive(true);
                selectControl.SetActive(false);
                break;
            case 1:
                controlGUICurrent = controlGUI2;
                controlGUICurrent.SetActive(true);
                selectControl.SetActive(false);
                break;
            case 2:
                controlGUICurrent = controlGUI3;
                controlGUICurrent.SetActive(true);
                selectControl.SetActive(false);
                break;
            case -1:
                // The field is null before any panel is chosen, so -1 then only reopens the
                // selector.
                if (controlGUICurrent)
                    controlGUICurrent.SetActive(false);
                selectControl.SetActive(true);
                break;
        }
    }

    public bool ShowSomething()
    {
        // True when the control selector or win screen is visible; for example, with the win
        // screen up, Escape won't pause.
        if (selectControl.activeSelf || winGui.activeSelf)
        {
            return true;
        }

        return false;
    }
}
