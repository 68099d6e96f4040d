// Stand-in for the smart AI car asset (not its code): the controls the damage script switches off
// when an AI car is wrecked; it does no driving.
using UnityEngine;

public class SAICSmartAICar : MonoBehaviour
{
	public bool canControl = true;
	public Transform waypoint;
	public bool brakeOnEnd;
}
