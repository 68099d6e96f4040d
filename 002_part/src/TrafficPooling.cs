using UnityEngine;

public class TrafficPooling : MonoBehaviour
{
	public const float spacing = 20f;

	// Moves a traffic car that overlaps another one ahead on its own lane.
	public static void RePositionObjects(GameObject car)
	{
		car.transform.position = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z + spacing);
	}
}
