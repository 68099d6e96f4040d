using UnityEngine;

/// <summary>
/// Parent of a level's rings. GameManager counts its children by name.
/// </summary>
public class PassableRings : MonoBehaviour
{
}
