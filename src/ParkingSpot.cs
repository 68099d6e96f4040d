using UnityEngine;
using UnityEngine.UI;

public class ParkingSpot : MonoBehaviour
{
	public Text timerText;

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Chasis" && ALRORIOSingleton<GameManager>.I.canFinishRace && ALRORIOSingleton<GameManager>.I.inGame)
		{
			ALRORIOSingleton<GameManager>.I.EndGame("Win");
		}
	}
}
