/*
 * Hides itself when the car collider enters and passes its own transform to
 * GameController.TakeCheckpoint.
 */
using UnityEngine;

public class BonusSphere : MonoBehaviour
{

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Car Collider")
        {
			gameObject.SetActive(false);
			
			GameObject gameController = GameObject.FindGameObjectWithTag("MAIN");
			
			gameController.GetComponent<GameController>().TakeCheckpoint(transform);
		}
	}
}
