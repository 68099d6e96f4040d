using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Important: This class has no Awake method, you have to call ALRORIOList.Awake from your derived class! It also requires that your class be the generic parameter:
/// 
// protected override void Awake() {
//    base.Awake();
// }
//
// public class MyClass : ALRORIOList<MyClass> { }
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class ALRORIOList<T> : ALRORIO where T : ALRORIOList<T>
{
    public static List<T> Units { get; private set; }
    public static List<T> ActiveUnits { get; private set; }
    public static int Cnt { get { return Units.Count; } }

    protected ALRORIOList() { }

    protected override void Awake()
    {
        base.Awake();
        if (Units == null)
        {
            Units = new List<T>();
            ActiveUnits = new List<T>();
        }
        Units.Add(this as T);
    }
    protected virtual void OnEnable()
    {
        ActiveUnits.Add(this as T);
    }
    protected virtual void OnDisable()
    {
        ActiveUnits.Remove(this as T);
    }
    protected virtual void OnDestroy()
    {
        Units.Remove(this as T);
    }
}
