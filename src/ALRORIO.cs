/*
 * Base component that caches its own Transform in ThisT during Awake so derived classes can reuse
 * it.
 */
using UnityEngine;

public class ALRORIO : MonoBehaviour
{
    [HideInInspector] public Transform ThisT;

    protected virtual void Awake()
    {
        ThisT = this.transform;
    }
}
