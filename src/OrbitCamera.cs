/*
 * Orbits the camera around the Player-tagged object: each frame it raises the yaw angle, eases
 * smoothed angles toward the targets, and places the camera distance units behind and one unit
 * above the target in that rotated frame.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour {

    public Transform target;
    public float distance = 10.0f;
    public float xSpeed = 5.0f;
    public float ySpeed = 120.0f;
    public float yMinLimit = -20.0f;
    public float yMaxLimit = 80.0f;
    public float x = 0.0f;
    public float y = 0.0f;
    public float smoothX;
    public float smoothY;

    void Start()
    {

        target = GameObject.FindGameObjectWithTag("Player").transform;

        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }


    void LateUpdate()
    {
        if (target)
        {
            // Yaw grows at xSpeed plus 20 degrees per second: 25 with the default xSpeed of 5.
            x += xSpeed * Time.deltaTime + 20.0f * Time.deltaTime;

            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5);
            smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5);

            // Clamping follows the Lerp, so this frame's smoothY eases toward the unclamped y.
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
            Vector3 position = rotation * new Vector3(0.0f, 1, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }


    /// <summary>
    /// Wraps an angle by 360 at most once, then clamps it: 400 becomes 40 and, with limits -20 to
    /// 80, stays 40.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
