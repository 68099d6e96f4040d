/*
 * Keeps menu levels and loads the saved unlocked-level count on Start, 0 when none is saved.
 */
using UnityEngine;

public class MenuLevelManager : ALRORIOSingleton<MenuLevelManager>
{
	public int unlockedLevelCount;
	public GameObject[] menuLevels;

	void Start()
	{
		unlockedLevelCount = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "unlockedLevelCount");
	}
}
