/*
 * xUnit tests that drive game scenes through helpers inherited from Play. Each test sets any saved
 * PlayerPrefs it needs, loads a level (by default or by level and scene name, sometimes with a
 * setup callback), calls Ready to let the level run, then sends scripted actions through Do and
 * advances time with Wait. It checks the results on components, shown objects, labels and saved
 * values. Before Ready, inputs, pickups and speed have no effect. Tests are grouped by feature as
 * C1 to C10.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarTests : Play
{
	/// <summary>
	/// Both properties read the components from Car on every access, so after a second Level call
	/// in one test they refer to that level's car.
	/// </summary>
	static PlayerHandler Driver { get { return Car.GetComponent<PlayerHandler>(); } }
	static EVP.VehicleController Controller { get { return Car.GetComponent<EVP.VehicleController>(); } }

	/// <summary>
	/// Saved upgrade values for car index 0. Without nitro, maxDriveForce is 3000; with nitro, C1
	/// expects 5000 force and 45 speed.
	/// </summary>
	static void Upgraded()
	{
		PlayerPrefs.SetFloat("SpeedValue_0", 30);
		PlayerPrefs.SetFloat("ForceValue_0", 3000);
	}

	[Fact]
	public void C1_NitroBurnsBoostForForceAndSpeed()
	{
		Upgraded();
		Level();
		Ready();
		// Boost starts at 100, so 79 to 81 after one second means about 20 is burned per second of
		// nitro. The later 84 to 86 means about 5 comes back in the second after release.
		Do("axis Nitro 1");
		Wait(1);
		Assert.InRange(Driver.currentBoost, 79, 81);
		Assert.Equal(5000, Controller.maxDriveForce);
		Assert.Equal(45, Controller.maxSpeedForward);
		Assert.True(Shown("BoostParticles"));
		Do("axis Nitro 0");
		Wait(1);
		Assert.Equal(3000, Controller.maxDriveForce);
		Assert.False(Shown("BoostParticles"));
		Assert.InRange(Driver.currentBoost, 84, 86);
	}

	[Fact]
	public void C1_NoNitroOutOfGameOrWithoutBoost()
	{
		Upgraded();
		Level();
		// Pressed before Ready, so boost and force stay unchanged.
		Do("axis Nitro 1");
		Wait(0.5f);
		Assert.Equal(100, Driver.currentBoost);
		Assert.Equal(3000, Controller.maxDriveForce);
		Ready();
		// The axis is still held. At about 20 per second, 100 boost is used up in about 5 s, so
		// after 5.5 s only a trace may remain.
		Wait(5.5f);
		Assert.InRange(Driver.currentBoost, 0, 0.2f);
	}

	[Theory]
	[InlineData("Coin1", 25, "CoinsNumber", "1 / 4")]
	[InlineData("Coin2", 50, "CoinsNumber", "1 / 4")]
	[InlineData("Coin3", 100, "CoinsNumber", "1 / 4")]
	[InlineData("Coin4", 500, "CoinsNumber", "1 / 4")]
	[InlineData("Ring1", 75, "RingsNumber", "1 / 3")]
	[InlineData("Ring2", 150, "RingsNumber", "1 / 3")]
	[InlineData("Ring3", 250, "RingsNumber", "1 / 3")]
	public void C2_EachPickupPaysItsValue(string pickup, int value, string counter, string count)
	{
		Level("Level 1", "GameScene");
		Ready();
		Do("trigger Chasis " + pickup);
		Assert.False(Obj(pickup).activeSelf);
		Assert.Equal(value, Driver.totalCoins);
		Assert.Equal(value, Game.currentScore);
		// The denominators give the pickup totals in this scene: four coins and three rings. Each
		// pickup counts as one, whatever its value.
		Assert.Equal(count, Label(counter));
		Assert.Equal("+" + value, Label("Taken Points(Clone)"));
		Assert.True(Get<AudioSource>("CoinSound").isPlaying);
	}

	[Fact]
	public void C2_BatteryClearsTheWarningAndNothingCountsOutOfGame()
	{
		Level();
		// Still before Ready, so the coin stays shown and pays nothing.
		Do("trigger Chasis Coin1");
		Assert.True(Shown("Coin1"));
		Assert.Equal(0, Driver.totalCoins);
		Ready();
		Driver.totalEnergy = 4;
		Wait(0.1f);
		Assert.NotNull(GameObject.Find("LowBattery"));
		Do("trigger Chasis BatteryPickup");
		Assert.False(Shown("BatteryPickup"));
		Wait(0.1f);
		Assert.Null(GameObject.Find("LowBattery"));
		// The pickup lifts energy from about 4 to about 39. The small range allows for the drain
		// during the two waits.
		Assert.InRange(Driver.totalEnergy, 38.9f, 39);
		// The dead zone ends the level at once, without any energy or bump limit.
		Do("trigger Chasis DeadZone");
		Assert.True(Shown("GameOverCanvas"));
	}

	[Fact]
	public void C3_EnergyDrainsWithSpeedAndRunsOut()
	{
		Level();
		Ready();
		Do("velocity Chasis 0 0 24");
		Wait(2);
		// After two seconds at 24 units per second, the bar shows about 0.96, so about 4 of the
		// 100 energy has gone.
		Assert.InRange(Get<Slider>("EnergyBar").value, 0.955f, 0.965f);
		Assert.Equal(0.03f, Get<Slider>("HPBar").value, 3);
		Assert.Equal("0", Label("OverSpeedCoins"));
		Do("trigger Chasis BatteryPickup");
		Assert.Equal(100, Driver.totalEnergy);
		Driver.totalEnergy = 4.9f;
		Wait(1);
		// Single checks that staying at low energy for a second does not start a second warning
		// sound.
		Assert.Single(Object.FindObjectsOfType<AudioSource>(), a => a.name == "LowBattery");
		Driver.totalEnergy = 0.001f;
		Wait(0.1f);
		// Running out sends the RCC stub's DisableController, which switches the controller
		// component off.
		Assert.False(Car.GetComponent<RCCCarControllerV2>().enabled);
		Assert.True(Driver.gameover);
		Assert.True(Shown("GameOverCanvas"));
		Assert.Equal(1, Int("_level_1_timesLost"));
	}

	[Fact]
	public void C3_NoDrainBeforeTheLevelRuns()
	{
		Level();
		Do("velocity Chasis 0 0 24");
		Wait(2);
		Assert.Equal(100, Driver.totalEnergy);
	}

	[Fact]
	public void C4_HardHitsCostScoreAndHealthOncePerThreeSeconds()
	{
		Level();
		Ready();
		Do("hit Chasis Wall 9");
		// The hit on Wall at 9 is too soft, and Floor and Border hits at 20 do not count, so all
		// three bumps remain.
		Do("hit Chasis Floor 20");
		Do("hit Chasis Border 20");
		Assert.Equal("Bumps: 3 / 3", Label("Bumps"));
		Do("hit Chasis Wall 20");
		Assert.Equal("Bump!", Label("EventLabel"));
		Assert.Equal(90, Game.currentLevelScore);
		Wait(2.5f);
		// This hit comes 2.5 s after the counted one, so it is inside the three-second window. The
		// label shows only the one bump from the first hit.
		Do("hit Chasis Wall 20");
		Assert.Equal("Bumps: 2 / 3", Label("Bumps"));
		Wait(0.6f);
		// 3.1 s after the first counted hit, so this one counts.
		Do("hit Chasis Wall 20");
		Assert.Equal("Bumps: 1 / 3", Label("Bumps"));
		Assert.False(Shown("GameOverCanvas"));
		Wait(3.1f);
		// The third counted bump ends the level.
		Do("hit Chasis Wall 20");
		Assert.True(Shown("GameOverCanvas"));
	}

	[Fact]
	public void C4_WaypointCarsCostTimeAndExplosionsEndTheLevel()
	{
		Level("Level 1", "GameSceneTimeTrial");
		Ready();
		Do("hit Chasis WaypointCar 1");
		// In time trial, hitting a waypoint car takes 5 s off, leaving 55.
		Assert.Equal(55, TimeManager.I.timeToComplete);
		Assert.Equal("-5 sec lost!", Label("LostPoints"));
		Assert.True(Shown("LostPoints"));
		Wait(0.7f);
		Assert.False(Shown("LostPoints"));
		// In this scene a single hard hit detonates the car and ends the level, with no bump
		// allowance.
		Do("hit Chasis Wall 20");
		Assert.NotNull(GameObject.Find("Detonation(Clone)"));
		Assert.True(Shown("GameOverCanvas"));
	}

	[Fact]
	public void C5_SavedUpgradesApplyAndHardHitsBreakPartsOffOnce()
	{
		PlayerPrefs.SetInt("CarIndex", 1);
		PlayerPrefs.SetFloat("SpeedValue_1", 40);
		PlayerPrefs.SetFloat("ResistValue_1", 7);
		Level();
		Assert.Equal(40, Controller.maxSpeedForward);
		// Only speed and resist are saved for car 1, so 3500 is the force used without a saved
		// value.
		Assert.Equal(3500, Controller.maxDriveForce);
		// 26 leaves the part attached and 27 breaks it off, so the breaking strength lies between
		// the two.
		Do("hit Pickup(Clone)/Part1 Wall 26");
		Assert.NotNull(Car.transform.Find("Part1"));
		Do("hit Pickup(Clone)/Part1 Wall 27");
		Assert.Null(Car.transform.Find("Part1"));
		// The broken Part1 is now found as a loose object. Hitting it again must neither break
		// anything more nor log errors, which NoErrors checks at the end.
		for (int i = 0; i < 4; i++) Do("hit Part1 Wall 30");
		for (int i = 2; i <= 4; i++) Do("hit Pickup(Clone)/Part" + i + " Wall 30");
		Assert.False(Car.transform.Find("Smoke").gameObject.activeSelf);
		// Smoke stays off through four broken parts and comes on with the fifth.
		Do("hit Pickup(Clone)/Part5 Wall 30");
		Assert.True(Shown("Smoke"));
		NoErrors();
	}

	[Fact]
	public void C5_AICarIsWreckedOnItsLastPartAndReported()
	{
		Level("Level 1", "GameSceneArena");
		Ready();
		var bar = Get<Slider>("AICar/HealthBar/Slider");
		// The bar starts at 8, one point per part, and each broken part lowers it by one.
		Assert.Equal(8, bar.value);
		Do("hit Chasis AICar/Part1 30");
		Assert.Equal(7, bar.value);
		for (int i = 2; i < 8; i++) Do("hit Chasis AICar/Part" + i + " 30");
		Assert.False(Shown("AICar/Fire"));
		// Breaking the eighth and last part wrecks the car: fire shows, its AI control stops, its
		// bar hides and the arena counts one dead opponent. The second AI car's bar is unaffected.
		Do("hit Chasis AICar/Part8 30");
		Assert.True(Shown("AICar/Fire"));
		Assert.False(Get<SAICSmartAICar>("AICar").canControl);
		Assert.False(Shown("AICar/HealthBar"));
		Assert.True(Shown("AICar2/HealthBar"));
		Assert.Equal(1, Get<ArenaEndlessManager>("SimulatorManager").deadOpponentCount);
		// The wreck is still shown at 9.8 s and gone by 10.1 s.
		Wait(9.8f);
		Assert.True(Shown("AICar"));
		Wait(0.3f);
		Assert.False(Shown("AICar"));
	}

	/// <summary>
	/// Shared start for the combo tests: the crash scene, running, after three seconds.
	/// </summary>
	static void CrashMode()
	{
		Level("Level 1", "GameSceneCrash");
		Ready();
		Wait(3);
	}

	[Fact]
	public void C6_HitsWithinTimeStepMaxMakeASlowMotionCombo()
	{
		CrashMode();
		Do("hit Sedan(Clone)/Part1 Wall 20");
		Do("hit Sedan(Clone)/Part2 Wall 30");
		// Two hits close together halve the time scale. The label shows the latest hit's $30.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Shown("SloMo"));
		Assert.Equal("+ $30", Label("LostPoints"));
		Wait(2.2f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("SloMo"));
		// Once the slow motion ends after about two seconds, the combo total is stored: 20 + 30 =
		// $50. Green marks the result with no saved best to beat.
		Assert.Equal("Max Combo Damage: $50", Label("MaxDamage"));
		Assert.Equal(Color.green, Get<Image>("MaxDamage").color);
	}

	[Fact]
	public void C6_NoComboFromSoftHitsHitsFarApartOrOutsideCrashMode()
	{
		PlayerPrefs.SetInt("_bestComboScore", 500);
		CrashMode();
		// A hit of 4 is too soft to score at all.
		Do("hit Sedan(Clone)/Part1 Wall 4");
		Assert.False(Shown("LostPoints"));
		Do("hit Sedan(Clone)/Part1 Wall 20");
		Wait(2.1f);
		Do("hit Sedan(Clone)/Part2 Wall 20");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("SloMo"));
		// The hits 2.1 s apart make no combo. Against the saved best of 500, the marker is red.
		Assert.Equal(Color.red, Get<Image>("MaxDamage").color);

		// Outside crash mode, the same hit breaks the part off but scores nothing.
		Level();
		Do("hit Sedan(Clone)/Part1 Wall 20");
		Assert.False(Shown("LostPoints"));
		Assert.Null(Car.transform.Find("Part1"));
	}

	[Fact]
	public void C7_PowerUpsApplyAndComeBackAfterTheDelay()
	{
		Level("FreeDrive", "FreeDrive");
		var repair = Obj("Repair");
		Do("send PowerUps RepairPowerUp Repair");
		// Each power-up sets its own label text.
		Assert.Equal("Repairing...", Label("PowerUpLabel"));
		Assert.False(repair.activeSelf);
		Wait(1.1f);
		Assert.False(Shown("PowerUpLabel"));
		Wait(4);
		Assert.True(repair.activeSelf);
		var points = new System.Collections.Generic.HashSet<float>();
		// After each pickup the repair item is moved. Sixty tries show that its positions are
		// exactly the four z values 50, 100, 150 and 200.
		for (int i = 0; i < 60; i++) { Do("send PowerUps RepairPowerUp Repair"); points.Add(repair.transform.position.z); }
		Assert.Equal(new[] { 50f, 100f, 150f, 200f }, points.OrderBy(z => z));
		Driver.currentBoost = 20;
		Do("send PowerUps BoostPowerUp Boost");
		Assert.Equal("Boost Added...", Label("PowerUpLabel"));
		// The boost power-up fills boost to 100 from any lower value; here it starts at 20.
		Assert.Equal(100, Driver.currentBoost);
		Do("send PowerUps StrengthPowerUp Strength");
		Assert.Equal("Invincible...", Label("PowerUpLabel"));
	}

	[Fact]
	public void C8_TrafficDrivesCrashesAndResetsWhenLeftBehind()
	{
		Level("FreeDrive", "FreeDrive");
		var traffic = Get<TrafficCarController>("TrafficCar");
		var wheel = Obj("TrafficCar").GetComponentInChildren<WheelCollider>();
		Assert.Equal(0.15f, wheel.motorTorque);
		Assert.False(Obj("TrafficCar").GetComponentInChildren<TrailRenderer>().enabled);
		traffic.transform.position = new Vector3(3, 0, 10);
		// A collision stops the traffic car: control is off and full brake torque is applied. Half
		// a second later its signal light is on.
		Do("hit TrafficCar Chasis 10");
		Assert.False(traffic.canControl);
		Assert.Equal(100, wheel.brakeTorque);
		Wait(0.5f);
		Assert.True(Obj("TrafficCar").transform.Find("Signal Light").GetComponent<Light>().intensity > 0);
		// Moved ahead of where it stopped, the car gets control back within a tenth of a second
		// and is put back at height 0.
		traffic.transform.position = new Vector3(3, 2, 25);
		Wait(0.1f);
		Assert.True(traffic.canControl);
		Assert.Equal(0, traffic.transform.position.y);
		Wait(5);
		// After five seconds of driving, its top speed lies between 40 and 60.
		Assert.InRange(traffic.maximumSpeed, 40, 60);
		Do("trigger TrafficCar TrafficCar2");
		// Triggering against TrafficCar2 puts the cars at z 60 and 40. A second trigger leaves
		// them there.
		Assert.Equal(60, traffic.transform.position.z);
		Assert.Equal(40, Obj("TrafficCar2").transform.position.z);
		Do("trigger TrafficCar TrafficCar2");
		Assert.Equal(60, traffic.transform.position.z);
		Assert.Equal(40, Obj("TrafficCar2").transform.position.z);
	}

	[Fact]
	public void C8_NightTrafficRoadAndRouteCars()
	{
		// The callback sets night mode before the assertions, so the brake light is on at 0.35
		// intensity from the start.
		Level("FreeDrive", "FreeDrive", () => Get<TrafficCarController>("TrafficCar").nightMode = true);
		var brake = Obj("TrafficCar").transform.Find("Brake Light").GetComponent<Light>();
		Assert.True(brake.enabled);
		Assert.Equal(0.35f, brake.intensity);
		Obj("Main Camera").transform.position = new Vector3(0, 0, 100);
		// One frame with the camera at z 100 is enough to move the road pieces, putting Road 0 at
		// about 241.4 and Road 2 at 160.
		Player.Frame();
		Assert.Equal(241.4f, Obj("Road 0").transform.position.z, 2);
		Assert.Equal(160, Obj("Road 2").transform.position.z);
		Ready();
		Wait(6);
		var routeCar = GameObject.Find("RouteCar(Clone)");
		Assert.True(routeCar.transform.position.z > 0);
		Wait(3);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the route
		// car was removed within the next 3 s.
		Assert.True(routeCar == null);
	}

	[Theory]
	[InlineData("Chasis", "Sedan(Clone)", 250)]
	[InlineData("AIChasis", "AICar", 10000)]
	public void C9_OilSpinsTheCarAndLowersGripForTwoSeconds(string chasis, string car, float spin)
	{
		Level("FreeDrive", "FreeDrive");
		Do("trigger " + chasis + " Oil");
		var wheel = Obj(car).GetComponentInChildren<WheelCollider>();
		// Oil cuts sideways grip to 0.25 for about two seconds. The spin given depends on the car:
		// 250 for the player's car and 10000 for the AI car.
		Assert.Equal(0.25f, wheel.sidewaysFriction.stiffness);
		Assert.Equal(spin, Obj(car).GetComponent<Rigidbody>().angularVelocity.y);
		Wait(2.1f);
		Assert.Equal(1, wheel.sidewaysFriction.stiffness);
	}

	[Fact]
	public void C9_GripComesBackWhenTwoCarsOrTheSameCarTwiceSlip()
	{
		Level("FreeDrive", "FreeDrive");
		Do("trigger Chasis Oil");
		Wait(1);
		// Re-oiling the same car at 1 s and oiling a second car must not leave either one at low
		// grip once 2.1 s have passed.
		Do("trigger Chasis Oil");
		Do("trigger AIChasis Oil");
		Wait(2.1f);
		Assert.Equal(1, Car.GetComponentInChildren<WheelCollider>().sidewaysFriction.stiffness);
		Assert.Equal(1, Obj("AICar").GetComponentInChildren<WheelCollider>().sidewaysFriction.stiffness);
	}

	[Fact]
	public void C10_CamerasFollowAndTouchTurnsAndPinches()
	{
		Level("FreeDrive", "FreeDrive");
		Wait(0.5f);
		// The orbit camera settles at √101, about 10.05, from the car within half a second.
		Assert.Equal((float)System.Math.Sqrt(101), Vector3.Distance(Obj("OrbitCamera").transform.position, Car.transform.position), 3);
		Do("touch 100 100 10 0");
		Do("touch");
		Assert.Equal(50, Obj("TouchCamera").transform.eulerAngles.y, 2);
		Do("touch 0 0 -5 0 100 0 5 0");
		Do("touch");
		// Each pinch is followed by an empty touch. These two pinches give distances of 21 and
		// then 5.
		Assert.Equal(21, Get<TouchOrbit>("TouchCamera").distance, 3);
		Do("touch 0 0 100 0 10 0 -100 0");
		Do("touch");
		Assert.Equal(5, Get<TouchOrbit>("TouchCamera").distance);
	}

	[Fact]
	public void C10_SmallParts()
	{
		Level("FreeDrive", "FreeDrive");
		Assert.True(Get<AudioSource>("Wolf").isPlaying);
		// Yaw 30 with roll 10: the projector keeps x at 90 and follows only the 30° yaw.
		Car.transform.rotation = Quaternion.Euler(0, 30, 10);
		Wait(1);
		Assert.Equal(new Vector3(0, -0.5f, 0.2f), Car.GetComponent<Rigidbody>().centerOfMass);
		Assert.Equal(90, Obj("Projector").transform.eulerAngles.x, 1);
		Assert.Equal(30, Obj("Projector").transform.eulerAngles.y, 1);
		Assert.InRange(Obj("ParkingCoin/Mesh").transform.eulerAngles.y, 31, 34);
		Assert.False(Car.transform.Find("MinimapBlob").gameObject.activeSelf);
		Assert.Equal("Sedan\n\rHull Armor: 3", Label("VehicleInfo"));
		Object.Instantiate(Obj("Detonation"));
		Wait(1.1f);
		// A detonation copy removes itself within 1.1 s. The wolf sound has stopped by about 3.3 s
		// after the level starts.
		Assert.Null(GameObject.Find("Detonation(Clone)"));
		Wait(1.2f);
		Assert.False(Get<AudioSource>("Wolf").isPlaying);
		Do("send Alerts ShowAlert Up");
		Assert.True(Get<Image>("Up").enabled);
		Wait(0.3f);
		// The alert image shows at once and is hidden within 0.3 s.
		Assert.False(Get<Image>("Up").enabled);
	}

	[Fact]
	public void C10_TurnAndDirectionTriggers()
	{
		Level("FreeDrive", "FreeDrive");
		Do("axis Horizontal -1");
		// Each turn trigger logs whether the Horizontal axis matches its direction. Here −1
		// matches left and +1 does not.
		Assert.Contains("Correct turn: Left", Log(() => Do("trigger Chasis TurnLeft")));
		Do("axis Horizontal 1");
		Assert.Contains("Incorrect turn: Right", Log(() => Do("trigger Chasis TurnLeft")));
		Assert.Contains("Wrong Direction!!!", Log(() => Do("trigger Chasis WrongWay")));
		// A traffic car passing the same triggers must not cause errors.
		Do("trigger TrafficCar TurnLeft");
		Do("trigger TrafficCar WrongWay");
		NoErrors();
	}

	/// <summary>
	/// Its own subclass gives this test a separate static Units and ActiveUnits list for the base
	/// type.
	/// </summary>
	class Unit : ALRORIOList<Unit> { }

	[Fact]
	public void C10_ListKeepsUnitsAndActiveUnits()
	{
		Level();
		var a = new GameObject("A").AddComponent<Unit>();
		var b = new GameObject("B").AddComponent<Unit>();
		b.gameObject.SetActive(false);
		Assert.Contains(b, Unit.Units);
		Assert.Contains(a, Unit.ActiveUnits);
		// An inactive unit stays in Units but is left out of ActiveUnits.
		Assert.DoesNotContain(b, Unit.ActiveUnits);
	}
}
