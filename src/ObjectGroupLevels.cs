/*
 * Component whose Start is empty, so it adds no behaviour to its object.
 */
using UnityEngine;

public class ObjectGroupLevels : MonoBehaviour
{
    void Start()
    {

    }
}
