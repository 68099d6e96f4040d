/*
 * Keeps the multiplayer level objects and the index of the chosen one.
 */
using UnityEngine;

public class MPLevelManager : ALRORIOSingleton<MPLevelManager>
{
	public GameObject[] mpLevels;
	public int selectedLevelIndex;
}
