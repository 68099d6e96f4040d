using UnityEngine;

/// <summary>
/// Parent of a level's pickups. GameManager counts its children by name.
/// </summary>
public class CollectableObjets : MonoBehaviour
{
}
