/*
 * Serializable hinge joint settings (axis, anchor, bounciness, limits, spring) that show in the
 * Inspector when used as a field.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PartJoint
{

    public Vector3 hingeAxis = Vector3.right;
    public Vector3 hingeAnchor;
    public float bounciness = 1.0f;
    public bool useLimits;
    public float minLimit = 0.0f;
    public float maxLimit = 0.0f;
    public bool useSpring = true;
    public float springTargetPosition = 1.0f;
    public float springForce = 1.0f;
    public float springDamper = 1.0f;

}
