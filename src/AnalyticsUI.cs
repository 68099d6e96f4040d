/*
 * Reports this object's name to AnalyticsManager as an opened menu when the object starts.
 */
using UnityEngine;

public class AnalyticsUI : MonoBehaviour
{
    void Start ()
    {
        AnalyticsManager.I.OnMenuEnable(gameObject.name);
    }
}
