/*
 * Reports the car's entry into this trigger to the GameController found by the MAIN tag in Start.
 * It calls the start, checkpoint or finish handler chosen by checkpointType.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{

	public CheckpointType checkpointType;
	
	private bool isTriggered = false;
	
	private GameController gameCtrl;
	
	// Use this for initialization
	void Start ()
	{
		gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
	}
	
	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Car Collider")
        {
            if (!isTriggered)
            {
                switch (checkpointType)
                {
                    case CheckpointType.StartLine:
                        gameCtrl.StartLineTriggered();
                        break;
                    case CheckpointType.Checkpoint:
                        gameCtrl.CheckpointTriggered();
                        break;
                    case CheckpointType.FinishLine:
                        gameCtrl.FinishLineTriggered();
                        break;
                }
                	
				// Set after the switch, so each trigger reports at most once per scene load even
				// if the car passes again.
				isTriggered = true;
            }
        }
	}
}
