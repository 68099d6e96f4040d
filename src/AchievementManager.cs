/*
 * Singleton that holds the achievement tier thresholds set in the Inspector. On Start it loads the
 * player's reached tier in each category from PlayerPrefs into the debug index fields. The static
 * ...PrefIndex methods supply the PlayerPrefs keys, and the get/set pairs read and write those
 * keys directly.
 */
using UnityEngine;

public class AchievementManager : ALRORIOSingleton<AchievementManager>
{
    [Header("Achievements Data")]

    public int[] earnScoreData;
    public int[] collectCoinsData;
    public int[] passRingsData;
    public int[] crashesData;

    [Header("Debug Data")]

    public int earnScoreDataIndex;
    public int collectCoinsDataIndex;
    public int passRingsDataIndex;
    public int crashesDataIndex;

    //PlayerPrefs setup and retrieving

    public static string earnScorePrefIndex()
    {
        return "_earnScore_";
    }

    public static string collectCoinsPrefIndex()
    {
        return "_collectCoins_";
    }

    public static string passRingsPrefIndex()
    {
        return "_passRings_";
    }

    public static string crashesPrefIndex()
    {
        return "_crashes_";
    }

    public int getEarnScorePrefDataIndex()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new player starts at tier 0 in
        // every category.
        return PlayerPrefs.GetInt(earnScorePrefIndex());
    }

    public void setEarnScorePrefDataIndex(int newIndex)
    {
        PlayerPrefs.SetInt(earnScorePrefIndex(), newIndex);
    }

    public int getCollectCoinsPrefDataIndex()
    {
        return PlayerPrefs.GetInt(collectCoinsPrefIndex());
    }

    public void setCollectCoinsPrefDataIndex(int newIndex)
    {
        PlayerPrefs.SetInt(collectCoinsPrefIndex(), newIndex);
    }

    public int getPassRingsPrefDataIndex()
    {
        return PlayerPrefs.GetInt(passRingsPrefIndex());
    }

    public void setPassRingsPrefDataIndex(int newIndex)
    {
        PlayerPrefs.SetInt(passRingsPrefIndex(), newIndex);
    }

    void Start()
    {
        earnScoreDataIndex = getEarnScorePrefDataIndex();
        collectCoinsDataIndex = getCollectCoinsPrefDataIndex();
        passRingsDataIndex = getPassRingsPrefDataIndex();
        // The crashes index has no get/set pair and is read straight from its key.
        crashesDataIndex = PlayerPrefs.GetInt(crashesPrefIndex());
    }

    void Update()
    {
    }
}
