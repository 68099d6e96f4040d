/*
 * Lists the level objects SimulatorManager picks from by name on Awake.
 */
using UnityEngine;

public class SimpleLevelManager : ALRORIOSingleton<SimpleLevelManager>
{
	public GameObject[] levels;
}
