/*
 * Declares a component type with no members beyond MonoBehaviour's.
 */
using UnityEngine;

public class GPGSEventListener : MonoBehaviour
{
}
