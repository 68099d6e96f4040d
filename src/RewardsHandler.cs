/*
 * Finds its instance by type on first use, opens the reward start screen in place of a given view
 * it remembers, asks AdManager for a rewarded video and collects registered buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardsHandler : MonoBehaviour
{
	private static RewardsHandler _Instance;
	public static RewardsHandler Instance
	{
		get {
			if (_Instance == null)
				_Instance = FindObjectOfType<RewardsHandler>();
			return _Instance;
		}
	}

	public GameObject rewardStartScreen;
	public GameObject lastActiveView;
	public List<GameObject> buttons = new List<GameObject>();

	public void LoadStartWatchView(GameObject view)
	{
		view.SetActive(false);
		lastActiveView = view;
		rewardStartScreen.SetActive(true);
	}

	public void StartRewardVideo()
	{
		AdManager.I.ShowRewardedVideo();
	}

	public void RegisterButton(GameObject button)
	{
		buttons.Add(button);
	}
}
