using UnityEngine;

public class DetachablePartAI : MonoBehaviour
{
	public float looseForce;
	public float breakForce;
}
