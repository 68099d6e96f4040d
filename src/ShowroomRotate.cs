/*
 * Spins the object about its own up axis at 32 degrees per second.
 */
using UnityEngine;

public class ShowroomRotate : MonoBehaviour
{
	float rotateSpeed = 32f;

	void Update()
	{
		transform.RotateAround(transform.position, transform.up, Time.deltaTime * rotateSpeed);
	}
}
