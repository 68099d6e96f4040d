using UnityEngine;

/// <summary>
/// A part of a car. A collision at looseForce or more is a hit on the part; one at breakForce or
/// more breaks it off the car, once, and counts it on the car's DamageManager. In crash mode the
/// player's parts record each hit and its damage with the level's ComboManager.
/// </summary>
public class DetachablePart : MonoBehaviour
{
	public float looseForce;
	public float breakForce;
	bool detached;

	void OnCollisionEnter(Collision col)
	{
		float impact = col.relativeVelocity.magnitude;
		if(detached || impact < looseForce)
			return;

		DamageManager car = GetComponentInParent<DamageManager>();
		if(!car.isAI && GameManager.I.isCrashMode) {
			ComboManager combo = SimulatorManager.I.GetComponent<ComboManager>();
			combo.RecordHit(gameObject.name);
			combo.RecordDamage(impact);
		}

		if(impact >= breakForce) {
			detached = true;
			car.DeductPart();
			transform.SetParent(null);
		}
	}
}
