/*
 * Holds a single minVelocity setting and no behaviour.
 */
using UnityEngine;

public class VehicleDamageAI : MonoBehaviour
{
	public float minVelocity;
}
