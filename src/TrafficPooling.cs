using UnityEngine;

public class TrafficPooling : MonoBehaviour
{
	public const float spacing = 20f;

	// Moves a traffic car that overlaps another one ahead on its own lane. Only the car behind
	// moves, to spacing ahead of the other, so both cars of a pair can be told and stand apart.
	public static void RePositionObjects(GameObject car)
	{
		Vector3 position = car.transform.position;
		foreach(TrafficCarController other in FindObjectsOfType<TrafficCarController>())
		{
			Vector3 ahead = other.transform.position;
			if(other.gameObject != car && Mathf.Approximately(ahead.x, position.x) && ahead.z >= position.z && ahead.z - position.z < spacing)
				position.z = ahead.z + spacing;
		}
		car.transform.position = position;
	}
}
