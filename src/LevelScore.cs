/*
 * Holds level scoring data and loads the saved best combo score at start, or 0 if none was saved.
 */
using UnityEngine;

public class LevelScore : MonoBehaviour
{
    public float winScore;
    public int bestScore;
    public string leaderboardID;

    // Use this for initialization
    void Start()
    {
        this.bestScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_bestComboScore");


    }
}
