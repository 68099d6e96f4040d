using UnityEngine;
using UnityEngine.UI;

public class CashStartScreen : MonoBehaviour
{


    /// <summary>
    /// Requests a rewarded video each time the screen is shown. Skipped when no AdManager exists.
    /// </summary>
    void OnEnable()
    {
        if (AdManager.I)
            AdManager.I.RequestRewardedVideo();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
