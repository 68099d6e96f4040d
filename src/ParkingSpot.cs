/*
 * Declares a win when a Chasis-tagged collider enters during a finishable, running game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingSpot : MonoBehaviour
{
	public Text timerText;

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Chasis" && GameManager.I.canFinishRace && GameManager.I.inGame)
		{
			GameManager.I.EndGame("Win");
		}
	}
}
