/*
 * Shows a countdown on a watch button and keeps it disabled until the wait has elapsed; after
 * that, a click starts the rewarded video through RewardsHandler. The timer restarts at waitTime
 * each time the object is enabled, so every showing of the screen imposes a fresh wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashWatchButton : MonoBehaviour
{

    Text watchLabel;
    Button myButton;

    private float timer;
    private string watchText = "WATCH NOW";
    private float waitTime = 5;

    void OnEnable()
    {

        this.timer = this.waitTime;

    }

    // Use this for initialization
    void Start()
    {
        this.myButton = this.GetComponent<Button>();
        this.watchLabel = this.GetComponentInChildren<Text>();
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
        yield return new WaitForSeconds(.05f);
        RewardsHandler.Instance.RegisterButton(this.gameObject);
    }

    void RewardedVideo()
    {

        RewardsHandler.Instance.StartRewardVideo();
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only if a child Text was found; without one, this method never
        // disables the button.
        if (this.watchLabel)
        {
            this.timer -= Time.deltaTime;

            if (this.timer > 0)
            {
                this.myButton.interactable = false;
                // For example, 3.27 s left shows as "WAIT 3.3s", since F1 rounds to one decimal.
                this.watchLabel.text = "WAIT " + this.timer.ToString("F1") + "s";
            }
            else
            {
                this.timer = 0;
                this.myButton.interactable = true;
                this.watchLabel.text = this.watchText;
            }
        }
    }
}
