/*
 * Makes cars lose grip for two seconds when their chassis enters this trigger: each gets a spin
 * impulse about its up axis and sideways wheel stiffness dropped to targetSlip, then restored. The
 * player's car and other cars use separate coroutines with different torque.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Oil : MonoBehaviour {

    /// <summary>
    /// Sideways stiffness applied to each wheel while slipping.
    /// </summary>
    public float targetSlip = 0.25f;

	void Start () {
	    
	}

    // Each wheel's own stiffness, kept from its first slip so a car that slips again is restored to it.
    static Dictionary<WheelCollider, float> defaultSlips = new Dictionary<WheelCollider, float>();
    RCCSkidmarks skidmarks;



    /// <summary>
    /// Only colliders tagged Chasis count; the layer picks the player or another car, whose root
    /// object is the one slipped.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("ThePlayer") && col.gameObject.tag == "Chasis")
        {
            StartCoroutine(SlipPlayer());
        }

        if (col.gameObject.layer == LayerMask.NameToLayer("OtherPlayer") && col.gameObject.tag == "Chasis")
        {
            GameObject OtherPlayer = col.transform.root.gameObject;

            StartCoroutine(SlipAI(OtherPlayer));
        }

    }

    IEnumerator SlipAI(GameObject ai)
    {
        ai.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * 10000, ForceMode.Impulse);
        WheelCollider[] wheelColliders = ai.GetComponentsInChildren<WheelCollider>();
        WheelFrictionCurve[] wheelFrictionCurves = new WheelFrictionCurve[wheelColliders.Length];

        for (int w = 0; w < wheelColliders.Length; w++)
        {
            if (!defaultSlips.ContainsKey(wheelColliders[w]))
                defaultSlips[wheelColliders[w]] = wheelColliders[w].sidewaysFriction.stiffness;

            // WheelFrictionCurve is a struct, so the curve is copied, changed and assigned back;
            // changing the copy alone would not affect the wheel.
            wheelFrictionCurves[w] = wheelColliders[w].sidewaysFriction;
            wheelFrictionCurves[w].stiffness = targetSlip;

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }
        // Restores each wheel to the stiffness stored in defaultSlips, not to the value it had on
        // entry, so overlapping slips still end at the wheel's own stiffness.
        yield return new WaitForSeconds(2);
        for (int w = 0; w < wheelColliders.Length; w++)
        {
            wheelFrictionCurves[w].stiffness = defaultSlips[wheelColliders[w]];

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }

    }


    IEnumerator SlipPlayer()
    {

        GameObject player = GameManager.I.playerObject;
        WheelCollider[] wheelColliders = player.GetComponentsInChildren<WheelCollider>();
        WheelFrictionCurve[] wheelFrictionCurves = new WheelFrictionCurve[wheelColliders.Length];

        // The player's impulse is 250 against 10000 for other cars.
        player.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * 250, ForceMode.Impulse);

        for (int w = 0; w < wheelColliders.Length; w++)
        {
            if (!defaultSlips.ContainsKey(wheelColliders[w]))
                defaultSlips[wheelColliders[w]] = wheelColliders[w].sidewaysFriction.stiffness;

            wheelFrictionCurves[w] = wheelColliders[w].sidewaysFriction;
            wheelFrictionCurves[w].stiffness = targetSlip;

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }
        yield return new WaitForSeconds(2);
        for (int w = 0; w < wheelColliders.Length; w++)
        {
            wheelFrictionCurves[w].stiffness = defaultSlips[wheelColliders[w]];

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }
       
    }
}
