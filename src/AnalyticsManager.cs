/*
 * Writes the name of each opened menu to the debug log.
 */
using UnityEngine;

public class AnalyticsManager : ALRORIOSingleton<AnalyticsManager>
{
	public void OnMenuEnable(string menuName)
	{
		Debug.Log("Menu opened: " + menuName);
	}
}
