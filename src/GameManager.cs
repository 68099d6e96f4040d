/*
 * Runs one level: Start resets inGame, loads star thresholds from PlayerPrefs and counts the coin,
 * energy and ring children, so that DeductCoins and DeductRings can show progress and call
 * EndGame("Win") on the last one. Update copies the timer into playerTime and holds the brake
 * until the countdown started by SetPlayerReady clears brakeOnStart. It sets inGame once both
 * playerReady and opponentReady are true. EndGame turns off the vehicle and starts EndGameDelayed,
 * which records per-mode counters, best times and leaderboard scores and freezes all rigidbodies;
 * a win also saves stars and the first-pass unlock. Most saved keys start with the vehicle list's
 * prefs prefix.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : ALRORIOSingleton<GameManager>
{
	[Header("Global Variables")]
	public float globalTimeScale;
	public int globalTargetFrameRate;
	public bool inGame;
	public bool overrideMultiplayer;
	public bool sendScoreAtFail;
	public bool isFreeDrive;
	public bool isRace;
	public bool isSpeedParking;
	public bool canFinishRace;
	public bool isCrashMode;
	public bool isArenaMode;
	public bool isArenaEndless;

	[Header("Reference Manager")]
	public GameObject playerObject;
	public GameObject opponentObject;
	public CollectableObjets collectableObjects;
	public PassableRings passableRings;
	/// <summary>
	/// Matched as a substring of each collectable child's name in Start; a name containing both
	/// this and energyObjectString is counted in both totals.
	/// </summary>
	public string coinObjectString;
	public string energyObjectString;
	public string ringObjectString;
	public GameObject fadePanel;
	public GameObject mpObject;
	public ParkingSpot parkingSpot;
	public GameObject raceInfoStaticLabel;
	public Material parkingSportParticleMat;

	[Header("Game Settings")]
	public bool collectCoinsForWin;
	public bool passRingsForWin;

	[Header("Cool Settings")]
	public bool useExplosions;
	public GameObject detonationPrefab;

	[Header("Player Settings")]
	public float totalEnergy;
	public float maxImpactSpeed;

	[Header("Score Settings")]
	public int startingScore;
	public int impactPenalty;
	public int minScoreToPass;

	/// <summary>
	/// Sets the particle material's colour back to green whenever this component is disabled.
	/// </summary>
	private void OnDisable()
	{
		parkingSportParticleMat.color = Color.green;
	}
	[Header("Sound Settings")]
	public AudioSource endOfLevelSound;

	[Header("Debug Checkpoint")]
	public Transform lastCheckpointSpawnPoint;

	public int lastOpponentCheckpointIndex;

	public bool playerFinished;
	public bool opponentFinished;
	/// <summary>
	/// Latch so that Update shows the opponent's end label and the parking timer text only on the
	/// first frame after opponentFinished.
	/// </summary>
	public bool fireEndOnce;
	public float playerTime;
	public float opponentTime;

	public bool playerReady;
	public bool opponentReady;
	public bool mpGameStart;
	/// <summary>
	/// Latch so that Update sets inGame only once; without it a later EndGame that clears inGame
	/// would be undone on the next frame.
	/// </summary>
	public bool firedStartOnce;

	public bool playerRespawning;
	public bool opponentRespawning;

	public SemaphoreBar semaphore;

	[Header("Debug MP Sync")]
	public bool syncStart;

	[Header("Debug Info Coins")]
	public int totalCoinObjectsInLevel;
	/// <summary>
	/// Counts down as coins are collected; zero ends the level as a win.
	/// </summary>
	public int totalCoinObjects;

	[Header("Debug Info Rings")]
	public int totalRingObjectsInLevel;
	public int totalRingObjects;

	[Header("Debug Info Stars")]
	public int oneStarTime;
	public int twoStarsTime;
	public int threeStarsTime;

	public int oneStarScore;
	public int twoStarsScore;
	public int threeStarsScore;

	/// <summary>
	/// Stars saved before this run; stars are only written, and PlayerCoins only grows, when
	/// newStarsForThisLevel beats it.
	/// </summary>
	public int currentStarsForThisLevel;
	public int newStarsForThisLevel;

	[Header("Debug Info Other")]
	public int totalEnergyObjects;
	public int currentScore;

	[Header("Debug Info Score")]
	public int currentLevelScore;

	public bool useGearbox = true;
	public bool disableMinimap = true;
	[Header("Arrow Off?")]
	public bool disableArrow = true;

	[Header("Debug MP")]
	public bool originalStart = true;
	/// <summary>
	/// While true, Update forces full brake input and TimeManager does not advance; SemaphoreGO
	/// clears it after the countdown.
	/// </summary>
	public bool brakeOnStart = true;


	private void Start()
	{
		inGame = false;

		if(isRace) {
			canFinishRace = false;
		}

		// Forwards true to GPGSActions.SendPositionUnreliable on the multiplayer object; this
		// needs mpObject to carry a GPGSActions component.
		mpObject.GetComponent<GPGSActions>().SendPositionUnreliable(true);

		Application.targetFrameRate = 60;

		currentLevelScore = startingScore;
		// GetInt returns 0 for a missing key, so a level never won starts at zero stars.
		currentStarsForThisLevel = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + SimulatorManager.I.currentLevelName + "_currentLevelStars");

		// Setup Parameters for Stars
		string starTimesData = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "starTimesData_" + SimulatorManager.I.currentLevelName);
		// The stored value is three comma-separated integers, for example "60,90,120" gives 60, 90
		// and 120; with no stored data the thresholds fall back to zero.
		if(starTimesData != string.Empty) {
			string[] starTimesArray = starTimesData.Split(',');
			oneStarTime = int.Parse(starTimesArray[0]);
			twoStarsTime = int.Parse(starTimesArray[1]);
			threeStarsTime = int.Parse(starTimesArray[2]);

		}
		else {
			oneStarTime = 0;
			twoStarsTime = 0;
			threeStarsTime = 0;
		}

		string starScoreData = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "starScoreData_" + SimulatorManager.I.currentLevelName);
		// If these score thresholds stay at zero, ProcessStarsScore awards three stars to any
		// score of zero or more.
		if(starScoreData != string.Empty) {
			string[] starScoreArray = starScoreData.Split(',');
			oneStarScore = int.Parse(starScoreArray[0]);
			twoStarsScore = int.Parse(starScoreArray[1]);
			threeStarsScore = int.Parse(starScoreArray[2]);

		}
		else {
			oneStarScore = 0;
			twoStarsScore = 0;
			threeStarsScore = 0;
		}


		// Count collectable objects
		foreach(Transform _childCO in collectableObjects.transform)
		{
			// The counters are incremented, not reset, so they must start at zero for the totals
			// to match the level.
			if(_childCO.gameObject.name.Contains(coinObjectString)) {
				totalCoinObjects++;
				totalCoinObjectsInLevel++;
			}

			if(_childCO.gameObject.name.Contains(energyObjectString))
				totalEnergyObjects++;
		}

		// Passable Rings
		foreach(Transform _childPR in passableRings.transform)
		{
			if(_childPR.gameObject.name.Contains(ringObjectString)) {
				totalRingObjects++;
				totalRingObjectsInLevel++;
			}
		}

		// Disable Coins UI
		if(collectCoinsForWin) {
			MenuHandlerGameplay.Instance.coinsNumberLabel.text = "0 / " + totalCoinObjectsInLevel.ToString();
		}
		else {
			// Hiding the label's parent hides the whole coin panel, not only the text.
			MenuHandlerGameplay.Instance.coinsNumberLabel.transform.parent.gameObject.SetActive(false);
		}

		// Disable Rings UI
		if(passRingsForWin) {
			MenuHandlerGameplay.Instance.ringsNumberLabel.text = "0 / " + totalRingObjectsInLevel.ToString();
		}
		else {
			MenuHandlerGameplay.Instance.ringsNumberLabel.transform.parent.gameObject.SetActive(false);
		}

		// A GameObject tagged ParkingSpot must exist; otherwise the lookup returns null and
		// GetComponent throws.
		parkingSpot = GameObject.FindGameObjectWithTag("ParkingSpot").GetComponent<ParkingSpot>();

		// Marking the opponent ready here makes the start condition in Update depend only on
		// playerReady.
		if(overrideMultiplayer) {
			opponentReady = true;
			raceInfoStaticLabel.SetActive(false);
		}
	}

	/// <summary>
	/// Re-fetches playerObject by the Player tag after a 0.1 s wait.
	/// </summary>
	private IEnumerator assignPlayerDelayed()
	{
		yield return new WaitForSeconds(0.1f);
		playerObject = GameObject.FindGameObjectWithTag("Player");
	}

	public void DeductCoins()
	{
		totalCoinObjects--;

		// Example: with 10 coins, after the third pickup the count is 7 and the label reads "3 /
		// 10".
		int _deductCoin = totalCoinObjectsInLevel - totalCoinObjects;

		MenuHandlerGameplay.Instance.coinsNumberLabel.text = _deductCoin + " / " + totalCoinObjectsInLevel.ToString();

		// The clamp keeps the counter at zero rather than negative.
		if(totalCoinObjects <= 0)
			totalCoinObjects = 0;

		if(totalCoinObjects == 0)
			EndGame("Win");
	}

	public void DeductRings()
	{
		totalRingObjects--;

		// Same arithmetic as DeductCoins, for example 4 of 6 rings gives "4 / 6".
		int _deductRing = totalRingObjectsInLevel - totalRingObjects;

		MenuHandlerGameplay.Instance.ringsNumberLabel.text = _deductRing + " / " + totalRingObjectsInLevel.ToString();

		if(totalRingObjects <= 0)
			totalRingObjects = 0;

		if(totalRingObjects == 0)
			EndGame("Win");
	}

	/// <summary>
	/// currentScore is the total shown on the win screen; star thresholds are checked against
	/// currentLevelScore instead.
	/// </summary>
	public void AddScore(int amount)
	{
		currentScore += amount;
	}

	public Vector3 getCurrentPlayerTransformPosition(GameObject player)
	{
		return player.transform.position;
	}

	public Quaternion getCurrentPlayerTransformRotation(GameObject player)
	{
		return player.transform.rotation;
	}

	/// <summary>
	/// Needs an EVP.VehicleController on playerObject. StartCoroutine runs EndGameDelayed right
	/// away up to its first yield, so its saving and menu work happen before inGame is cleared and
	/// before the stars below are processed.
	/// </summary>
	public void EndGame(string status)
	{
		playerObject.GetComponent<EVP.VehicleController>().enabled = false;

		StartCoroutine(EndGameDelayed(status));
		inGame = false;

		MenuHandlerGameplay.Instance.DisableMenu(MenuHandlerGameplay.Instance.gameplayCanvas);

		// ProcessStarsData must run before SetGameScore, because SetGameScore reads the
		// newStarsForThisLevel value it sets.
		if(status == "Win") {
			ProcessStarsData();
			SetGameScore(currentScore);
			SetUnlockedLevelCount();
		}
		else if(status == "Fail") { }

	}

	private void SetUnlockedLevelCount()
	{
		int _passOnce = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "passOnce_" + SimulatorManager.I.currentLevelName);

		// The passOnce flag makes unlockedLevelCount grow only on the first win of a level; for
		// example a count of 4 becomes 5 once, and later wins leave it.
		if(_passOnce == 0) {
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "passOnce_" + SimulatorManager.I.currentLevelName, 1);

			int _unlockCount = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "unlockedLevelCount");
			int newUnlockedLevelCount = _unlockCount + 1;

			Debug.Log("Unlock count: " + newUnlockedLevelCount);

			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "unlockedLevelCount", newUnlockedLevelCount);
		}

	}

	/// <summary>
	/// Adds only the star improvement to PlayerCoins: going from 1 to 3 stars adds 2, and repeating
	/// 3 stars adds nothing.
	/// </summary>
	public void SetGameScore(int currentScore)
	{
		int _playerTotalScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");

		if(newStarsForThisLevel > currentStarsForThisLevel) {
			int scoreDelta = newStarsForThisLevel - currentStarsForThisLevel;
			_playerTotalScore = _playerTotalScore + (scoreDelta);

			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", _playerTotalScore);
		}
	}

	private IEnumerator EndGameDelayed(string status)
	{

		AdManager.I.DisplayBanner();

		// Win
		if(status == "Win") {

			// Timed single-player levels submit the time in hundredths, so 42.37 s becomes 4237
			// after the int cast drops the fraction.
			if(overrideMultiplayer && !isRace && !isSpeedParking && !isArenaMode) {
				GPGSActions.I.SubmitScoreForLeaderboard(SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager>().leaderboardID, (int)(playerTime * 100));

				string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");
				// The level object's name is split on spaces and its second word is the level
				// number, for example "Level 7" gives "7"; a name without a space throws here.
				string[] split = currentLevel.Split(' ');

				string levelNum = split[1];

				string keyBestTime = VehicleList.Instance.getPrefsPrefix() + "_level_" + levelNum + "_bestTime";
				float bestTime = PlayerPrefs.GetFloat(keyBestTime);

				// GetFloat returns 0 for a missing key, so 0 means no record yet; after that only
				// a lower time replaces it.
				if(bestTime == 0){
					PlayerPrefs.SetFloat(keyBestTime, playerTime);
				}
				else {
					if(playerTime < bestTime) {
						PlayerPrefs.SetFloat(keyBestTime, playerTime);
					}
				}

			}
			else if(!isRace && !isSpeedParking && !isArenaMode) {

				string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");
				string[] split = currentLevel.Split(' ');

				string levelNum = split[1];

				string keyTimesWon = VehicleList.Instance.getPrefsPrefix() + "_level_" + levelNum + "_timesWon";
				int timesWon = PlayerPrefs.GetInt(keyTimesWon);

				timesWon++;
				PlayerPrefs.SetInt(keyTimesWon, timesWon);

				GPGSActions.I.SubmitScoreForLeaderboard(SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager>().leaderboardID, timesWon);
			}

			if(isArenaMode && !isArenaEndless) {
				
				// This arena win counter is one key for all arenas, not per level.
				int timesWonArena = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_timesWonArena");
				int newTimesWonArena = timesWonArena + 1;
				PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_timesWonArena", newTimesWonArena);

				GPGSActions.I.SubmitScoreForLeaderboard(SimulatorManager.I.currentActiveLevel.GetComponent<LevelScore>().leaderboardID, newTimesWonArena);
			}

			// Every active AudioSource without a Soundtracks component is switched off, so music
			// keeps playing while effects stop.
			AudioSource[] allSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach(AudioSource aS in allSources)
			{
				if(aS.GetComponent<Soundtracks>() == null) {
					aS.enabled = false;
				}
			}

			// Making every body kinematic freezes the whole scene's physics behind the result
			// screen.
			Rigidbody[] allbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			foreach(Rigidbody aR in allbodies)
			{
				aR.isKinematic = true;
			}

			MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gamewinCanvas);

			if(MenuHandlerGameplay.Instance.gamewinCanvas.GetComponentInChildren<DisplayTotal>()) {
				MenuHandlerGameplay.Instance.gamewinCanvas.GetComponentInChildren<DisplayTotal>().Display(currentScore);
			}


			// Re-enabled because the loop above has just disabled this source, unless it carries
			// Soundtracks.
			endOfLevelSound.GetComponent<AudioSource>().enabled = true;
			endOfLevelSound.Play();

			yield return new WaitForSeconds(1f);

			Debug.Log("Delayed WIN");

		}

		// Fail
		else if(status == "Fail") {
			string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");
			string[] split = currentLevel.Split(' ');

			// Unlike the win path, this takes the last word of the level name, so "Level 7" and
			// "Free Level 7" both give "7".
			string levelNum = split[split.Length - 1];

			string keyTimesLost = VehicleList.Instance.getPrefsPrefix() + "_level_" + levelNum + "_timesLost";
			int timesLost = PlayerPrefs.GetInt(keyTimesLost);

			timesLost++;
			PlayerPrefs.SetInt(keyTimesLost, timesLost);

			if(sendScoreAtFail) {
				endOfLevelSound.GetComponent<AudioSource>().enabled = true;
				endOfLevelSound.Play();

				string keyTimesPlayed = VehicleList.Instance.getPrefsPrefix() + "_timesPlayedEndless";
				int timesPlayed = PlayerPrefs.GetInt(keyTimesPlayed);

				timesPlayed++;
				PlayerPrefs.SetInt(keyTimesPlayed, timesPlayed);

				// The leaderboard gets whole seconds rounded up times 1000, for example 12.3 s
				// gives 13000. The saved best keeps the larger value, so a longer run counts as
				// better.
				GPGSActions.I.SubmitScoreForLeaderboard(SimulatorManager.I.currentActiveLevel.GetComponent<CheckpointManager>().leaderboardID, (Mathf.CeilToInt(playerTime)) * 1000);

				string bestTimeKey = VehicleList.Instance.getPrefsPrefix() + "_currentBestTime";
				int bestTimeCurrent = PlayerPrefs.GetInt(bestTimeKey);

				if(Mathf.CeilToInt(playerTime) > bestTimeCurrent) {
					PlayerPrefs.SetInt(bestTimeKey, Mathf.CeilToInt(playerTime));
				}

			}

			if(isCrashMode) {
				endOfLevelSound.GetComponent<AudioSource>().enabled = true;
				endOfLevelSound.Play();

				int bestCurrentScore = 0;
				// Max throws on an empty sequence, so an empty array leaves the combo score at 0.
				if(SimulatorManager.I.GetComponent<ComboManager>().comboDamages.Length > 0) {
					bestCurrentScore = Mathf.FloorToInt(SimulatorManager.I.GetComponent<ComboManager>().comboDamages.Max());
				}

				int bestPrevScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "_bestComboScore");

				if(bestCurrentScore > bestPrevScore) {
					PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "_bestComboScore", bestCurrentScore);
				}

				int totalGameScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");
				// Each crash-mode fail adds this run's best combo to PlayerCoins, whether or not
				// it beats the saved best.
				int newTotalGameScore = totalGameScore + bestCurrentScore;

				Debug.Log("Old score: " + totalGameScore + ", new score: " + bestCurrentScore + ", total new: " + newTotalGameScore);

				PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", newTotalGameScore);

				GPGSActions.I.SubmitScoreForLeaderboard(SimulatorManager.I.currentActiveLevel.GetComponent<LevelScore>().leaderboardID, bestCurrentScore);
			}

			if(isArenaMode && isArenaEndless) {

				int totalGameScore = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");

				// The endless arena's round score is added to PlayerCoins and also submitted as
				// the leaderboard score.
				int newTotalGameScore = totalGameScore + SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().roundScore;

				PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", newTotalGameScore);

				GPGSActions.I.SubmitScoreForLeaderboard(SimulatorManager.I.currentActiveLevel.GetComponent<LevelScore>().leaderboardID, SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().roundScore);
			}

			MenuHandlerGameplay.Instance.EnableMenu(MenuHandlerGameplay.Instance.gameoverCanvas);

			AudioSource[] allSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach(AudioSource aS in allSources)
			{
				// Besides Soundtracks sources, an object named "SoundWin" is also left playing.
				if(aS.GetComponent<Soundtracks>() == null && aS.gameObject.name != "SoundWin") {
					aS.enabled = false;
				}
			}

			Rigidbody[] allbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			foreach(Rigidbody aR in allbodies)
			{
				aR.isKinematic = true;
			}

			yield return new WaitForSeconds(1f);

			Debug.Log("Delayed FAIL");
		}
	}

	/// <summary>
	/// Shows an interstitial ad after a one-second wait.
	/// </summary>
	private IEnumerator showInterstitialDelayed()
	{
		yield return new WaitForSeconds(1f);

		AdManager.I.DisplayInterstitial();
	}

	public void ProcessStarsData()
	{
		// For speed parking is reverse comparison
		if(isSpeedParking) {
			ProcessStarsSpeed();
		}
		else {
			// Crash mode skips star processing, so newStarsForThisLevel keeps whatever value it
			// already had.
			if(!isCrashMode) {
				ProcessStarsScore();
			}

		}
	}

	private void ProcessStarsSpeed()
	{
		// Stars depend on the countdown's time left. For example, 7.4 s left gives 2 stars; 0.1 s
		// or less matches no branch and leaves the previous value.
		float currentTime = TimeManager.I.left;
		if(currentTime > 10) {
			newStarsForThisLevel = 3;
		}
		else if(currentTime > 5 && currentTime <= 10) {
			newStarsForThisLevel = 2;
		}
		else if(currentTime > 0.1f && currentTime <= 5) {
			newStarsForThisLevel = 1;
		}

		if(newStarsForThisLevel > currentStarsForThisLevel) {
			setNewStarsTime(newStarsForThisLevel);
		}
	}

	private void ProcessStarsScore()
	{
		// Example: with thresholds 100, 200 and 300, a level score of 250 gives 2 stars, and 99
		// gives 0.
		if(GameManager.I.currentLevelScore < oneStarScore) {
			newStarsForThisLevel = 0;
		}
		else if(GameManager.I.currentLevelScore >= oneStarScore && GameManager.I.currentLevelScore < twoStarsScore) {
			newStarsForThisLevel = 1;
		}
		else if(GameManager.I.currentLevelScore >= twoStarsScore && GameManager.I.currentLevelScore < threeStarsScore) {
			newStarsForThisLevel = 2;
		}
		else if(GameManager.I.currentLevelScore >= threeStarsScore) {
			newStarsForThisLevel = 3;
		}

		Debug.Log(newStarsForThisLevel);

		if(newStarsForThisLevel > currentStarsForThisLevel) {
			setNewStarsTime(newStarsForThisLevel);
		}
	}

	public void setNewCoins(int coinsForThisSession)
	{
		// The per-level key uses the saved "SceneIndex" string, not the level name used in Start.
		string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex");

		int coinsCurrentLevel = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + currentLevel + "_CollectedCoins");

		// Check if current value is lower than the coins collected this session
		if(coinsForThisSession > coinsCurrentLevel) {

			// If so get the sum of the current score and the new amount
			int currentCoinsForGame = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");
			int deltaCoins = coinsForThisSession - coinsCurrentLevel;
			int newCoinsForGame = deltaCoins + currentCoinsForGame;

			// Set the new game coins
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", newCoinsForGame);

			// Set the local level coins
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + currentLevel + "_CollectedCoins", coinsForThisSession);
		}
	}

	/// <summary>
	/// Writes the same key as setNewStarsTime; the two bodies are identical.
	/// </summary>
	public void setNewStarsScore(int newStarsForThisLevel)
	{
		string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex");

		// Set the new game stars for this level
		PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + currentLevel + "_currentLevelStars", newStarsForThisLevel);
	}

	/// <summary>
	/// The key is built from the "SceneIndex" string, while Start reads stars with the current
	/// level name.
	/// </summary>
	public void setNewStarsTime(int newStarsForThisLevel)
	{
		string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex");

		// Set the new game stars for this level
		PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + currentLevel + "_currentLevelStars", newStarsForThisLevel);
	}

	public void ResetCarToLastCheckpoint()
	{
		// playerRespawning stays true for 0.25 s, until EndRespawnProcedure clears it.
		GameManager.I.playerRespawning = true;
		if(!GameManager.I.overrideMultiplayer) {

			// In single player the car is shifted 2.5 units along world z, forward or back
			// depending on spawnAtOffset; in multiplayer it goes exactly to the checkpoint.
			if(SceneVehicleSpawner.Instance.spawnAtOffset) {
				playerObject.transform.position = new Vector3(lastCheckpointSpawnPoint.transform.position.x, lastCheckpointSpawnPoint.transform.position.y, lastCheckpointSpawnPoint.transform.position.z + 2.5f); // +2.5f, offset for right side spawned cars
				playerObject.transform.rotation = lastCheckpointSpawnPoint.transform.rotation;
			}
			else {
				playerObject.transform.position = new Vector3(lastCheckpointSpawnPoint.transform.position.x, lastCheckpointSpawnPoint.transform.position.y, lastCheckpointSpawnPoint.transform.position.z - 2.5f);
				playerObject.transform.rotation = lastCheckpointSpawnPoint.transform.rotation;
			}

		}
		else {
			playerObject.transform.position = lastCheckpointSpawnPoint.transform.position;
			playerObject.transform.rotation = lastCheckpointSpawnPoint.transform.rotation;
		}
		// Clearing both velocities stops the car from carrying its old momentum into the new
		// position.
		playerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		playerObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

		StartCoroutine(EndRespawnProcedure());
	}

	private IEnumerator EndRespawnProcedure()
	{
		yield return new WaitForSeconds(0.25f);
		playerRespawning = false;
	}
	
	private void Update()
	{
		// Copied every frame, so playerTime lags TimeManager by at most one frame.
		playerTime = TimeManager.I.getTimePassed();


		// No more brake on start (one way)
		if(brakeOnStart) {
			// Full brake is applied again every frame until SemaphoreGO clears brakeOnStart.
			playerObject.GetComponent<EVP.VehicleController>().brakeInput = 1;
		}

		// The level runs once both sides are ready
		if(playerReady && opponentReady && !firedStartOnce) {
			firedStartOnce = true;
			inGame = true;
		}

		// Override MP: opponent end game
		if(opponentFinished && !fireEndOnce) {
			// Needs an MP_GameManager on mpObject and a timerText on the parking spot.
			mpObject.GetComponent<MP_GameManager>().opponentEndLabel.SetActive(true);
			parkingSpot.timerText.gameObject.SetActive(true);
			fireEndOnce = true;
		}
	}

	public void SetPlayerReady()
	{
		playerReady = true;

		string currentLevel = PlayerPrefs.GetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName");
		string[] split = currentLevel.Split(' ');

		// Uses the last word of the level name, as the fail path does, to count plays per level.
		string levelNum = split[split.Length - 1];

		string keyTimesPlayed = VehicleList.Instance.getPrefsPrefix() + "_level_" + levelNum + "_timesPlayed";

		int timesPlayed = PlayerPrefs.GetInt(keyTimesPlayed);

		timesPlayed++;
		PlayerPrefs.SetInt(keyTimesPlayed, timesPlayed);

		// The countdown takes four seconds in all: three lights at one-second steps, then one more
		// second before the brake is released.
		StartCoroutine(SemaphoreGO());
	}

	private IEnumerator SemaphoreGO()
	{
		yield return new WaitForSeconds(1f);

		semaphore.currentlight.sprite = semaphore.onelight;
		semaphore.semaphoreWarm.GetComponent<AudioSource>().enabled = true;
		semaphore.semaphoreWarm.Play();

		yield return new WaitForSeconds(1f);

		semaphore.currentlight.sprite = semaphore.twolights;
		semaphore.semaphoreWarm.GetComponent<AudioSource>().enabled = true;
		semaphore.semaphoreWarm.Play();

		yield return new WaitForSeconds(1f);

		semaphore.currentlight.sprite = semaphore.threelights;
		semaphore.semaphoreGo.GetComponent<AudioSource>().enabled = true;
		semaphore.semaphoreGo.Play();

		yield return new WaitForSeconds(1f);
		semaphore.gameObject.SetActive(false);


		// Clearing this releases the brake in Update and lets TimeManager start counting.
		brakeOnStart = false;
	}

	public void ResetCarAtPosition()
	{
		playerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		playerObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		// Lifts the car one unit in place and zeroes its roll while keeping pitch and heading,
		// which rights a car lying on its side.
		playerObject.transform.position = new Vector3(playerObject.transform.position.x, playerObject.transform.position.y + 1f, playerObject.transform.position.z);
		playerObject.transform.localEulerAngles = new Vector3(playerObject.transform.eulerAngles.x, playerObject.transform.eulerAngles.y, 0f);
	}
}
