// The scenes the scripts load by name, built in code from the project's own components with blank
// placeholders for art, sound and UI, as the Unity player would load them from the build.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Shared by the level buttons, the multiplayer level list and the game scenes, indexed 0 to 2
	/// by level.
	/// </summary>
	public static readonly string[] Levels = { "Level 1", "Level 2", "Level 3" };

	/// <summary>Starts afresh: nothing saved, signed out, the scenes registered in build order.</summary>
	public static void Register()
	{
		// Number parsing and formatting in the scripts then use a dot for decimals whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Player.Reset();
		// Each run starts signed out of Play Games services and with every cross-platform axis
		// reset.
		Prime31.PlayGameServices.signOut();
		UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.ResetAxes();
		// Each name maps to a builder run when that scene loads; the game scenes share Level and
		// differ in the one mode flag passed, and FreeDrive gets a single level named FreeDrive
		// instead of the three.
		Player.RegisterScene("MainMenu", MainMenu);
		Player.RegisterScene("GameSceneSP_Speed", () => Level(Levels, speedParking: true));
		Player.RegisterScene("GameScene", () => Level(Levels, coinsAndRings: true));
		Player.RegisterScene("FreeDrive", () => Level(new[] { "FreeDrive" }, freeDrive: true));
		Player.RegisterScene("GameSceneCrash", () => Level(Levels, crash: true));
		Player.RegisterScene("GameSceneTimeTrial", () => Level(Levels, timeTrial: true));
		Player.RegisterScene("GameSceneArena", () => Level(Levels, arena: true));
		// The Resources root is inactive and kept with DontDestroyOnLoad, so it survives scene
		// loads; its Taken Points child and that child's Label are registered under the name Taken
		// Points.
		var resources = Obj("Resources", null, active: false);
		Object.DontDestroyOnLoad(resources);
		var points = Obj("Taken Points", resources.transform);
		Add<Text>(Obj("Label", points.transform));
		Resources.Register("Taken Points", points);
	}

	// ---------------------------------------------------------------- helpers

	public static GameObject Obj(string name, Transform parent, string tag = null, bool active = true)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		// Passing false for worldPositionStays keeps the new object's local transform as created
		// rather than converting it to stay in place in the world.
		if (parent != null) go.transform.SetParent(parent, false);
		// The active flag is applied last, after tag and parent, and components are added by the
		// callers afterwards.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	static Sprite Blank(string name) { return new Sprite { name = name }; }
	/// <summary>
	/// Clips are mono at 44100 samples per second, so the length in samples is seconds times 44100,
	/// truncated: the 2-second engine clip has 88200 samples, a 0.5-second semaphore cue 22050.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

	static Text Label(string name, Transform parent, bool active = true)
	{
		return Add<Text>(Obj(name, parent, active: active));
	}

	static AudioSource Sound(string name, Transform parent, float seconds, bool enabled = true)
	{
		var source = Add<AudioSource>(Obj(name, parent));
		source.clip = Clip(name, seconds);
		// Callers pass false for the win sound and the semaphore cues, which are built with their
		// AudioSource disabled.
		source.enabled = enabled;
		return source;
	}

	static Slider Bar(string name, Transform parent, float max = 1)
	{
		var slider = Add<Slider>(Obj(name, parent));
		// Only the maximum is set; the minimum and value keep the Slider's own defaults.
		slider.maxValue = max;
		return slider;
	}

	static T Button<T>(string name, Transform parent, string text = null) where T : Component
	{
		var go = Obj(name, parent);
		Add<Image>(go);
		Add<Button>(go);
		if (text != null) Label("Text", go.transform).text = text;
		// Every button gets an Image and a Button first, so when T is Image or Button the existing
		// component is returned; any other T, such as SelectScene, is added to the same object.
		return (T)(go.GetComponent(typeof(T)) ?? Add<T>(go));
	}

	static VehicleList Vehicles(Transform prefabs)
	{
		var list = Add<VehicleList>(Obj("VehicleList", null));
		list.prefsPrefix = "";
		// Index 0, 1, 2 gives top speeds 30, 35, 40 and drive forces 3000, 3500, 4000, the same
		// numbers as UpgradeHandler's starting arrays, so the two must change together.
		list.playerCars = new[] { "Sedan", "Pickup", "Sports" }.Select((n, i) => PlayerCar(n, prefabs, 30 + 5 * i, 3000 + 500 * i)).ToArray();
		list.multiplayerCars = new[] { Opponent(prefabs) };
		// Dummy cars are bare objects tagged DummyCar with the player cars' three names, built
		// under the same prefab root.
		list.dummyCars = new[] { "Sedan", "Pickup", "Sports" }.Select(n => Obj(n, prefabs, "DummyCar")).ToArray();
		return list;
	}

	static void Soundtrack()
	{
		var music = Add<Soundtracks>(Obj("Soundtrack", null));
		music.clips = new[] { Clip("Track 1", 60), Clip("Track 2", 60) };
		// The AudioSource shares the object with Soundtracks, which holds the two 60-second
		// tracks.
		Add<AudioSource>(music.gameObject);
	}

	static void Ads()
	{
		var ads = Add<AdManager>(Obj("AdManager", null));
		// The helper sits on the AdManager's own object and is linked through amh.
		ads.amh = Add<AdManagerHelper>(ads.gameObject);
	}

	// ---------------------------------------------------------------- cars

	/// <summary>A player car prefab with its own top speed and drive force, the upgrade room's starting values.</summary>
	static GameObject PlayerCar(string name, Transform parent, float topSpeed, float driveForce)
	{
		var car = Obj(name, parent, "Player");
		car.layer = LayerMask.NameToLayer("ThePlayer");
		Add<Rigidbody>(car);
		var controller = Add<EVP.VehicleController>(car);
		controller.maxSpeedForward = topSpeed;
		controller.maxDriveForce = driveForce;
		Add<EVP.VehicleDamage>(car);
		Add<EVP.VehicleStandardInput>(car);
		Add<RCCCarControllerV2>(car);
		Add<AudioSource>(car).clip = Clip("Engine", 2);
		var health = Add<PlayerHealth>(car);
		health.currentHealth = 3;
		// Three health at one damage per hit is three hits' worth of health.
		health.damagePerHit = 1;
		var chasis = Obj("Chasis", car.transform, "Chasis");
		// The Chasis child copies the car's ThePlayer layer, and its collider is the car's only
		// one apart from the wheels and parts.
		chasis.layer = car.layer;
		Add<Collider>(chasis);
		Obj("CamTargetCOM", car.transform, "CamTargetCOM");
		Obj("FPView", car.transform, "FPView");
		Add<SetCOM>(car).COM = Obj("COM", car.transform).transform;
		// The COM child is handed to SetCOM, then found again by name to give it the local offset
		// (0, -0.5, 0.2).
		car.transform.Find("COM").localPosition = new Vector3(0, -0.5f, 0.2f);
		Add<ProjectorRotation>(Obj("Projector", car.transform));
		Add<MinimapBlob>(Obj("MinimapBlob", car.transform));
		for (int i = 0; i < 4; i++) Add<WheelCollider>(Obj("Wheel " + i, car.transform));
		Add<Light>(Obj("Head Light", car.transform)).flare = new Flare();
		// Player cars use DetachablePart parts with overrideDamageValues on; AI cars use
		// DetachablePartAI through the same builder.
		Damage<DetachablePart>(car).overrideDamageValues = true;
		var handler = Add<PlayerHandler>(car);
		handler.boostParticles = Obj("BoostParticles", car.transform);
		// The boost particle object starts with its AudioSource disabled.
		Add<AudioSource>(handler.boostParticles).enabled = false;
		Add<CarTurnHandler>(car);
		return car;
	}

	/// <summary>A car's DamageManager with its eight breakable parts and its smoke, impact and fire.</summary>
	static DamageManager Damage<T>(GameObject car) where T : DetachablePart
	{
		var damage = Add<DamageManager>(car);
		// Parts are named Part1 to Part8, each with its own collider, a loose force of 5 and a
		// break force of 20.
		damage.parts = Enumerable.Range(1, 8).Select(i =>
		{
			var part = Add<T>(Obj("Part" + i, car.transform));
			Add<Collider>(part.gameObject);
			part.looseForce = 5;
			part.breakForce = 20;
			return part.gameObject;
		}).ToArray();
		damage.smokeParticle = Obj("Smoke", car.transform);
		damage.impactParticle = Obj("Impact", car.transform);
		damage.fireParticle = Obj("Fire", car.transform);
		return damage;
	}

	static GameObject Opponent(Transform parent)
	{
		var car = Obj("Opponent", parent, "OtherPlayer");
		Add<Rigidbody>(car);
		Add<s_Waypoints_MP>(car);
		// The opponent's collider is on a child tagged Chasis and set to the OtherPlayer layer, as
		// on the AI cars.
		Add<Collider>(Obj("OpponentChasis", car.transform, "Chasis")).gameObject.layer = LayerMask.NameToLayer("OtherPlayer");
		return car;
	}

	static GameObject AICar(string name, Transform parent)
	{
		var car = Obj(name, parent, "AICar");
		Add<Rigidbody>(car);
		Add<SAICSmartAICar>(car);
		Add<VehicleDamageAI>(car);
		var chasis = Obj("AIChasis", car.transform, "Chasis");
		chasis.layer = LayerMask.NameToLayer("OtherPlayer");
		Add<Collider>(chasis);
		for (int i = 0; i < 4; i++) Add<WheelCollider>(Obj("Wheel " + i, car.transform));
		// The AI damage manager is flagged isAI and its eight parts are DetachablePartAI.
		Damage<DetachablePartAI>(car).isAI = true;
		var bar = Add<HealthBar_AI>(Obj("HealthBar", car.transform));
		// The health bar's slider keeps Bar's default maximum of 1.
		bar.aislider = Bar("Slider", bar.transform);
		return car;
	}

	static GameObject TrafficCar(string name, Transform parent, float z)
	{
		var car = Obj(name, parent, "TrafficCar");
		car.layer = LayerMask.NameToLayer("TrafficCar");
		// Traffic cars stand at x = 3 with the given z, so the free-drive pair sit at z 30 and 40.
		car.transform.position = new Vector3(3, 0, z);
		Add<Rigidbody>(car);
		// The body collider is a trigger.
		Add<Collider>(car).isTrigger = true;
		for (int i = 0; i < 4; i++) Add<WheelCollider>(Obj("Wheel " + i, car.transform));
		foreach (var light in new[] { "Brake Light", "Brake Light", "Signal Light", "Signal Light" })
		{
			var l = Add<Light>(Obj(light, car.transform));
			// Of the four lights the two brake lights start disabled and carry a TrailRenderer;
			// the two signal lights stay enabled without one.
			if (light == "Brake Light") { l.enabled = false; Add<TrailRenderer>(l.gameObject); }
		}
		var traffic = Add<TrafficCarController>(car);
		traffic.CoM = Obj("CoM", car.transform).transform;
		return car;
	}

	// ---------------------------------------------------------------- main menu

	static void MainMenu()
	{
		// The prefab root is inactive, so every vehicle prefab built under it is inactive in the
		// hierarchy.
		var prefabs = Obj("Prefabs", null, active: false).transform;
		Vehicles(prefabs);
		Ads();
		var managers = Obj("Managers", null);
		var achievements = Add<AchievementManager>(managers);
		// Each kind has three thresholds, matching the three AchievementUI items per kind built
		// below with indexes 0 to 2.
		achievements.earnScoreData = new[] { 1000, 5000, 20000 };
		achievements.collectCoinsData = new[] { 100, 500, 2000 };
		achievements.passRingsData = new[] { 10, 50, 200 };
		achievements.crashesData = new[] { 5, 25, 100 };
		Add<AnalyticsManager>(managers);

		var menu = Add<MenuHandlerMainMenu>(Obj("MenuHandler", null));
		var root = menu.transform;
		menu.gpgEvents = Add<GPGSEventListener>(menu.gameObject);
		menu.coinsLabel = Label("CoinsLabel", root);
		menu.selectedLevelTitle = Label("LevelTitle", root);
		menu.playerStatsHeader = Label("StatsHeader", root);
		menu.soundSprite = Add<Image>(Obj("SoundButton", root));
		menu.soundsONSprite = Blank("SoundOn");
		menu.soundsOFFSprite = Blank("SoundOff");
		menu.backgroundMenu = Obj("Background", root);
		menu.logoTitle = Obj("Logo", root);
		// Only Entrance starts active; the fifteen menus in the loop start inactive, and each menu
		// carries AnalyticsUI.
		menu.entranceMenu = Menu("Entrance", root, true);
		foreach (var name in new[] { "Options", "Exit", "Graphics", "GameType", "SelectVehicle", "Showroom", "UpgradeMenu", "Upgraderoom",
			"FreeRideStages", "ParkingStages", "GetCoins", "Loading", "LoadingMP", "Achievements", "Unlock" })
			Menu(name, root, false);
		// These lookups go by the names in the list above, so a name changed there must change
		// here too, or Find returns null and .gameObject throws.
		menu.optionsMenu = root.Find("Options").gameObject;
		menu.exitMenu = root.Find("Exit").gameObject;
		menu.graphicsMenu = root.Find("Graphics").gameObject;
		menu.gameTypeMenu = root.Find("GameType").gameObject;
		menu.selectVehicleMenu = root.Find("SelectVehicle").gameObject;
		menu.showroom = root.Find("Showroom").gameObject;
		menu.upgradeMenu = root.Find("UpgradeMenu").gameObject;
		menu.upgraderoom = root.Find("Upgraderoom").gameObject;
		menu.freeRideStagesMenu = root.Find("FreeRideStages").gameObject;
		menu.parkingStagesMenu = root.Find("ParkingStages").gameObject;
		menu.getCoinsMenu = root.Find("GetCoins").gameObject;
		menu.loadingMenu = root.Find("Loading").gameObject;
		menu.loadingMenuMP = root.Find("LoadingMP").gameObject;
		menu.achievementsMenu = root.Find("Achievements").gameObject;
		menu.unlockMenu = root.Find("Unlock").gameObject;

		var levels = Add<MenuLevelManager>(managers);
		// The buttons are LevelButton1 to LevelButton3 under the parking stages menu, labelled
		// with the level names; the next line then gives each SelectScene the same name by index.
		levels.menuLevels = Levels.Select((l, i) => Button<SelectScene>("LevelButton" + (i + 1), menu.parkingStagesMenu.transform, l)).Select(s => s.gameObject).ToArray();
		for (int i = 0; i < Levels.Length; i++) levels.menuLevels[i].GetComponent<SelectScene>().sceneName = Levels[i];
		// The multiplayer level entries are plain objects named after the levels under the game
		// type menu.
		Add<MPLevelManager>(managers).mpLevels = Levels.Select(l => Obj(l, menu.gameTypeMenu.transform)).ToArray();

		foreach (AchievementUI.Achievement kind in System.Enum.GetValues(typeof(AchievementUI.Achievement)))
			for (int i = 0; i < 3; i++)
			{
				var item = Obj(kind + " " + i, menu.achievementsMenu.transform);
				Label("Text", item.transform);
				var ui = Add<AchievementUI>(item);
				ui.selectedAchievement = kind;
				ui.achievementIndex = i;
				var bg = Add<Image>(Obj("Badge", item.transform));
				bg.sprite = Blank("Locked");
				Add<AchievementUnlockedBG>(bg.gameObject).onSprite = Blank("Unlocked");
			}

		var top = Obj("CustomLeaderboard", root, active: false);
		menu.customLeaderboard = top;
		var topData = Add<TopPlayerData>(top);
		topData.leaderboardID = "best_combo";
		topData.topScoreLabel = Label("TopScore", top.transform);
		// The leaderboard object starts inactive and its challenge label is inactive too, while
		// the top score label is active.
		topData.challengeLabel = Label("Challenge", top.transform, false);

		// Showroom stage and its UI
		var stage = Obj("ShowroomStage", null);
		var showroom = Add<Showroom>(stage);
		showroom.spawnTransform = Obj("SpawnPoint", stage.transform).transform;
		// The UpgradeHandler is added to the Upgraderoom menu object and shared with the showroom
		// through upg.
		var upgrades = Upgrades(menu.upgraderoom.transform);
		showroom.upg = upgrades;
		var panel = menu.showroom.transform;
		var handler = Add<ShowroomHandler>(menu.showroom);
		handler.selectButton = Button<SelectCar>("SelectButton", panel, "SELECT").gameObject;
		handler.buyThisVehicle = Obj("BuyButton", panel);
		Add<Image>(Obj("Icon", handler.buyThisVehicle.transform));
		handler.cantSelectThisVehicle = Obj("CantSelect", panel, active: false);
		handler.notEnoughCoins = Obj("NotEnough", panel, active: false);
		Label("Text", handler.notEnoughCoins.transform);
		handler.priceLabel = Label("PriceLabel", panel);
		handler.infoLabelBg = Obj("InfoBg", panel);
		handler.infoLabel = Label("InfoLabel", handler.infoLabelBg.transform);
		handler.buyOn = Blank("BuyOn");
		handler.buyOff = Blank("BuyOff");
		handler.unlockByCoins = true;
		// Prices, unlock flags, speeds and accelerations hold three entries, one per player car,
		// and the first car costs 0.
		handler.vehiclePrices = new[] { 0, 500, 2000 };
		handler.isUnlocked = new bool[3];
		handler.speeds = new[] { 120f, 150f, 190f };
		handler.accels = new[] { 6f, 7f, 9f };
		// The stat sliders top out at 200 and 10, above the largest listed speed 190 and
		// acceleration 9; the stats panel is the top speed slider's object.
		handler.topSpeed = Bar("TopSpeed", panel, 200);
		handler.accel = Bar("Accel", panel, 10);
		handler.vehicleStats = handler.topSpeed.gameObject;

		// Reward screens
		var rewards = Add<RewardsHandler>(Obj("Rewards", null));
		// The free-coins button goes on the entrance menu, while both reward screens start
		// inactive under the menu root.
		Button<CashStartButton>("CashStartButton", menu.entranceMenu.transform, "FREE COINS");
		var start = Obj("RewardStart", root, active: false);
		Add<CashStartScreen>(start);
		Button<CashWatchButton>("CashWatchButton", start.transform, "WATCH NOW");
		Button<CashBackButton>("CashBackButton", start.transform, "BACK");
		rewards.rewardStartScreen = start;
		var done = Obj("RewardDone", root, active: false);
		Add<CashScreen>(done);
		Button<CashNextButton>("CashNextButton", done.transform, "NEXT");
		Soundtrack();
	}

	static GameObject Menu(string name, Transform parent, bool active)
	{
		var go = Obj(name, parent, active: active);
		Add<AnalyticsUI>(go);
		return go;
	}

	static UpgradeHandler Upgrades(Transform panel)
	{
		var upg = Add<UpgradeHandler>(panel.gameObject);
		upg.speedSlider = Bar("SpeedSlider", panel);
		upg.forceSlider = Bar("ForceSlider", panel);
		upg.resistanceSlider = Bar("ResistanceSlider", panel);
		upg.speedPriceLabel = Label("SpeedPrice", panel);
		upg.forcePriceLabel = Label("ForcePrice", panel);
		upg.resistancePriceLabel = Label("ResistancePrice", panel);
		upg.speedBuyImage = Button<Image>("SpeedBuy", panel);
		upg.forceBuyImage = Button<Image>("ForceBuy", panel);
		upg.resistBuyImage = Button<Image>("ResistBuy", panel);
		upg.maxOutImage = Blank("MaxOut");
		upg.noBuyImage = Blank("NoBuy");
		upg.buyImage = Blank("Buy");
		upg.hintLabel = Label("Hint", panel);
		upg.maxTopSpeed = 60;
		upg.maxDriveForce = 8000;
		upg.maxResistance = 10;
		upg.maxUpgrades = 5;
		// Every starting and price array holds three entries, like the three player cars.
		upg.startingTopSpeeds = new[] { 30f, 35f, 40f };
		upg.startingDriveForces = new[] { 3000f, 3500f, 4000f };
		upg.startingResistances = new[] { 2f, 2.5f, 3f };
		upg.topSpeedUpgFactor = 2;
		upg.driveForceUpgFactor = 200;
		upg.resistanceUpgFactor = 0.5f;
		upg.priceTopSpeed = new[] { 100, 200, 300 };
		upg.priceDriveForce = new[] { 150, 250, 350 };
		upg.priceResistance = new[] { 120, 220, 320 };
		upg.hints = new[] { "Drive force helps on hills.", "Resistance keeps parts on." };
		return upg;
	}

	// ---------------------------------------------------------------- levels

	static void Level(string[] levelNames, bool speedParking = false, bool coinsAndRings = false, bool freeDrive = false,
		bool crash = false, bool timeTrial = false, bool arena = false)
	{
		var prefabs = Obj("Prefabs", null, active: false).transform;
		Vehicles(prefabs);
		var detonation = Obj("Detonation", prefabs);
		// The detonation prefab carries SelfDestroy and sits under the inactive prefab root.
		Add<SelfDestroy>(detonation);

		var gm = Add<GameManager>(Obj("GameManagers", null));
		gm.globalTimeScale = 1;
		gm.overrideMultiplayer = true;
		// Each scene passes one flag: coinsAndRings sets both win conditions, timeTrial sets both
		// score-at-fail and explosions, arena sets both arena flags, and the rest stay false.
		gm.isSpeedParking = speedParking;
		gm.isFreeDrive = freeDrive;
		gm.collectCoinsForWin = coinsAndRings;
		gm.passRingsForWin = coinsAndRings;
		gm.isCrashMode = crash;
		gm.sendScoreAtFail = timeTrial;
		gm.useExplosions = timeTrial;
		gm.isArenaMode = arena;
		gm.isArenaEndless = arena;
		gm.coinObjectString = "Coin";
		gm.energyObjectString = "Battery";
		gm.ringObjectString = "Ring";
		gm.totalEnergy = 100;
		gm.maxImpactSpeed = 100;
		gm.impactPenalty = 10;
		gm.startingScore = 100;
		gm.detonationPrefab = detonation;
		gm.parkingSportParticleMat = new Material { name = "ParkingParticles" };
		// The win sound has no parent and its source starts disabled.
		gm.endOfLevelSound = Sound("SoundWin", null, 2, false);
		Add<TimeManager>(Obj("TimeManager", null));

		var sim = Add<SimulatorManager>(Obj("SimulatorManager", null));
		// The speed-parking, arena and combo managers share one object; Hud relies on that when it
		// fetches SpeedParkingManager from the combo manager.
		Add<SpeedParkingManager>(sim.gameObject);
		Add<ArenaEndlessManager>(sim.gameObject);
		var combo = Add<ComboManager>(sim.gameObject);
		// The combo manager runs only in the crash scene.
		combo.enabled = crash;
		combo.timeStepMax = 2;

		var levels = Add<SimpleLevelManager>(Obj("Levels", null));
		// One level object per name, its index setting the start position and the time limit.
		levels.levels = levelNames.Select((n, i) => LevelObject(n, i, levels.transform)).ToArray();

		var cameraObject = Obj("Main Camera", null);
		Add<Camera>(cameraObject);
		Add<VehicleCamera>(cameraObject);
		var spawner = Add<SceneVehicleSpawner>(Obj("Spawner", null));
		spawner.transform.position = new Vector3(0, 0, -5);
		// The one camera object carries Camera, VehicleCamera and the EVP controller handed to the
		// spawner, which stands at z = -5.
		spawner.cameraObject = Add<EVP.VehicleCameraController>(cameraObject);
		var mp = Obj("MP", null);
		// mpObject and its MP_GameManager must exist before Hud runs, since Hud reaches the
		// opponent end label through them.
		gm.mpObject = mp;
		Add<GPGSActions>(mp);
		spawner.mp = Add<MP_GameManager>(mp);
		Ads();

		Hud(Add<MenuHandlerGameplay>(Obj("Canvas", null)), gm, combo);

		var pickups = Add<CollectableObjets>(Obj("Collectables", null));
		gm.collectableObjects = pickups;
		var pickupTags = new[] { "TwentyFiveCoins", "FiftyCoins", "HundredCoins", "FiveHundredCoins" };
		// Coin1 to Coin4 are trigger colliders tagged by value, from TwentyFiveCoins up to
		// FiveHundredCoins.
		for (int i = 0; i < pickupTags.Length; i++) Add<Collider>(Obj("Coin" + (i + 1), pickups.transform, pickupTags[i])).isTrigger = true;
		Add<Collider>(Obj("BatteryPickup", pickups.transform, "Battery")).isTrigger = true;
		var rings = Add<PassableRings>(Obj("Rings", null));
		gm.passableRings = rings;
		var ringTags = new[] { "RingBigPassCollider", "RingMediumPassCollider", "RingSmallPassCollider" };
		// The ring triggers are tagged by size: big, medium, small.
		for (int i = 0; i < ringTags.Length; i++) Add<Collider>(Obj("Ring" + (i + 1), rings.transform, ringTags[i])).isTrigger = true;

		var coin = Obj("ParkingCoin", null);
		Add<Collider>(coin).isTrigger = true;
		Add<ChildRotate>(coin);
		Obj("Mesh", coin.transform);
		Add<Collider>(Obj("DeadZone", null, "DeadZone")).isTrigger = true;
		Add<Collider>(Obj("Wall", null));
		Add<Collider>(Obj("Floor", null, "MapFloor"));
		Add<Collider>(Obj("Border", null, "MapBorder"));
		Add<Collider>(Obj("WaypointCar", null, "WaypointCar"));
		Soundtrack();
		// World runs after Hud because it finds GameplayCanvas by name, which GameObject.Find
		// returns only while that canvas is active.
		if (freeDrive) World(prefabs, cameraObject.transform);
		if (arena)
		{
			// The arena scene adds two AI cars at x -5 and 5, both at z 20.
			AICar("AICar", null).transform.position = new Vector3(-5, 0, 20);
			AICar("AICar2", null).transform.position = new Vector3(5, 0, 20);
		}
	}

	static GameObject LevelObject(string name, int index, Transform parent)
	{
		var level = Obj(name, parent);
		// Each level's StartingPosition, nested under a Start child, lies 10 units further along
		// x: 0, 10, 20.
		Obj("StartingPosition", Obj("Start", level.transform).transform).transform.position = new Vector3(10 * index, 0, 0);
		var time = Add<LevelTime>(level);
		time.isEnabled = name != "FreeDrive";
		// Limits fall by 20 per index: 60, 40, 20; the FreeDrive level gets 60 but its timer is
		// disabled.
		time.timeToComplete = 60 - 20 * index;
		Add<LevelScore>(level).leaderboardID = "best_combo";
		var checkpoints = Add<CheckpointManager>(level);
		checkpoints.leaderboardID = "level_" + (index + 1);
		checkpoints.totalCheckPoints = 3;
		checkpoints.checkpointMat = new Material { name = "Checkpoint" };
		checkpoints.checkpointMatAlt = new Material { name = "CheckpointNext" };
		// A total of 3 with Range(0, 4) builds Checkpoint0 to Checkpoint3, four trigger objects,
		// each with a hidden marker renderer.
		checkpoints.checkpoints = Enumerable.Range(0, 4).Select(i =>
		{
			var cp = Obj("Checkpoint" + i, level.transform, "CheckPoint");
			Add<Collider>(cp).isTrigger = true;
			var marker = Add<MeshRenderer>(Obj("Marker", cp.transform));
			marker.enabled = false;
			return cp;
		}).ToArray();
		var spot = Add<ParkingSpot>(Obj("ParkingSpot", level.transform, "ParkingSpot"));
		Add<Collider>(spot.gameObject).isTrigger = true;
		// The parking spot's timer label starts inactive.
		spot.timerText = Label("Timer", spot.transform, false);
		return level;
	}

	static void Hud(MenuHandlerGameplay menu, GameManager gm, ComboManager combo)
	{
		var root = menu.transform;
		var hud = Obj("GameplayCanvas", root);
		menu.gameplayCanvas = hud;
		// Only the gameplay canvas starts active; the game over, win, loading, exit and options
		// objects start inactive.
		menu.gameoverCanvas = Obj("GameOverCanvas", root, active: false);
		Add<GameOverInfo>(Label("GameOverInfo", menu.gameoverCanvas.transform).gameObject);
		menu.gamewinCanvas = Obj("GameWinCanvas", root, active: false);
		Add<DisplayTotal>(Label("Total", menu.gamewinCanvas.transform).gameObject);
		menu.loadingCanvas = Obj("LoadingCanvas", root, active: false);
		menu.exitMenu = Obj("ExitMenu", root, active: false);
		menu.optionsMenu = Obj("OptionsMenu", root, active: false);
		menu.soundSprite = Add<Image>(Obj("SoundButton", root));
		menu.soundsONSprite = Blank("SoundOn");
		menu.soundsOFFSprite = Blank("SoundOff");
		menu.batterySFX = Clip("Battery", 1);
		menu.coinsSFX = Clip("CoinSound", 1);
		menu.lowBatterySFX = Clip("LowBattery", 3);
		menu.crashSFX = Clip("Crash", 1);
		menu.blastSFX = Clip("Blast", 2);
		menu.CrossPromos = new[] { Add<JSON_CrossPromo>(Obj("CrossPromo", root)) };
		menu.disabledOnWeb = new GameObject[0];
		menu.coinsNumberLabel = Label("CoinsNumber", Obj("CoinsPanel", hud.transform).transform);
		menu.ringsNumberLabel = Label("RingsNumber", Obj("RingsPanel", hud.transform).transform);
		menu.totalEnergyBar = Bar("EnergyBar", hud.transform);
		menu.totalHPBar = Bar("HPBar", hud.transform);
		menu.overSpeedBar = Add<Animator>(Obj("OverSpeedBar", hud.transform));
		Label("OverSpeedCoins", menu.overSpeedBar.transform);
		menu.lostPointsLabel = Obj("LostPoints", hud.transform, active: false);
		Label("Text", menu.lostPointsLabel.transform);
		gm.raceInfoStaticLabel = Obj("RaceInfo", hud.transform);
		gm.fadePanel = Obj("FadePanel", root);

		var semaphore = Add<SemaphoreBar>(Obj("Semaphore", hud.transform));
		semaphore.currentlight = Add<Image>(Obj("Light", semaphore.transform));
		semaphore.onelight = Blank("OneLight");
		semaphore.twolights = Blank("TwoLights");
		semaphore.threelights = Blank("ThreeLights");
		// Both semaphore cues are half-second clips whose sources start disabled.
		semaphore.semaphoreWarm = Sound("SemaphoreWarm", semaphore.transform, 0.5f, false);
		semaphore.semaphoreGo = Sound("SemaphoreGo", semaphore.transform, 0.5f, false);
		gm.semaphore = semaphore;
		var gearbox = Add<GearBoxUI>(Obj("GearBox", hud.transform));
		// Button<Button> returns the Button that the helper itself added.
		gearbox.gearboxButton = Button<Button>("GearButton", gearbox.transform);

		var info = Add<LevelInfo>(Obj("LevelInfo", hud.transform));
		info.levelInfo = Label("Level", info.transform);
		info.coinsInfo = Label("Coins", info.transform);
		info.bumpsInfo = Label("Bumps", info.transform);
		Add<MenuHeliInfo>(Label("VehicleInfo", hud.transform).gameObject);
		var events = Obj("EventLabel", hud.transform, active: false);
		Label("Text", events.transform);
		var alerts = Add<UIAlerts>(Obj("Alerts", hud.transform));
		alerts.up = Add<Image>(Obj("Up", alerts.transform));
		alerts.down = Add<Image>(Obj("Down", alerts.transform));
		alerts.left = Add<Image>(Obj("Left", alerts.transform));
		alerts.right = Add<Image>(Obj("Right", alerts.transform));
		// The opponent end label is set through gm.mpObject, so the MP object must carry
		// MP_GameManager by now.
		gm.mpObject.GetComponent<MP_GameManager>().opponentEndLabel = Obj("OpponentEnd", hud.transform, active: false);

		combo.maxDamageLabel = Obj("MaxDamage", hud.transform);
		Add<Image>(combo.maxDamageLabel);
		Label("Amount", combo.maxDamageLabel.transform);
		var slomo = Add<SloMoCamUI>(Obj("SloMo", hud.transform, active: false));
		slomo.bgImg = Obj("Background", slomo.transform);
		slomo.textLabel = Obj("Text", slomo.transform);
		combo.crashSloMoCam = slomo.gameObject;
		// The speed-parking manager's event label is the EventLabel object, which starts inactive.
		combo.GetComponent<SpeedParkingManager>().eventLabel = events;
	}

	// ---------------------------------------------------------------- free drive world

	static void World(Transform prefabs, Transform camera)
	{
		var world = Obj("World", null);
		AICar("AICar", null);
		TrafficCar("TrafficCar", world.transform, 30);
		TrafficCar("TrafficCar2", world.transform, 40);
		var oil = Add<Oil>(Obj("Oil", world.transform));
		Add<Collider>(oil.gameObject).isTrigger = true;

		var powerUps = Add<PowerUpManager>(Obj("PowerUps", world.transform));
		powerUps.spawnDelay = 5;
		// The power-up label goes under GameplayCanvas, which Hud must already have built.
		powerUps.powerUpLabel = Obj("PowerUpLabel", GameObject.Find("GameplayCanvas").transform, active: false);
		Label("Text", powerUps.powerUpLabel.transform);
		powerUps.spawnPositions = Obj("SpawnPositions", world.transform).transform;
		// Four spawn points lie along z at 50, 100, 150 and 200.
		for (int i = 0; i < 4; i++) Obj("Point " + i, powerUps.spawnPositions).transform.position = new Vector3(0, 0, 50 * (i + 1));
		powerUps.powerUps = new[] { "Repair", "Boost", "Strength" }.Select(n => Obj(n, powerUps.transform)).ToArray();

		var route = Obj("Route", world.transform);
		// Route waypoints lie along z at 10, 20 and 30.
		for (int i = 0; i < 3; i++) Obj("Waypoint " + i, route.transform).transform.position = new Vector3(0, 0, 10 * (i + 1));
		var waypointCar = Obj("RouteCar", prefabs, "WaypointCar");
		var drive = Add<s_Waypoints>(waypointCar);
		// Three empty slots, one per route waypoint.
		drive.waypoints = new Transform[3];
		var spawner = Add<WaypointCarSpawner>(Obj("WaypointSpawner", world.transform));
		spawner.spawnPoint = spawner.transform;
		spawner.spawnDelay = 5;
		spawner.maxSpeed = 10;
		spawner.waypoints = route;
		// The spawner spawns from its own transform and is given the route root and the one
		// waypoint car prefab.
		spawner.waypointCars = new[] { waypointCar };

		var road = Add<RoadPooling>(Obj("Road", world.transform));
		road.player = camera;
		// Three road pieces start at z 0, 80 and 160, and road.player is the main camera's
		// transform.
		road.road = Enumerable.Range(0, 3).Select(i => { var t = Obj("Road " + i, road.transform).transform; t.position = new Vector3(0, 0, 80 * i); return t; }).ToArray();

		var turn = Add<TurnTrigger>(Obj("TurnLeft", world.transform));
		turn.turnDirection = TurnTrigger.TurnDirections.Left;
		Add<Collider>(turn.gameObject).isTrigger = true;
		Add<Collider>(Add<WrongDirectionTrigger>(Obj("WrongWay", world.transform)).gameObject).isTrigger = true;
		var ambient = Add<SFXAmbient>(Obj("Ambient", world.transform));
		ambient.wolf = Sound("Wolf", ambient.transform, 3);
		ambient.owl = Sound("Owl", ambient.transform, 3);
		Add<OrbitCamera>(Obj("OrbitCamera", world.transform));
		var touch = Add<TouchOrbit>(Obj("TouchCamera", world.transform));
		// The touch orbit object carries its own Camera, separate from the main camera.
		Add<Camera>(touch.gameObject);
		touch.pinchSpeed = 1;
	}
}
