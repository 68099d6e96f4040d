/*
 * Shows the level name, the coins collected and the remaining bumps out of 3 on three Text fields,
 * every frame while a game is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour
{
    public Text levelInfo;
    public Text coinsInfo;
    public Text bumpsInfo;

    PlayerHealth ph;
    SpeedParkingManager spm;

	void Start()
    {
        // Both components are looked up once in Start and reused on every frame.
        ph = GameManager.I.playerObject.GetComponent<PlayerHealth>();
        spm = SimulatorManager.I.GetComponent<SpeedParkingManager>();
	}

	void Update()
    {
        if (GameManager.I.inGame)
        {
    		var health = ph.currentHealth + " / 3";
            var coins = spm.collectedCoins;
            var levelName = SimulatorManager.I.currentLevelName;
            
            levelInfo.text = levelName;
            coinsInfo.text = "Coins: " + coins;
            bumpsInfo.text = "Bumps: " + health;
        }
	}
}
