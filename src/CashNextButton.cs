/*
 * Hides this button's parent object on click and reactivates the view RewardsHandler holds as last
 * active, returning from a cash screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashNextButton : MonoBehaviour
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
        this.transform.parent.gameObject.SetActive(false);
        RewardsHandler.Instance.lastActiveView.SetActive(true);
    }
}
