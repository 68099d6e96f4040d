/*
 * Closes the reward start screen and reactivates the view RewardsHandler holds as last active
 * whenever the attached button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashBackButton : MonoBehaviour
{

    Button myButton;

    // Use this for initialization
    void Start()
    {

        this.myButton = this.GetComponent<Button>();
        this.myButton.onClick.AddListener(() =>
        {
            this.BackToLastMenu();
        });

    }

    void BackToLastMenu()
    {
        RewardsHandler.Instance.rewardStartScreen.SetActive(false);
        RewardsHandler.Instance.lastActiveView.SetActive(true);
    }
}
