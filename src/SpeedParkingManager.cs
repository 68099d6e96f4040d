/*
 * Counts the coins collected in speed-parking mode and shows short event messages on a UI label
 * for 0.6 seconds.
 */
using UnityEngine;
using System.Collections;

public class SpeedParkingManager : MonoBehaviour
{
    CheckpointManager cm;
    public int collectedCoins;
    public GameObject eventLabel;

    void Start()
    {
        cm = SimulatorManager.I.currentActiveLevel.gameObject.GetComponent<CheckpointManager>();
	}
	
    public void CollectedCoin()
    {
        collectedCoins++;

        //Show event on UI
        ShowUIEvent("Coin collected.");
    }

    public void ShowUIEvent(string msg)
    {
        // The string forms of StopCoroutine and StartCoroutine pair up, so a new message cancels
        // the one showing and restarts the 0.6 s display.
        StopCoroutine("ShowEventOnUI");
        StartCoroutine ("ShowEventOnUI", msg);
    }

    IEnumerator ShowEventOnUI(string msg)
    {
        eventLabel.GetComponentInChildren<UnityEngine.UI.Text>().text = msg;
        eventLabel.SetActive(true);
        yield return new WaitForSeconds(.6F);
        eventLabel.SetActive(false);
    }
}
