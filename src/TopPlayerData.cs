/*
 * While enabled, asks Google Play Games through Prime31 for today's leaderboard scores. It shows
 * the first score as the top score and stores it in PlayerPrefs, or shows a sign-in prompt when
 * the player is signed out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TopPlayerData : MonoBehaviour
{
    public Text topScoreLabel;
    public Text challengeLabel;
    private const string format = "{0:00}:{1:00}";
    public string leaderboardID;

    void OnEnable()
    {
        Prime31.GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
        Prime31.PlayGameServices.loadScoresForLeaderboard(leaderboardID, Prime31.GPGLeaderboardTimeScope.Today, false, false);

    }

    void OnDisable()
    {
        // Unsubscribing keeps the static event from calling back into this component while it is
        // disabled.
        Prime31.GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
    }


    #region GPGManager Event Listeners

    void loadScoresSucceededEvent(List<Prime31.GPGScore> scores)
    {
        List<string> scoreList = new List<string>();
        foreach (var s in scores)
        {
            scoreList.Add(s.formattedScore);
        }

        var signedIn = Prime31.PlayGameServices.isSignedIn();
        // When the player is signed in but no scores came back, neither label changes.
        if (signedIn == true && scoreList.Count > 0)
        {
            PlayerPrefs.SetString("TopScoreToday", scoreList[0]);
            challengeLabel.gameObject.SetActive(true);
            topScoreLabel.text = "\n\rTop crash combo score today: $" + scoreList[0];
        }
        else if (signedIn == false)
        {
            topScoreLabel.text = "Sign in to Google Play to see top scores\n\rand play against other players.";
        }
    }
    #endregion
}
