/*
 * Base for one-instance components: Awake publishes the object in the static I, and throws if an
 * instance already exists or if the object is not of type T.
 */
using System;
using UnityEngine;

public abstract class ALRORIOSingleton<T> : ALRORIO where T : MonoBehaviour
{
    public static T I { get; private set; }
    protected ALRORIOSingleton() { }
    protected override void Awake()
    {
        base.Awake();
        if (I != null) throw new Exception(this + " is instantiating a singleton that has already been declared, of type " + typeof(T));
        I = this as T;
        if(I == null)
            throw new ArgumentException(GetType() + " generic definition is incorrect! Check " + GetType() + ".cs!");
    }
}
