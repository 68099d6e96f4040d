/*
 * Declares a component type that has no members beyond MonoBehaviour's.
 */
using UnityEngine;

public class s_Waypoints_MP : MonoBehaviour
{
}
