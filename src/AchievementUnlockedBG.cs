/*
 * Swaps this Image to onSprite when the player's stored tier index for the parent entry's category
 * has passed that entry. Otherwise it leaves the original sprite showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUnlockedBG : MonoBehaviour
{
    Image sprite;
    public Sprite onSprite;
    Sprite offSprite;
    bool unlocked;
    
    void Start()
    {
        sprite = GetComponent<Image>();
        // The sprite assigned in the Inspector is kept as the locked appearance.
        offSprite = sprite.sprite;

        //Check achievement
        var achievementUI = GetComponentInParent<AchievementUI>();

        // The test is strictly greater: with earnScoreDataIndex 2, entries 0 and 1 light up and
        // entry 2 does not. The index fields are the ones AchievementManager fills in its own
        // Start.
        if (achievementUI.selectedAchievement == AchievementUI.Achievement.Score && AchievementManager.I.earnScoreDataIndex > achievementUI.achievementIndex)
        {
            unlocked = true;
            sprite.sprite = onSprite;
        }
        if (achievementUI.selectedAchievement == AchievementUI.Achievement.Coins && AchievementManager.I.collectCoinsDataIndex > achievementUI.achievementIndex)
        {
            unlocked = true;
            sprite.sprite = onSprite;
        }
        if (achievementUI.selectedAchievement == AchievementUI.Achievement.Rings && AchievementManager.I.passRingsDataIndex > achievementUI.achievementIndex)
        {
            unlocked = true;
            sprite.sprite = onSprite;
        }
        if (achievementUI.selectedAchievement == AchievementUI.Achievement.Crashes && AchievementManager.I.crashesDataIndex > achievementUI.achievementIndex)
        {
            unlocked = true;
            sprite.sprite = onSprite;
        }

    }
}
