/*
 * Finds its instance by type on first use and holds car object lists plus the prefix prepended to
 * saved-preference keys.
 */
using UnityEngine;

public class VehicleList : MonoBehaviour
{
	private static VehicleList _Instance;
	public static VehicleList Instance
	{
		get {
			if (_Instance == null)
				_Instance = FindObjectOfType<VehicleList>();
			return _Instance;
		}
	}

	public GameObject[] playerCars;
	public GameObject[] multiplayerCars;
	public GameObject[] dummyCars;
	public string prefsPrefix;

	public string getPrefsPrefix()
	{
		return prefsPrefix;
	}
}
