/*
 * Passes the inspector-set sceneName to the main menu handler when OnClick is called.
 */
using UnityEngine;

public class SelectScene : MonoBehaviour 
{

    public string sceneName = "Scene Name";

	private void OnClick () 
	{
		MenuHandlerMainMenu.Instance.SelectScene(sceneName);
	}

}
