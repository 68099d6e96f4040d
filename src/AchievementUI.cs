/*
 * Sets a child Text to a category label plus one threshold from AchievementManager, chosen by
 * selectedAchievement and achievementIndex.
 */
using UnityEngine;
using UnityEngine.UI;


public class AchievementUI : MonoBehaviour
{
    public enum Achievement
    {
        Score,
        Coins,
        Rings,
        Crashes
    }

    public Achievement selectedAchievement;
    /// <summary>
    /// Index into the selected category's data array in AchievementManager; a value past the
    /// array's end throws in Start.
    /// </summary>
    public int achievementIndex;
  
    void Start()
    {
        var achievementText = GetComponentInChildren<Text>();
        var dataValue = string.Empty;
        var label = string.Empty;

        if (selectedAchievement == Achievement.Score)
        {
            // "N0" adds group separators and drops decimals, so 25000 becomes "25,000" in an
            // English culture.
            dataValue = AchievementManager.I.earnScoreData[achievementIndex].ToString("N0");
            label = "Earn Score: ";
        }
        if (selectedAchievement == Achievement.Coins)
        {
            dataValue = AchievementManager.I.collectCoinsData[achievementIndex].ToString("N0");
            label = "Collect Coins: ";
        }
        if (selectedAchievement == Achievement.Rings)
        {
            dataValue = AchievementManager.I.passRingsData[achievementIndex].ToString("N0");
            label = "Pass Rings: ";
        }
        if(selectedAchievement == Achievement.Crashes)
        {
            dataValue = AchievementManager.I.crashesData[achievementIndex].ToString("N0");
            label = "Crash Heli: ";
        }

        achievementText.text = label + dataValue;
    }
}
