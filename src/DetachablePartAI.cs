using UnityEngine;

/// <summary>
/// A part of an AI car: it is hit and breaks off as a DetachablePart does, and records no combo.
/// </summary>
public class DetachablePartAI : DetachablePart
{
}
