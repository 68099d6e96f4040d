/*
 * Plays the driving scenes through the shared helpers and checks spawning, the start countdown,
 * timers, checkpoints, pickups, star and coin payouts, per-mode end screens, the pause menu and
 * respawning. Each test loads a level, usually calls Ready to start it, and then drives events
 * with Do: "send" calls a method on a named object, "trigger" and "hit" make a car part touch or
 * strike another object, and "key" presses a key. Results are read back from saved preferences, UI
 * labels, shown objects and the car. Keys such as "_level_1_timesLost" and "Level
 * 1_currentLevelStars" carry the level name or number, so they must match the level each test
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
	[Fact]
	public void B1_LevelStartSpawnsTheChosenCarInTheSavedLevel()
	{
		// Car 2 and a best combo of 77 are saved before loading, so the spawned Sports car and the
		// score panel's best score come from saved preferences rather than scene defaults.
		PlayerPrefs.SetInt("CarIndex", 2);
		PlayerPrefs.SetInt("_bestComboScore", 77);
		// Only the chosen level object stays active; the other level roots are checked as inactive
		// below.
		Level("Level 2");
		Assert.True(Shown("Level 2"));
		Assert.False(Obj("Level 1").activeSelf);
		Assert.False(Obj("Level 3").activeSelf);
		Assert.Equal("Sports(Clone)", Car.name);
		Assert.Equal(new Vector3(10, 0, 0), Car.transform.position);
		Assert.Same(Car, Game.playerObject);
		// The camera follows a child point of the spawned car, not the car root, so a respawned or
		// swapped car needs this child.
		Assert.Same(Car.transform.Find("CamTargetCOM"), Get<EVP.VehicleCameraController>("Main Camera").target);
		Assert.False(Shown("CoinsPanel"));
		Assert.Equal(40, TimeManager.I.timeToComplete);
		Assert.Equal(77, Get<LevelScore>("Level 2").bestScore);
		NoErrors();
	}

	[Fact]
	public void B1_CoinAndRingCountsAndTheMultiplayerOpponent()
	{
		// The override runs during loading; with it set, the GameScene level spawns an opponent
		// and offsets both cars into lanes at z = −2.5 and +2.5.
		Level("Level 1", "GameScene", () => Game.overrideMultiplayer = false);
		Assert.Equal("0 / 4", Label("CoinsNumber"));
		Assert.Equal("0 / 3", Label("RingsNumber"));
		Wait(0.1f);
		Assert.Equal(new Vector3(0, 0, -2.5f), Car.transform.position);
		Assert.Equal(new Vector3(0, 0, 2.5f), GameObject.Find("Opponent(Clone)").transform.position);
		Assert.Equal("Opponent(Clone)", Game.opponentObject.name);
		NoErrors();
	}

	[Fact]
	public void B2_ReadyCountsTheSemaphoreDownAndRunsTheLevel()
	{
		Level();
		// Even two seconds after loading the game has not started, because it waits for the
		// player-ready message.
		Wait(2);
		Assert.False(Game.inGame);
		Do("send GameManagers SetPlayerReady");
		Assert.Equal(1, Int("_level_1_timesPlayed"));
		// The semaphore then lights one, two and three lamps about a second apart; the timer stays
		// at 0 until it clears and the game starts.
		Wait(1.02f);
		Assert.Equal("OneLight", Get<Image>("Light").sprite.name);
		Assert.True(Get<AudioSource>("SemaphoreWarm").isPlaying);
		Wait(1);
		Assert.Equal("TwoLights", Get<Image>("Light").sprite.name);
		Wait(1);
		Assert.Equal("ThreeLights", Get<Image>("Light").sprite.name);
		Assert.True(Get<AudioSource>("SemaphoreGo").isPlaying);
		Assert.Equal(0, TimeManager.I.timer);
		Wait(1);
		Assert.False(Shown("Semaphore"));
		Assert.True(Game.inGame);
		Wait(1);
		// Once the game is running the timer advances with real time, so after one more second it
		// reads about 1.
		Assert.InRange(TimeManager.I.timer, 0.9f, 1.1f);
	}

	[Fact]
	public void B2_LevelWaitsForTheOpponent()
	{
		// With the override set in this scene the level waits for an opponent, so being ready
		// alone does not start the game or the timer.
		Level("Level 1", "GameSceneSP_Speed", () => Game.overrideMultiplayer = false);
		Ready();
		Wait(1);
		Assert.False(Game.inGame);
		Assert.Equal(0, TimeManager.I.timer);
	}

	[Fact]
	public void B3_TimeLimitCountsDownAndFailsAtZero()
	{
		Level("Level 3");
		Ready();
		Wait(2);
		// Level 3 has a time limit: about 19 seconds remain after 2, and the formatted strings are
		// built from the same remaining value.
		Assert.InRange(TimeManager.I.left, 18.5f, 19.5f);
		Assert.Equal("00:" + Mathf.FloorToInt(TimeManager.I.left), TimeManager.I.GetFormatedTime());
		Assert.Equal(TimeManager.I.left.ToString("F2"), TimeManager.I.GetFormatedTimeMS());
		Wait(17.5f);
		// The loss appears between 19.5 and 20.5 seconds of waiting, which brackets the point
		// where the countdown reaches zero.
		Assert.False(Shown("GameOverCanvas"));
		Wait(1);
		Assert.True(Shown("GameOverCanvas"));
		Assert.Equal(1, Int("_level_3_timesLost"));
		Assert.StartsWith("YOU LOST :/", Label("GameOverInfo"));
	}

	[Fact]
	public void B3_WithoutLimitTheTimerCountsUp()
	{
		// FreeDrive has no limit, so the timer counts up and 65 seconds format as "01:05" without
		// a game over.
		Level("FreeDrive", "FreeDrive");
		Ready();
		Wait(65);
		Assert.Equal("01:05", TimeManager.I.GetFormatedTime());
		Assert.False(Shown("GameOverCanvas"));
	}

	/// <summary>
	/// A checkpoint counts as shown when the first mesh renderer among its children is enabled.
	/// </summary>
	static bool Marker(string checkpoint) { return Obj(checkpoint).GetComponentInChildren<MeshRenderer>().enabled; }

	[Fact]
	public void B4_CheckpointsInOrderThenTheParkingSpotWins()
	{
		Level();
		Ready();
		Assert.True(Marker("Checkpoint1"));
		Assert.Equal("CheckpointNext", Obj("Checkpoint1").GetComponentInChildren<MeshRenderer>().material.name);
		// Out-of-order checkpoints are ignored: touching 2 before 1 does not hide it, and the
		// parking spot does nothing until all three are passed and its particles turn green.
		Do("trigger Chasis Checkpoint2");
		Assert.False(Marker("Checkpoint2"));
		Do("trigger Chasis Checkpoint1");
		Assert.False(Marker("Checkpoint1"));
		Assert.True(Marker("Checkpoint2"));
		Do("trigger Chasis Checkpoint2");
		Do("trigger Chasis ParkingSpot");
		Assert.False(Shown("GameWinCanvas"));
		Assert.NotEqual(Color.green, Game.parkingSportParticleMat.color);
		Do("trigger Chasis Checkpoint3");
		Assert.False(Marker("Checkpoint3"));
		Assert.Equal(Color.green, Game.parkingSportParticleMat.color);
		Do("trigger Chasis ParkingSpot");
		Assert.True(Shown("GameWinCanvas"));
		// A win through all checkpoints on Level 1 saves 3 stars.
		Assert.Equal(3, Int("Level 1_currentLevelStars"));
		NoErrors();
	}

	[Fact]
	public void B5_CoinsAndRingsCountDownAndTheLastOneWins()
	{
		Level("Level 1", "GameScene");
		Ready();
		// Rings and coins count up against the totals 3 and 4; the fourth coin ends the level,
		// freezes the car body, mutes its engine and leaves the soundtrack playing.
		Do("trigger Chasis Ring1");
		Assert.Equal("1 / 3", Label("RingsNumber"));
		Do("trigger Chasis Coin1");
		Do("trigger Chasis Coin2");
		Do("trigger Chasis Coin3");
		Assert.Equal("3 / 4", Label("CoinsNumber"));
		Assert.False(Shown("GameWinCanvas"));
		Do("trigger Chasis Coin4");
		Assert.True(Shown("GameWinCanvas"));
		Assert.Equal("750", Label("Total"));
		Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
		Assert.False(Car.GetComponent<AudioSource>().enabled);
		Assert.True(Get<AudioSource>("Soundtrack").enabled);
		NoErrors();
	}

	[Theory]
	[InlineData(50, 0)]
	[InlineData(150, 1)]
	[InlineData(250, 2)]
	[InlineData(300, 3)]
	public void B6_StarsByScore(int score, int stars)
	{
		// The saved thresholds 100, 200 and 300 set the stars: 50 gives 0, 150 gives 1, 250 gives
		// 2 and 300 gives 3, and the same number is paid as coins.
		PlayerPrefs.SetString("starScoreData_Level 1", "100,200,300");
		Level("Level 1", "GameScene", () => Game.startingScore = score);
		Do("send GameManagers EndGame Win");
		Assert.Equal(stars, Int("Level 1_currentLevelStars"));
		Assert.Equal(stars, Int("PlayerCoins"));
	}

	[Theory]
	[InlineData(3, 3)]
	[InlineData(13, 2)]
	[InlineData(18, 1)]
	public void B6_StarsByTimeLeft(float played, int stars)
	{
		// On Level 3 the stars depend on time used: about 3 seconds gives 3 stars, 13 gives 2 and
		// 18 gives 1.
		Level("Level 3");
		Ready();
		Wait(played);
		Do("send GameManagers EndGame Win");
		Assert.Equal(stars, Int("Level 3_currentLevelStars"));
	}

	[Fact]
	public void B6_WinningAgainPaysOnlyForNewStarsAndUnlocksOnce()
	{
		// One star is already saved, so only stars above it are paid: the first win adds 2 coins,
		// the repeat adds none, and the unlocked level count stays 1 both times.
		PlayerPrefs.SetInt("Level 1_currentLevelStars", 1);
		Level();
		Ready();
		Do("send GameManagers EndGame Win");
		Assert.Equal(2, Int("PlayerCoins"));
		Assert.Equal(1, Int("unlockedLevelCount"));
		Level();
		Ready();
		Do("send GameManagers EndGame Win");
		Assert.Equal(2, Int("PlayerCoins"));
		Assert.Equal(1, Int("unlockedLevelCount"));
	}

	[Fact]
	public void B6_LeaderboardsAndCountsPerMode()
	{
		Level("Level 2", "GameScene");
		Ready();
		Wait(2);
		Do("send GameManagers EndGame Win");
		// The best time is saved in seconds (about 2.2 after a 2-second wait); the same run
		// appears on the leaderboard as a number in the 210 to 230 range.
		Assert.InRange(PlayerPrefs.GetFloat("_level_2_bestTime"), 2.1f, 2.3f);
		// The second load sets the override, and only one win is counted for this level, so the
		// counter is shown to depend on the mode.
		Level("Level 2", "GameScene", () => Game.overrideMultiplayer = false);
		Do("send GameManagers EndGame Win");
		Assert.Equal(1, Int("_level_2_timesWon"));
		Prime31.PlayGameServices.authenticate();
		Assert.InRange(Leaderboard("level_2"), 210, 230);
		NoErrors();
	}

	/// <summary>
	/// Requests today's scores for one board and reads the first entry's value. The handler is
	/// removed right after the request, so a value is read only if the success event fires before
	/// removal; otherwise, or when the list is empty, −1 is returned.
	/// </summary>
	static long Leaderboard(string id)
	{
		long best = -1;
		System.Action<System.Collections.Generic.List<Prime31.GPGScore>> read = s => best = s.Count > 0 ? s[0].value : -1;
		Prime31.GPGManager.loadScoresSucceededEvent += read;
		Prime31.PlayGameServices.loadScoresForLeaderboard(id, Prime31.GPGLeaderboardTimeScope.Today, false, false);
		Prime31.GPGManager.loadScoresSucceededEvent -= read;
		return best;
	}

	[Fact]
	public void B7_TimeTrialFailSavesTheBestTime()
	{
		Level("Level 1", "GameSceneTimeTrial");
		Ready();
		Wait(6.5f);
		Do("send GameManagers EndGame Fail");
		Assert.Equal(1, Int("_level_1_timesLost"));
		Assert.Equal(1, Int("_timesPlayedEndless"));
		// Time trial rounds 6.5 seconds of driving to 7; the saved best, the "00:07" text and the
		// leaderboard value of 7000 all come from that same run.
		Assert.Equal(7, Int("_currentBestTime"));
		Assert.Equal("GAME FINISHED\n\nTime played: 00:07\n\n*Submitted to leaderboards", Label("GameOverInfo"));
		Assert.Equal(7000, Leaderboard("level_1"));
	}

	[Fact]
	public void B7_CrashModeFailPaysTheBestCombo()
	{
		Level("Level 1", "GameSceneCrash");
		Ready();
		Wait(3);
		// Two impacts of 50.5 and 70 add to 120.5, which is saved as a best combo of 120 and paid
		// as 120 coins when the run fails.
		Do("hit Sedan(Clone)/Part1 Wall 50.5");
		Do("hit Sedan(Clone)/Part2 Wall 70");
		Wait(3);
		Do("send GameManagers EndGame Fail");
		Assert.Equal(120, Int("_bestComboScore"));
		Assert.Equal(120, Int("PlayerCoins"));
	}

	[Fact]
	public void B7_ArenaEndlessFailPaysTheRoundScore()
	{
		Level("Level 1", "GameSceneArena");
		Ready();
		// Every part of both AI cars is hit (2 cars × 8 parts), and the failed round then pays 2
		// coins.
		foreach (var ai in new[] { "AICar", "AICar2" })
			for (int i = 1; i <= 8; i++) Do("hit Chasis " + ai + "/Part" + i + " 30");
		Do("send GameManagers EndGame Fail");
		Assert.Equal(2, Int("PlayerCoins"));
		Assert.True(Shown("GameOverCanvas"));
	}

	[Fact]
	public void B7_FreeDriveEndsOnGameFinished()
	{
		Level("FreeDrive", "FreeDrive");
		Ready();
		Wait(61.5f);
		Do("send GameManagers EndGame Fail");
		// FreeDrive ends only on this message; 61.5 seconds of waiting show as "01:02" and count
		// as a loss.
		Assert.Equal("GAME FINISHED\n\nTime played: 01:02", Label("GameOverInfo"));
		Assert.Equal(1, Int("_level_FreeDrive_timesLost"));
		NoErrors();
	}

	[Fact]
	public void B8_InGameMenuPausesAndLeaves()
	{
		Level();
		Ready();
		var sound = Car.GetComponent<AudioSource>();
		// Sending OptionsMenu twice toggles it, hiding and then restoring the gameplay canvas and
		// the car's engine sound; the soundtrack stays enabled throughout.
		Do("send Canvas OptionsMenu");
		Assert.True(Shown("OptionsMenu"));
		Assert.False(sound.enabled);
		Assert.True(Get<AudioSource>("Soundtrack").enabled);
		Assert.False(Shown("GameplayCanvas"));
		Do("send Canvas OptionsMenu");
		Assert.False(Shown("OptionsMenu"));
		Assert.True(Shown("GameplayCanvas"));
		Assert.True(sound.enabled);
		Do("send Canvas FreezeGame");
		Assert.Equal(0, Time.timeScale);
		Do("send Canvas UnFreezeGame");
		Assert.Equal(1, Time.timeScale);
		Do("key Escape");
		// Escape brings up the game-over canvas after a delay between 0.9 and 1.1 seconds, and a
		// banner ad is shown with it.
		Wait(0.9f);
		Assert.False(Shown("GameOverCanvas"));
		Wait(0.2f);
		Assert.True(Shown("GameOverCanvas"));
		Assert.True(Get<AdManager>("AdManager").bannerShown);

		Do("send Canvas RestartScene");
		Wait(1.1f);
		Assert.False(Shown("GameOverCanvas"));
		// NextLevel moves the saved scene index from Level 2 on, so the following MainMenu step
		// runs from the new level.
		Do("send Canvas NextLevel");
		Wait(1.1f);
		Assert.Equal("Level 2", PlayerPrefs.GetString("SceneIndex"));
		Assert.True(Shown("Level 2"));
		Do("send Canvas MainMenu");
		Wait(1.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void B9_RespawnPutsTheCarBack()
	{
		Level("Level 2");
		Car.transform.position = new Vector3(50, 3, 50);
		Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
		// Respawning puts the car back at the Level 2 spawn and clears its velocity;
		// ResetCarAtPosition raises it by 1 and levels its roll while keeping the position, and
		// the canvas ResetCar moves it to (0, 0, −5).
		Do("send GameManagers ResetCarToLastCheckpoint");
		Assert.Equal(new Vector3(10, 0, 0), Car.transform.position);
		Assert.Equal(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
		Car.transform.rotation = Quaternion.Euler(0, 90, 40);
		Do("send GameManagers ResetCarAtPosition");
		Assert.Equal(new Vector3(10, 1, 0), Car.transform.position);
		Assert.InRange(Car.transform.eulerAngles.z, -0.01f, 0.01f);
		Do("send Canvas ResetCar");
		Assert.Equal(new Vector3(0, 0, -5), Car.transform.position);
	}

	[Fact]
	public void B9_MultiplayerRespawnKeepsTheLaneOffset()
	{
		Level("Level 1", "GameSceneSP_Speed", () => Game.overrideMultiplayer = false);
		// With the override set in this scene, respawning uses (0, 0, −5) instead of the lane
		// position the car spawned in.
		Do("send GameManagers ResetCarToLastCheckpoint");
		Assert.Equal(new Vector3(0, 0, -5), Car.transform.position);
	}

	[Fact]
	public void B10_ParkingHudCountsCoinsAndBumps()
	{
		Level();
		Ready();
		Assert.Equal("Level 1", Label("Level"));
		// The parking HUD starts with 3 of 3 bumps; each wall hit takes one away, and event texts
		// disappear within 0.7 seconds.
		Assert.Equal("Bumps: 3 / 3", Label("Bumps"));
		Do("trigger Chasis ParkingCoin");
		Assert.Equal("Coins: 1", Label("Coins"));
		Assert.True(Shown("EventLabel"));
		Assert.Equal("Coin collected.", Label("EventLabel"));
		Wait(0.7f);
		Assert.False(Shown("EventLabel"));
		Do("hit Chasis Wall 20");
		Assert.Equal("Bump!", Label("EventLabel"));
		Assert.Equal("Bumps: 2 / 3", Label("Bumps"));
		NoErrors();
	}
}
