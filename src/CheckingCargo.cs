/*
 * Starts the GameController's PlayerLose coroutine when the cargo object leaves this trigger
 * volume.
 */
using UnityEngine;

public class CheckingCargo : MonoBehaviour {
	
	public GameObject cargo;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerExit(Collider other)
	{

		if(other.gameObject == cargo)
		{
			GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>().StartCoroutine("PlayerLose");
		}
	}
}
