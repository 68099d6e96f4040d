using UnityEngine;

public class SimulatorManager : ALRORIOSingleton<SimulatorManager>
{
	public string currentLevelName;
	public GameObject currentActiveLevel;

	protected override void Awake()
	{
		base.Awake();

		// The level the menus saved is the only one left active.
		currentLevelName = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");

		foreach(GameObject _level in FindObjectOfType<SimpleLevelManager>().levels)
		{
			_level.SetActive(_level.name == currentLevelName);
			if(_level.name == currentLevelName)
				currentActiveLevel = _level;
		}
	}
}
