/*
 * Moves straight toward waypoint at speedLimit per second, landing exactly on it within a frame's
 * step, then takes the next entry until the array ends or holds null.
 */
using UnityEngine;

public class s_Waypoints : MonoBehaviour
{
	public float speedLimit;
	public bool destroyAtEnd;
	public Transform waypoint;
	public Transform[] waypoints;

	int waypointIndex;

	void Update()
	{
		if(waypoint == null)
			return;

		Vector3 toWaypoint = waypoint.position - transform.position;
		float step = speedLimit * Time.deltaTime;

		if(toWaypoint.magnitude > step) {
			transform.position = transform.position + toWaypoint / toWaypoint.magnitude * step;
			return;
		}

		transform.position = waypoint.position;
		// Starts at 0, so the first arrival moves on to waypoints[1].
		waypointIndex++;

		if(waypointIndex < waypoints.Length && waypoints[waypointIndex] != null) {
			waypoint = waypoints[waypointIndex];
		}
		else {
			waypoint = null;
			if(destroyAtEnd)
				Destroy(gameObject);
		}
	}
}
