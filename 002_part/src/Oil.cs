using UnityEngine;
using System.Collections;

public class Oil : MonoBehaviour {

    public float targetSlip = 0.25f;

	void Start () {
	    
	}

    public WheelCollider[] wheelColliders;
    
    float[] defaultSlips;
    WheelFrictionCurve[] wheelFrictionCurves;
    RCCSkidmarks skidmarks;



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
        wheelColliders = ai.GetComponentsInChildren<WheelCollider>();
        defaultSlips = new float[wheelColliders.Length];
        wheelFrictionCurves = new WheelFrictionCurve[wheelColliders.Length];

        for (int w = 0; w < wheelColliders.Length; w++)
        {
            defaultSlips[w] = wheelColliders[w].sidewaysFriction.stiffness;

            wheelFrictionCurves[w] = wheelColliders[w].sidewaysFriction;
            wheelFrictionCurves[w].stiffness = targetSlip;

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }
        yield return new WaitForSeconds(2);
        for (int w = 0; w < wheelColliders.Length; w++)
        {
            wheelFrictionCurves[w].stiffness = defaultSlips[w];

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }

    }


    IEnumerator SlipPlayer()
    {

        GameObject player = ALRORIOSingleton<GameManager>.I.playerObject;
        wheelColliders = player.GetComponentsInChildren<WheelCollider>();
        defaultSlips = new float[wheelColliders.Length];
        wheelFrictionCurves = new WheelFrictionCurve[wheelColliders.Length];

        player.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * 250, ForceMode.Impulse);

        for (int w = 0; w < wheelColliders.Length; w++)
        {
            defaultSlips[w] = wheelColliders[w].sidewaysFriction.stiffness;

            wheelFrictionCurves[w] = wheelColliders[w].sidewaysFriction;
            wheelFrictionCurves[w].stiffness = targetSlip;

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }
        yield return new WaitForSeconds(2);
        for (int w = 0; w < wheelColliders.Length; w++)
        {
            wheelFrictionCurves[w].stiffness = defaultSlips[w];

            wheelColliders[w].sidewaysFriction = wheelFrictionCurves[w];
        }
       
    }
}
