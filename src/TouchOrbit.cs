/*
 * Orbits the camera around the object tagged Player using touch input. Start seeds yaw and pitch
 * from the current rotation, then each LateUpdate turns one-finger drags into yaw and pitch and
 * two-finger pinches into orbit distance. It then places the camera on a sphere around the target,
 * with x, y and lastDist carried between frames.
 */
using System;
using UnityEngine;

[Serializable]
public partial class TouchOrbit : MonoBehaviour {
    public float distance, wheelSpeed, xSpeed, ySpeed, yMinLimit, yMaxLimit, minDistance, cameraSpeed, pinchSpeed;
    public Transform target;
    public float x, y;
    public Touch touch;
    public float curDist, lastDist;
    public TouchOrbit() {
        this.distance = 20f;
        this.wheelSpeed = 10f;
        this.xSpeed = 250f;
        this.ySpeed = 120f;
        this.yMinLimit = -20;
        this.yMaxLimit = 80;
        this.minDistance = 5f;
        this.cameraSpeed = 1f;
    }
    public virtual void Start() {
        var angles = transform.eulerAngles;
        target = GameObject.FindGameObjectWithTag("Player").transform;
        x = angles.y;
        y = angles.x;
        var rb = GetComponent<Rigidbody>();
        if (rb) rb.freezeRotation = true;
    }
    public virtual void LateUpdate() {
        var cam = GetComponent<Camera>();
        if (target && cam) {
            if (Input.touchCount == 1) {
                var phase = Input.GetTouch(0).phase;
                if (phase == TouchPhase.Moved) {
                    this.touch = Input.GetTouch(0);
                    // A 10-pixel drag with xSpeed 250 adds 10 * 250 * 0.02 = 50 degrees of yaw,
                    // and an upward drag lowers pitch.
                    this.x += this.touch.deltaPosition.x * this.xSpeed * 0.02f;
                    this.y -= this.touch.deltaPosition.y * this.ySpeed * 0.02f;
                }
            }
            if (Input.touchCount > 1) {
                var phase0 = Input.GetTouch(0).phase;
                var phase1 = Input.GetTouch(1).phase;
                if (phase0 == TouchPhase.Moved || phase1 == TouchPhase.Moved) {
                    var touch0 = Input.GetTouch(0);
                    var touch1 = Input.GetTouch(1);
                    this.curDist = Vector2.Distance(touch0.position, touch1.position);
                    // Widening the finger gap increases distance and narrowing it decreases
                    // distance. lastDist starts at 0, so the first pinch counts as widening unless
                    // the fingers coincide.
                    if (this.curDist > this.lastDist) {
                        this.distance += (Vector2.Distance(touch0.deltaPosition, touch1.deltaPosition) * this.pinchSpeed / 10);
                    } else {
                        this.distance -= (Vector2.Distance(touch0.deltaPosition, touch1.deltaPosition) * this.pinchSpeed / 10);
                    }
                    this.distance = Mathf.Max(this.distance, this.minDistance);
                    this.lastDist = this.curDist;
                }
            }
            // Only pitch is clamped; yaw grows without bound.
            this.y = TouchOrbit.ClampAngle(this.y, this.yMinLimit, this.yMaxLimit);
            var rotation = Quaternion.Euler(this.y, this.x, 0);
            var negDistance = new Vector3(0.0f, 0.0f, -this.distance);
            var position = (rotation * negDistance + target.position);
            // Each frame covers cameraSpeed * deltaTime of the remaining gap (2% at 50 fps), so
            // position trails while rotation snaps.
            transform.position = Vector3.Lerp(transform.position, position, this.cameraSpeed * Time.deltaTime);
            transform.rotation = rotation;
        }
    }
    /// <summary>
    /// Wraps by at most one turn, then clamps: -400 becomes -40, then -20.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max) {
        if (angle < -360) {
            angle += 360;
        }
        if (angle > 360) {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }
    public virtual void Main() {
    }
}
