/*
 * Drives the main menu and checks saved defaults, sound and menu toggles, quality buttons, the
 * showroom's car cycling and unlock rules, level selection, upgrades, reward screens,
 * achievements, top scores, analytics, music and ads. Most tests load the menu, send messages to
 * named objects with Do and read the results from preferences, labels and shown objects.
 * Scenes.Register is called between the phases of multi-step tests before preferences are set and
 * the scene is loaded again. Car indices run 0 Sedan, 1 Pickup and 2 Sports, and most unlock and
 * upgrade keys end in the car index.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play
{
	/// <summary>
	/// Opens the showroom 0.6 seconds after loading the menu, the same wait the tests use before
	/// car-switch presses.
	/// </summary>
	static void Showroom() { Load("MainMenu"); Wait(0.6f); Do("send MenuHandler ShowroomMenu"); }

	[Fact]
	public void A1_StartSavesDefaultsAndShowsSavedCoins()
	{
		// The first load with no saved data writes defaults: 0 coins shown, volume 1, and a stored
		// coin key.
		Load("MainMenu");
		Assert.Equal("0", Label("CoinsLabel"));
		Assert.Equal(1, Int("PlayerVolume"));
		Assert.True(PlayerPrefs.HasKey("PlayerCoins"));

		Scenes.Register();
		PlayerPrefs.SetInt("PlayerCoins", 250);
		PlayerPrefs.SetInt("PlayerVolume", 0);
		// On reload, the saved 250 coins and volume 0 are applied, and the mute state also sets
		// the sound button sprite.
		Load("MainMenu");
		Assert.Equal("250", Label("CoinsLabel"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
		NoErrors();
	}

	[Theory]
	[InlineData("MainMenu", "MenuHandler")]
	[InlineData("GameSceneSP_Speed", "Canvas")]
	public void A2_EnableSoundFlipsVolumeAndSprite(string scene, string menu)
	{
		PlayerPrefs.SetInt("PlayerVolume", 1);
		Level("Level 1", scene);
		// Each EnableSound call flips volume between 1 and 0 and updates the saved value, the
		// listener and the sprite together; the menu and the in-game canvas behave the same.
		Do("send " + menu + " EnableSound");
		Assert.Equal(0, Int("PlayerVolume"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
		Do("send " + menu + " EnableSound");
		Assert.Equal(1, Int("PlayerVolume"));
		Assert.Equal("SoundOn", Get<Image>("SoundButton").sprite.name);
	}

	[Fact]
	public void A3_MenusShowOneAtATimeAndToggle()
	{
		Load("MainMenu");
		// Opening a menu hides the entrance; GraphicsMenu and ExitMenu toggle when sent twice, and
		// the logo returns when graphics closes.
		Do("send MenuHandler EnableMenu Achievements");
		Assert.True(Shown("Achievements"));
		Assert.False(Shown("Entrance"));
		Do("send MenuHandler OptionsMenu");
		Assert.True(Shown("Options"));
		Do("send MenuHandler GraphicsMenu");
		Assert.True(Shown("Graphics"));
		Assert.False(Shown("Options"));
		Assert.False(Shown("Logo"));
		Do("send MenuHandler GraphicsMenu");
		Assert.True(Shown("Logo"));
		Do("send MenuHandler ExitMenu");
		Assert.True(Shown("Exit"));
		Do("send MenuHandler ExitMenu");
		Assert.False(Shown("Exit"));
		Do("send MenuHandler DisableBackground");
		Assert.False(Shown("Background"));
		Do("send MenuHandler EnableBackground");
		Assert.True(Shown("Background"));
		// In the menu, Escape opens the exit prompt, while in the showroom below it is ignored.
		Do("key Escape");
		Wait(0.1f);
		Assert.True(Shown("Exit"));
	}

	[Fact]
	public void A3_EscapeIsIgnoredInTheShowroom()
	{
		Showroom();
		Do("key Escape");
		Wait(0.1f);
		Assert.False(Shown("Exit"));
	}

	[Fact]
	public void A4_GraphicsButtonsSetQuality()
	{
		Load("MainMenu");
		// The three buttons select quality levels 1, 2 and 3.
		Do("send MenuHandler LowGraphics");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Do("send MenuHandler MedGraphics");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Do("send MenuHandler HighGraphics");
		Assert.Equal(3, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void A5_ShowroomShowsAndCyclesTheCars()
	{
		Showroom();
		var car = GameObject.FindGameObjectWithTag("DummyCar");
		Assert.Equal("Sedan(Clone)", car.name);
		Wait(1);
		// The showroom car turns on its own, so after one second its yaw lies between 20 and 40
		// degrees.
		Assert.InRange(car.transform.eulerAngles.y, 20, 40);

		Obj("NotEnough").SetActive(true);
		// Switching cars hides the not-enough notice and keeps the upgrade room's selected index
		// in step.
		Do("send ShowroomStage positiveCarIndex");
		Assert.Equal("Pickup(Clone)", GameObject.FindGameObjectWithTag("DummyCar").name);
		Assert.False(Shown("NotEnough"));
		Assert.Equal(1, Get<UpgradeHandler>("Upgraderoom").selectedCarIndex);
		// This second press comes without the 0.6-second wait and leaves Pickup shown; the
		// backward presses below each wait first.
		Do("send ShowroomStage positiveCarIndex");
		Assert.Equal("Pickup(Clone)", GameObject.FindGameObjectWithTag("DummyCar").name);

		Wait(0.6f);
		Do("send ShowroomStage negativeCarIndex");
		Wait(0.6f);
		// Going back twice from Pickup (1) gives Sedan (0) and then wraps to Sports (2), and only
		// one showroom car exists afterwards.
		Do("send ShowroomStage negativeCarIndex");
		Assert.Equal("Sports(Clone)", GameObject.FindGameObjectWithTag("DummyCar").name);
		Assert.Single(GameObject.FindGameObjectsWithTag("DummyCar"));
		NoErrors();
	}

	[Fact]
	public void A6_UnlockByCoins()
	{
		Showroom();
		// Car 0 is owned from the start, so it shows Select instead of Buy.
		Assert.Equal(1, Int("OwnedCarIndex0"));
		Assert.True(Shown("SelectButton"));
		Assert.False(Shown("BuyButton"));
		Wait(0.6f);
		Do("send ShowroomStage positiveCarIndex");
		Assert.Equal("Collect 500 coins to unlock this vehicle.", Label("PriceLabel"));
		Assert.Equal("BuyOff", Get<Image>("Icon").sprite.name);
		Assert.Equal("Current coins earned: 0", Label("InfoLabel"));
		// With 0 coins the purchase of Pickup is refused and nothing is saved as owned.
		Do("send Showroom BuyVehicle");
		Assert.Equal("Needs 500 coins \nto unlock.", Label("NotEnough"));
		Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));

		Scenes.Register();
		PlayerPrefs.SetInt("PlayerCoins", 600);
		Showroom();
		Wait(0.6f);
		Do("send ShowroomStage positiveCarIndex");
		Assert.Equal("BuyOn", Get<Image>("Icon").sprite.name);
		// In coin mode 500 is a threshold rather than a price: with 600 coins the car is unlocked
		// and the balance stays 600.
		Do("send Showroom BuyVehicle");
		Assert.Equal(1, Int("OwnedCarIndex1"));
		Assert.True(Shown("SelectButton"));
		Assert.Equal(600, Int("PlayerCoins"));

		Scenes.Register();
		PlayerPrefs.SetInt("PlayerCoins", 600);
		Showroom();
		Do("send MenuHandler UpgradeMenu");
		Do("send Upgraderoom PullData");
		// The drive-force upgrade spends coins and drops the balance below 500, so the same
		// purchase is refused afterwards.
		Do("send Upgraderoom UpgradeDriveForce");
		Do("send MenuHandler UpgradeMenu");
		Wait(0.6f);
		Do("send ShowroomStage positiveCarIndex");
		Assert.Equal("BuyOff", Get<Image>("Icon").sprite.name);
		Do("send Showroom BuyVehicle");
		Assert.Equal("Needs 500 coins \nto unlock.", Label("NotEnough"));
		Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));
	}

	[Theory]
	[InlineData("unlockByCash", "Earn $500 cash in crash modes to unlock.", "Needs $500 cash to unlock.", "Current cash earned: $0")]
	[InlineData("unlockByTime", "Beat 08:20 in Time Trial mode to unlock this car.", "Reach 08:20 in Time Trial to unlock.", "Current best Time Trial time: 00:00")]
	[InlineData("unlockByLevel", "Finish level 500 in Career mode to unlock this car.", "Finish level 500 to unlock.", "Current unlocked level: 1 / 3")]
	[InlineData("unlockByStars", "Collect 500 coins to unlock this vehicle.", "Needs 500 coins \nto unlock.", "Current stars earned: 0 / 9")]
	public void A6_EachUnlockModeSaysWhatIsMissing(string mode, string price, string missing, string info)
	{
		Player.LoadScene("MainMenu");
		var handler = Obj("Showroom").GetComponent<ShowroomHandler>();
		handler.unlockByCoins = false;
		// The unlock mode is chosen by setting the public field named in the data row, and the
		// flags are changed before a frame runs and before the showroom opens. Each mode has its
		// own price, missing and progress texts, all using 500 as the target.
		typeof(ShowroomHandler).GetField(mode).SetValue(handler, true);
		Player.Frame();
		Wait(0.6f);
		Do("send MenuHandler ShowroomMenu");
		Do("send ShowroomStage positiveCarIndex");
		Assert.Equal(price, Label("PriceLabel"));
		Assert.Equal(info, Label("InfoLabel"));
		Do("send Showroom BuyVehicle");
		Assert.Equal(missing, Label("NotEnough"));
	}

	[Fact]
	public void A6_BuyingWithCashPays()
	{
		PlayerPrefs.SetInt("PlayerCoins", 700);
		Player.LoadScene("MainMenu");
		var handler = Obj("Showroom").GetComponent<ShowroomHandler>();
		handler.unlockByCoins = false;
		handler.unlockByCash = true;
		Player.Frame();
		Wait(0.6f);
		Do("send MenuHandler ShowroomMenu");
		Do("send ShowroomStage positiveCarIndex");
		Do("send Showroom BuyVehicle");
		// In cash mode the price is paid: 700 − 500 leaves 200, and the coin label shows it after
		// a short wait.
		Assert.Equal(200, Int("PlayerCoins"));
		Wait(0.1f);
		Assert.Equal("200", Label("CoinsLabel"));
		Assert.Equal(1, Int("OwnedCarIndex1"));
	}

	[Fact]
	public void A6_NewUnlockIsOwnedAndShown()
	{
		// A saved new unlock for car 2 makes the showroom open on Sports, marks it owned and
		// deletes the key so it is handled once.
		PlayerPrefs.SetInt("_newUnlock", 2);
		Showroom();
		Assert.Equal("Sports(Clone)", GameObject.FindGameObjectWithTag("DummyCar").name);
		Assert.Equal(1, Int("OwnedCarIndex2"));
		Assert.False(PlayerPrefs.HasKey("_newUnlock"));
		Assert.True(Shown("SelectButton"));
	}

	[Fact]
	public void A7_SelectCarSavesTheShownCar()
	{
		PlayerPrefs.SetInt("OwnedCarIndex1", 1);
		Showroom();
		Do("send ShowroomStage positiveCarIndex");
		// Selecting saves the index of the car on show, here Pickup after one forward press.
		Do("send SelectButton SelectedCar");
		Assert.Equal(1, Int("CarIndex"));
	}

	[Fact]
	public void A8_SelectLevelAndPlay()
	{
		Load("MainMenu");
		Do("send MenuHandler EnableMenu ParkingStages");
		// Level button 2 saves the name "Level 2", while SetSelectedLevel takes a zero-based
		// index, so 2 titles the screen "Level 3".
		Do("send LevelButton2 OnClick");
		Assert.Equal("Level 2", PlayerPrefs.GetString("SceneIndex"));
		Do("send MenuHandler SetSelectedLevel 2");
		Assert.Equal("LEVEL: Level 3", Label("LevelTitle"));
		Assert.Equal("PLAYER STATS: Level 3", Label("StatsHeader"));
		Do("send MenuHandler StartScene");
		Wait(1.1f);
		// Level 2 plays in the SP_Speed scene and Level 3 in GameScene, and the player spawns at
		// the saved level's start point.
		Assert.Equal("GameSceneSP_Speed", Application.loadedLevelName);
		Assert.True(Shown("Level 2"));
		Assert.Equal(new Vector3(10, 0, 0), GameObject.FindGameObjectWithTag("Player").transform.position);
		NoErrors();

		PlayerPrefs.SetInt("unlockedLevelCount", 2);
		Do("load MainMenu");
		// With 2 levels unlocked, MenuNextLevel loads Level 3.
		Do("send MenuHandler MenuNextLevel");
		Wait(1.1f);
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.True(Shown("Level 3"));
		Assert.Equal("Level 3", PlayerPrefs.GetString("SceneIndex"));

		Do("load MainMenu");
		Do("send MenuHandler LoadFreeDrive");
		Wait(1.1f);
		Assert.Equal("FreeDrive", Application.loadedLevelName);
		Assert.Equal("FreeDrive", PlayerPrefs.GetString("SceneIndex"));
		NoErrors();
	}

	/// <summary>
	/// Sets the balance, opens the upgrade menu and pulls the current car's data, which the upgrade
	/// tests then read.
	/// </summary>
	static void Upgrades(int coins)
	{
		PlayerPrefs.SetInt("PlayerCoins", coins);
		Load("MainMenu");
		Do("send MenuHandler UpgradeMenu");
		Do("send Upgraderoom PullData");
	}

	[Fact]
	public void A9_UpgradesPayAndSave()
	{
		Upgrades(1000);
		// Car 0 starts at speed 30 with a $100 price; the three upgrades together cost 370 (1000
		// to 630) and raise the slider to 32.
		Assert.Equal(30, Get<Slider>("SpeedSlider").value);
		Assert.Equal("$100", Label("SpeedPrice"));
		Assert.Equal("Buy", Get<Image>("SpeedBuy").sprite.name);
		Assert.StartsWith("Hint: ", Label("Hint"));
		Do("send Upgraderoom UpgradeTopSpeed");
		Do("send Upgraderoom UpgradeDriveForce");
		Do("send Upgraderoom UpgradeResistance");
		Assert.Equal(1, Int("SpeedIndex_0"));
		Assert.Equal(1, Int("ResistIndex_0"));
		Assert.Equal(630, Int("PlayerCoins"));
		Assert.Equal(32, Get<Slider>("SpeedSlider").value);
		// Values reach the float keys only when the car's data is saved, not when each upgrade is
		// bought.
		Do("send Upgraderoom SaveDataForSelectedVehicle");
		Assert.Equal(32, PlayerPrefs.GetFloat("SpeedValue_0"));
		Assert.Equal(3200, PlayerPrefs.GetFloat("ForceValue_0"));
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("ResistValue_0"));
	}

	[Fact]
	public void A9_UpgradeRefusedWhenTooPoorOrMaxed()
	{
		Upgrades(50);
		// With 50 coins, less than the $100 price, the buy icon is greyed and the upgrade leaves
		// no index saved.
		Assert.Equal("NoBuy", Get<Image>("SpeedBuy").sprite.name);
		Do("send Upgraderoom UpgradeTopSpeed");
		Assert.False(PlayerPrefs.HasKey("SpeedIndex_0"));

		Scenes.Register();
		// Index 5 counts as maxed: the icon shows MaxOut and an upgrade neither raises the index
		// nor takes coins.
		PlayerPrefs.SetInt("SpeedIndex_0", 5);
		Upgrades(1000);
		Assert.Equal("MaxOut", Get<Image>("SpeedBuy").sprite.name);
		Do("send Upgraderoom UpgradeTopSpeed");
		Assert.Equal(5, Int("SpeedIndex_0"));
		Assert.Equal(1000, Int("PlayerCoins"));
	}

	[Fact]
	public void A10_RewardScreens()
	{
		Load("MainMenu");
		Wait(0.1f);
		Do("click CashStartButton");
		Assert.False(Shown("Entrance"));
		Assert.True(Shown("RewardStart"));
		Assert.StartsWith("WAIT ", Label("CashWatchButton"));
		// The watch button stays locked with a "WAIT" countdown for about 5 seconds and then
		// becomes clickable.
		Assert.Equal("CashWatchButton cannot be clicked", Do("click CashWatchButton"));
		Wait(5);
		Assert.Equal("WATCH NOW", Label("CashWatchButton"));
		Assert.Equal("clicked CashWatchButton", Do("click CashWatchButton"));
		Do("click CashBackButton");
		Assert.True(Shown("Entrance"));
		Assert.False(Shown("RewardStart"));

		// The done screen is shown by hand here, and a frame runs so its next button can be
		// clicked.
		Obj("RewardDone").SetActive(true);
		Obj("Entrance").SetActive(false);
		Player.Frame();
		Do("click CashNextButton");
		Assert.False(Shown("RewardDone"));
		Assert.True(Shown("Entrance"));

		// Each reward grants 1500 coins, and the coin label catches up after a frame.
		Do("send MenuHandler EarnVirtualItem true");
		Assert.Equal(1500, Int("PlayerCoins"));
		Do("send MenuHandler EarnVirtualItem true");
		Player.Frame();
		Assert.Equal(3000, Int("PlayerCoins"));
		Assert.Equal("3000", Label("CoinsLabel"));
		NoErrors();
	}

	[Fact]
	public void A11_AchievementsShowTargetsAndUnlocks()
	{
		// A saved progress value unlocks that many tiers: 2 unlocks score tier 1 but not tier 2, 1
		// unlocks crash tier 0 but not tier 1, and an unsaved coin count leaves coin tier 0
		// locked.
		PlayerPrefs.SetInt("_earnScore_", 2);
		PlayerPrefs.SetInt("_crashes_", 1);
		Load("MainMenu");
		Do("send MenuHandler EnableMenu Achievements");
		Assert.Equal("Earn Score: 1,000", Label("Score 0"));
		Assert.Equal("Collect Coins: 2,000", Label("Coins 2"));
		Assert.Equal("Crash Heli: 25", Label("Crashes 1"));
		Assert.Equal("Unlocked", Obj("Score 1").transform.Find("Badge").GetComponent<Image>().sprite.name);
		Assert.Equal("Locked", Obj("Score 2").transform.Find("Badge").GetComponent<Image>().sprite.name);
		Assert.Equal("Locked", Obj("Coins 0").transform.Find("Badge").GetComponent<Image>().sprite.name);
		Assert.Equal("Unlocked", Obj("Crashes 0").transform.Find("Badge").GetComponent<Image>().sprite.name);
		Assert.Equal("Locked", Obj("Crashes 1").transform.Find("Badge").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void A12_TopScoresAskToSignInOrShowTheBest()
	{
		Load("MainMenu");
		Prime31.PlayGameServices.authenticate();
		Obj("CustomLeaderboard").SetActive(true);
		Assert.False(Shown("Challenge"));
		NoErrors();
		Prime31.PlayGameServices.signOut();
		// The panel is switched off and on so it reads the sign-in state again; signed out, it
		// asks the player to sign in.
		Obj("CustomLeaderboard").SetActive(false);
		Obj("CustomLeaderboard").SetActive(true);
		Assert.StartsWith("Sign in to Google Play", Label("TopScore"));

		Prime31.PlayGameServices.authenticate();
		Prime31.PlayGameServices.submitScore("best_combo", 1200);
		// Of the two submitted combos the higher one (5000) is shown, saved as formatted text and
		// enables the challenge button.
		Prime31.PlayGameServices.submitScore("best_combo", 5000);
		Obj("CustomLeaderboard").SetActive(false);
		Obj("CustomLeaderboard").SetActive(true);
		Assert.Equal("\n\rTop crash combo score today: $5,000", Label("TopScore"));
		Assert.Equal("5,000", PlayerPrefs.GetString("TopScoreToday"));
		Assert.True(Shown("Challenge"));
	}

	[Fact]
	public void A13_AnalyticsReportsEachMenuThatOpens()
	{
		// The log captured over the load and one menu change must report both the entrance and the
		// options menu opening.
		string log = Log(() => { Load("MainMenu"); Do("send MenuHandler EnableMenu Options"); });
		Assert.Contains("Menu opened: Entrance", log);
		Assert.Contains("Menu opened: Options", log);
	}

	[Fact]
	public void A14_SoundtrackPlaysInTurnAndKeepsOneCopy()
	{
		Load("MainMenu");
		var music = Get<AudioSource>("Soundtrack");
		Assert.Equal("Track 1", music.clip.name);
		// The two tracks alternate every 60 seconds and keep playing.
		Wait(60.1f);
		Assert.Equal("Track 2", music.clip.name);
		Wait(60.1f);
		Assert.Equal("Track 1", music.clip.name);
		Assert.True(music.isPlaying);
		// A second soundtrack copy is removed after a frame, leaving one.
		Object.Instantiate(Obj("Soundtrack"));
		Player.Frame();
		Assert.Single(Object.FindObjectsOfType<Soundtracks>());
	}

	[Fact]
	public void A15_AdsShowTheBannerOnceAndToggleCrossPromos()
	{
		Level();
		var ads = Get<AdManager>("AdManager");
		Do("send AdManager DisplayBanner");
		// Showing the banner twice still leaves one shown banner, and leaving for the main menu
		// hides it.
		Do("send AdManager DisplayBanner");
		Assert.True(ads.bannerShown);
		Assert.False(ads.isInterstitialReady);
		Do("send Canvas MainMenu");
		Assert.False(ads.bannerShown);
		Do("send AdManager ToggleCrossPromoNative false");
		Assert.False(Shown("CrossPromo"));
		Do("send AdManager ToggleCrossPromoNative true");
		Assert.True(Shown("CrossPromo"));
		Wait(1.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoErrors();
	}

	[Theory]
	[InlineData("MainMenu", "MenuHandler")]
	[InlineData("GameSceneSP_Speed", "Canvas")]
	public void A16_OpenURLAndExit(string scene, string menu)
	{
		Level("Level 1", scene);
		// Both the menu and the in-game canvas open the given address and request quitting through
		// the same message names.
		Do("send " + menu + " OpenURL https://example.org/more-games");
		Assert.Equal("https://example.org/more-games", Application.openedURL);
		Do("send " + menu + " Exit");
		Assert.True(Application.quitRequested);
	}
}
