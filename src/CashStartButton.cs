/*
 * Registers its button with RewardsHandler shortly after start and, on click, asks RewardsHandler
 * to open the watch view, passing this button's parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashStartButton : MonoBehaviour
{

    Button myButton;

    // Use this for initialization
    void Start()
    {

        this.myButton = this.GetComponent<Button>();

        if (RewardsHandler.Instance)
        {

            this.StartCoroutine(this.RegisterButtonDelayed());
        }

        this.myButton.onClick.AddListener(() =>
        {
            this.RewardedVideo();
        });

    }

    IEnumerator RegisterButtonDelayed()
    {
        // Registration runs 0.05 s after Start, and only if a RewardsHandler instance existed when
        // Start ran.
        yield return new WaitForSeconds(.05f);
        RewardsHandler.Instance.RegisterButton(this.gameObject);
    }

    void RewardedVideo()
    {

        RewardsHandler.Instance.LoadStartWatchView(this.transform.parent.gameObject);


    }
}
