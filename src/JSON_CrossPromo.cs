/*
 * Declares a component type that adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class JSON_CrossPromo : MonoBehaviour
{
}
