/*
 * Serializable hinge joint settings with the same fields and defaults as PartJoint, kept as a
 * separate type.
 */
using UnityEngine;

[System.Serializable]
public class PartJointAI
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
