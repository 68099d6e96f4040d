/*
 * Writes the game-over summary into this object's Text. It picks the first matching mode in this
 * order: leaderboard submission, free drive, then speed parking. If none of these matches, the
 * text is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverInfo : MonoBehaviour
{
    public const string format = "{0:00}:{1:00}";
    Text label;

    void Start()
    {
        if (GameManager.I.sendScoreAtFail)
        {
            label = gameObject.GetComponent<Text>();

            //Time
            var minutes = Mathf.FloorToInt(Mathf.Ceil(GameManager.I.playerTime) / 60f);
            // Elapsed seconds are rounded up first: 125.2 becomes 126, which gives 2 minutes and 6
            // seconds, shown as "02:06".
            var seconds = Mathf.FloorToInt(Mathf.Ceil(GameManager.I.playerTime) - minutes * 60);

            label.text = "GAME FINISHED\n\nTime played: "+ string.Format(format, minutes, seconds) +"\n\n*Submitted to leaderboards";
        }
        else if(GameManager.I.isFreeDrive)
        {
            label = gameObject.GetComponent<Text>();

            //Time
            var minutes = Mathf.FloorToInt(Mathf.Ceil(GameManager.I.playerTime) / 60f);
            var seconds = Mathf.FloorToInt(Mathf.Ceil(GameManager.I.playerTime) - minutes * 60);

            label.text = "GAME FINISHED\n\nTime played: " + string.Format(format, minutes, seconds);
        }
        else if(GameManager.I.isSpeedParking)
        {
            label = gameObject.GetComponent<Text>();

            //Time
            var minutes = Mathf.FloorToInt(Mathf.Floor(TimeManager.I.timer) / 60f);
            // Speed parking uses the TimeManager timer rounded down, not playerTime.
            var seconds = Mathf.FloorToInt(Mathf.Floor(TimeManager.I.timer) - minutes * 60);

            label.text = "YOU LOST :/\n\nTime played: " + string.Format(format, minutes, seconds);
        }
    }
}
