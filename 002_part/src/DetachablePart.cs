using UnityEngine;

public class DetachablePart : MonoBehaviour
{
	public float looseForce;
	public float breakForce;
}
