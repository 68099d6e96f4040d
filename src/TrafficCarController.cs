/*
 * Drives a traffic car. Each physics step it brakes when a 10-unit forward raycast hits the layer
 * mask, accelerates while below a maximum speed that is re-randomized every 5 s, and otherwise
 * brakes. Hitting the player removes control and flags a crash; once the car is more than 20 units
 * ahead of the player on z, it is set upright at its starting height and control returns. Signal
 * lights flash while control is off, and touching another TrafficCar-layer trigger hands the car
 * to TrafficPooling to be repositioned.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficCarController : MonoBehaviour
{
	public float dist;
	private GameObject player;

	public float speed;

	public List<Light>brakeLights = new List<Light>();

	public List<Light>signalLights = new List<Light>();

	private float defMaximumSpeed;
	public Transform CoM;
	public LayerMask layer;
	public float engineTorque = 0.15f;
	public float maximumSpeed = 50;
	public float brake = 100;

	private WheelCollider[] wc;
	private float defY;
	[HideInInspector]
	public bool canControl = true;
	[HideInInspector]
	public bool crashed;
	public bool nightMode;

	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		wc = GetComponentsInChildren<WheelCollider>();
		// defY stores the spawn height so a crashed car can be put back at that height later.
		defY = transform.position.y;
		defMaximumSpeed = maximumSpeed;
		GetComponent<Rigidbody>().centerOfMass = CoM.localPosition;
		// Gives an instant forward speed of 5 so the car is already moving when it spawns.
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 5, ForceMode.VelocityChange);
		// First call comes after 5 s, then every 5 s; with a default of 50 the cap ranges from 40
		// to 60.
		InvokeRepeating("RandomizeSpeed", 5, 5);

		foreach(Light lights in transform.GetComponentsInChildren<Light>())
		{
			if(lights.name == "Brake Light")
			{
				brakeLights.Add(lights);
			}
		}

		foreach(Light signal in transform.GetComponentsInChildren<Light>())
		{
			if(signal.name == "Signal Light")
			{
				signalLights.Add(signal);
			}
		}

		// At night the brake lights stay on dimly with trails enabled; during the day only the
		// trails are turned off.
		if(nightMode)
		{
			foreach(Light brakeL in brakeLights)
			{
				brakeL.enabled = true;
				brakeL.intensity = 0.35f;
				brakeL.GetComponent<TrailRenderer>().enabled = true;
			}
		} else {
			foreach(Light brakeL in brakeLights)
			{
				brakeL.GetComponent<TrailRenderer>().enabled = false;
			}
		}
	}

	void FixedUpdate () 
	{
		SignalLights();

		// Velocity is multiplied by 3 so it is in the same units as maximumSpeed.
		speed = GetComponent<Rigidbody>().velocity.magnitude * 3;

		Debug.DrawRay(transform.position, transform.forward * 10, Color.white);
		
		RaycastHit hit;
		// An obstacle only triggers braking while the car has control; a crashed car falls through
		// to the final branch and keeps braking.
		if(Physics.Raycast(transform.position, transform.forward, out hit, 10f, layer) && canControl)
		{
			Debug.DrawRay(transform.position, transform.forward * 10, Color.red);

			foreach(WheelCollider _wc in wc)
			{
				_wc.motorTorque = 0;
				_wc.brakeTorque = brake;
			}
		} else if(canControl && speed < maximumSpeed) {
			foreach(WheelCollider _wc in wc)
			{
				_wc.motorTorque = engineTorque;
				_wc.brakeTorque = 0;
			}
		}	else {
			foreach(WheelCollider _wc in wc)
			{
				_wc.motorTorque = 0;
				_wc.brakeTorque = brake;
			}
		}

		// Positive when this car is ahead of the player along z.
		dist = transform.position.z - player.transform.position.z;

		if(dist > 20 && !canControl)
		{
			transform.rotation = Quaternion.identity;
			transform.position = new Vector3(transform.position.x, defY, transform.position.z);
			canControl = true;
			crashed = false;
			foreach(WheelCollider _wc in wc)
			{
				_wc.brakeTorque = 0;
			}
		}
	}

	void OnTriggerStay(Collider col)
	{
		if(col.transform.gameObject.layer == LayerMask.NameToLayer("TrafficCar"))
		{
			TrafficPooling.RePositionObjects(gameObject);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Player")
		{
			canControl = false;
			// Clearing the Rigidbody constraints lets the car tumble freely after the hit.
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			crashed = true;
			foreach(WheelCollider _wc in wc)
			{
				_wc.brakeTorque = brake;
			}
		}
	}

	void SignalLights()
	{
		for(int i = 0; i < signalLights.Count; i++)
		{
			if(!canControl && signalLights.Count > 0)
			{
				// (int)(Time.time*2)%2 flips every 0.5 s; for example, t=1.2 gives 0 (glow toward
				// 3) and t=1.7 gives 1 (fade toward 0).
				if(Mathf.Approximately(((int)(Time.time * 2)) % 2 ,0))
				{
					signalLights[i].intensity = Mathf.Lerp(signalLights[i].intensity, 3f, Time.deltaTime * 10);
				} else {
					signalLights[i].intensity = Mathf.Lerp(signalLights[i].intensity, 0, Time.deltaTime * 10);
				}
			} else {
				signalLights[i].intensity = 0;
			}
		}
	}

	void RandomizeSpeed()
	{
		maximumSpeed = Random.Range(defMaximumSpeed-10, defMaximumSpeed+10);
	}
}
