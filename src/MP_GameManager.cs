/*
 * Holds references to the opponent's end label, car and s_Waypoints_MP controller.
 */
using UnityEngine;

public class MP_GameManager : MonoBehaviour
{
	public GameObject opponentEndLabel;
	public GameObject otherPlayerCar;
	public s_Waypoints_MP opController;
}
