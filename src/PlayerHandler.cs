/*
 * Runs the player vehicle's gameplay state: nitro boost, energy drain, health, coins, checkpoints
 * and pickups. Start caches the vehicle controller's base drive force and top speed, and Update
 * raises them while the Nitro axis is held and boost remains, restoring them otherwise. Two
 * polling coroutines run alongside: one refreshes the HP, energy and over-speed UI every 0.14 s,
 * and the other raises the low-battery warning once energy drops below 5. Trigger contacts advance
 * checkpoints and grant pickups, hard collisions cost health and score, and several paths end the
 * run through GameManager.EndGame.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerHandler : MonoBehaviour {

	#region Random Collectables Enum
	public enum collectableAttributes
	{
		Battery,
		TwentyFiveCoins,
		FiftyCoins,
		HundredCoins,
		FiveHundredCoins
	};
	#endregion

	#region Ring Collectables Enum
	public enum ringAttributes
	{
		RingBigPassCollider,
		RingMediumPassCollider,
		RingSmallPassCollider
	};
	#endregion
	/// <summary>
	/// Cleared by a hard collision and restored by resetPlayerHit 3 s later, so health and score
	/// damage apply at most once per 3 s window.
	/// </summary>
	public bool canBeHit = true;
	GameObject player;
	Rigidbody playerRigid;
	RCCCarControllerV2 playerCarController;

	float speed;
	public int totalCoins;
	/// <summary>
	/// Kept between 0 and GameManager.I.totalEnergy, or 100 when no GameManagers object exists.
	/// </summary>
	public float totalEnergy;
	public float totalHP;

	public float overSpeedCoins;
	public bool gameover;

	public GameObject takenPointsLabel;

	public PlayerHealth playerHP;

	GameObject introCam;

	int luckyNumber;

	public LayerMask trafficCarsLayer;

	public string currentTrafficCarNameLeft;
	public string currentTrafficCarNameRight;

	public int nearMisses;
	public int combo;
	public float comboTime;

	AudioSource nearMissAudio;
	public AudioClip[] nearMissClips;

	GameObject canvas;

	int maxCheckpoints;

	/// <summary>
	/// Base values cached in Start so nitro can add fixed offsets each frame without the boost
	/// compounding.
	/// </summary>
	private float maxDrive;
	private float maxSpeed;

	public float currentBoost;

	public GameObject boostParticles;

	/// <summary>
	/// Example: at a burn rate of 20/s a full 100 empties in 5 s of nitro, and at a recover rate of
	/// 5/s it refills in 20 s.
	/// </summary>
	public float totalBoost = 100f;
	public float boostRecoverRate = 5f;
	public float boostBurnRate = 20f;


	/// <summary>
	/// Index into CheckpointManager.checkpoints of the gate the player must reach next.
	/// </summary>
	public int startingCheckpointIndex= 1;
	public Transform nextCheckpoint;
	/// <summary>
	/// Ensures the finish name and time are posted to the level only once.
	/// </summary>
	bool SentFinishOnce = false;



	void Start () {

		currentBoost = totalBoost;

		// Read before Update can modify these fields, so the cached values are the unboosted ones.
		maxDrive = this.gameObject.GetComponent<EVP.VehicleController>().maxDriveForce;
		maxSpeed = this.gameObject.GetComponent<EVP.VehicleController>().maxSpeedForward;

		StartCoroutine (EnableBoostAudio());


		if (GameManager.I.isRace || GameManager.I.isSpeedParking) {
			StartCoroutine (AssignFirstCheckpoint ());
		}

		takenPointsLabel = Resources.Load ("Taken Points", typeof(GameObject)) as GameObject;

		player = GameObject.FindGameObjectWithTag ("Player");
		playerRigid = player.GetComponent <Rigidbody>();

		// Falls back to 100 energy when the scene has no GameManagers object.
		if (GameObject.Find("GameManagers") != null) {
			totalEnergy = GameManager.I.totalEnergy;
		} else {
			totalEnergy = 100;
		}
		playerHP = this.gameObject.GetComponent <PlayerHealth>();
		totalHP = playerHP.currentHealth;

		Light[] lights = GetComponentsInChildren < Light > ();
		foreach (Light l in lights) l.flare = null;

		// Started by name so each coroutine can later stop itself with StopCoroutine by that name.
		StartCoroutine ("DelayedDisplay");
		StartCoroutine ("CheckBattery");
	}

	IEnumerator EnableBoostAudio()
	{
		yield return new WaitForSeconds(1f);

		boostParticles.GetComponent<AudioSource> ().enabled = true;
	}

	void Update()
	{
		if (GameManager.I.inGame)
			EnergyConsumption ();

		// Nitro needs all three: the axis pressed, play in progress and some boost left.
		if (CrossPlatformInputManager.GetAxis("Nitro") > 0 && GameManager.I.inGame == true && currentBoost >0)
		{
			boostParticles.SetActive (true);

			// nitro logic
			gameObject.GetComponent<EVP.VehicleController> ().throttleInput = 1;

			// Offsets are added to the cached base rather than to the current value. Example: a
			// base of 3000 stays at 5000 on every nitro frame instead of climbing.
			gameObject.GetComponent<EVP.VehicleController>().maxDriveForce = maxDrive + 2000f;
			gameObject.GetComponent<EVP.VehicleController>().maxSpeedForward = maxSpeed + 15f;

			// Example: at 20/s and a 0.02 s frame, 0.4 boost is burned per frame, clamped at 0.
			currentBoost -= Time.deltaTime*boostBurnRate;

			if(currentBoost <= 0) 
			{
				currentBoost = 0;
			}
		}
		else
		{  
			// Any frame without active nitro restores the base values and recharges boost up to
			// totalBoost.
			boostParticles.SetActive (false);

			gameObject.GetComponent<EVP.VehicleController>().maxDriveForce = maxDrive;
			gameObject.GetComponent<EVP.VehicleController>().maxSpeedForward = maxSpeed;

			currentBoost += Time.deltaTime*boostRecoverRate;

			if(currentBoost > totalBoost) currentBoost = totalBoost;
		
		}
	}


	IEnumerator AssignFirstCheckpoint()
	{

		yield return new WaitForSeconds (0.3f);

		nextCheckpoint = SimulatorManager.I.currentActiveLevel.GetComponent <CheckpointManager> ().checkpoints [startingCheckpointIndex].transform;

		maxCheckpoints = SimulatorManager.I.currentActiveLevel.GetComponent <CheckpointManager> ().totalCheckPoints;

		// Highlights only the first target gate with the alternate material.
		nextCheckpoint.GetComponentInChildren<MeshRenderer> ().enabled = true;
		nextCheckpoint.GetComponentInChildren<MeshRenderer> ().material =  SimulatorManager.I.currentActiveLevel.GetComponent <CheckpointManager> ().checkpointMatAlt;
	}


	IEnumerator DelayedDisplay()
	{
		while (true)
		{
			if(gameover)
			{
				// Stops once gameover is set, checked before each 0.14 s wait.
				StopCoroutine ("DelayedDisplay");
			}
			yield return new WaitForSeconds (0.14f);

			// Bars scale against 100 whatever the real maximum is. Example: totalHP 75 gives 0.75,
			// and Lerp clamps values above 100 to a full bar.
			if (MenuHandlerGameplay.Instance.totalHPBar)
				MenuHandlerGameplay.Instance.totalHPBar.value = Mathf.Lerp(0, 1, totalHP / 100);

			if (MenuHandlerGameplay.Instance.totalEnergyBar) 
				MenuHandlerGameplay.Instance.totalEnergyBar.value = Mathf.Lerp(0, 1, totalEnergy / 100);

			// Example: 20 m/s times 3 gives 60, above the 50 threshold, so the over-speed bar
			// shows.
			speed = playerRigid.velocity.magnitude * 3.0f;

			if(MenuHandlerGameplay.Instance.overSpeedBar && speed >50)
			{
				if(MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren <UnityEngine.UI.Text>())
					MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren <UnityEngine.UI.Text> ().text = overSpeedCoins.ToString ("0");

				if(MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled)
					MenuHandlerGameplay.Instance.overSpeedBar.SetBool("BarEnabled", true);
			}
			else if(MenuHandlerGameplay.Instance.overSpeedBar)
			{
				// In this branch overSpeedCoins is added on every 0.14 s tick while the game is
				// not over.
				if(!gameover)
					totalCoins += (int) overSpeedCoins;

				if(MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled)
					MenuHandlerGameplay.Instance.overSpeedBar.SetBool("BarEnabled", false);
			}
		}
	}

	void EnergyConsumption()
	{
		// Above 5, drain scales with speed: at 24 m/s it is 2 per second. At or below 5 it is a
		// fixed 0.4 per second.
		if (totalEnergy > 5) 
		{
			totalEnergy -= Time.deltaTime * (playerRigid.velocity.magnitude / 12);
		}
		else
		{
			totalEnergy -= Time.deltaTime / 2.5f;
		}

		if (GameObject.Find("GameManagers") != null) {
			totalEnergy = Mathf.Clamp(totalEnergy, 0, GameManager.I.totalEnergy);
		} else {
			totalEnergy = Mathf.Clamp(totalEnergy, 0, 100);
		}

		// At zero energy the controller is disabled. Arcade mode in play ends through EndGame
		// directly, and other modes go through the GameOver coroutine.
		if (totalEnergy <= 0)
		{
			this.gameObject.SendMessage ("DisableController");
			if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.Arcade && GameManager.I.inGame == true)
			{
				GameManager.I.EndGame("Fail");
			}
			else
			{
				StartCoroutine ("GameOver",false);
			}
		}
	}


	void OnTriggerEnter(Collider col)
	{

		if (GameManager.I.isRace || GameManager.I.isSpeedParking) {
			// Only the gate whose name matches nextCheckpoint counts, so gates reached out of
			// order are ignored.
			if (col.gameObject.tag == "CheckPoint" && col.gameObject.name == nextCheckpoint.gameObject.name) {
				
				col.gameObject.GetComponentInChildren<MeshRenderer> ().material =  SimulatorManager.I.currentActiveLevel.GetComponent <CheckpointManager> ().checkpointMat;
				col.gameObject.GetComponentInChildren<MeshRenderer> ().enabled = false;

				// Example with maxCheckpoints 5: gates advance the index from 1 to 5. Passing gate
				// 5 keeps it at 5 and allows the finish. checkpoints must hold index
				// maxCheckpoints.
				if (startingCheckpointIndex >= maxCheckpoints) {
					startingCheckpointIndex = maxCheckpoints;
					GameManager.I.canFinishRace = true;
					GameManager.I.parkingSportParticleMat.color = Color.green;
				} else {
					startingCheckpointIndex++;
				}

				nextCheckpoint = SimulatorManager.I.currentActiveLevel.GetComponent <CheckpointManager> ().checkpoints [startingCheckpointIndex].transform;
				nextCheckpoint.GetComponentInChildren<MeshRenderer> ().material =  SimulatorManager.I.currentActiveLevel.GetComponent <CheckpointManager> ().checkpointMatAlt;
				nextCheckpoint.GetComponentInChildren<MeshRenderer> ().enabled = true;


				if (startingCheckpointIndex == maxCheckpoints) {
					col.gameObject.GetComponentInChildren<MeshRenderer> ().enabled = false;
				}
			}
				

			// Finishing needs all checkpoints passed first. The level then receives the player's
			// name and the current timer once.
			if (col.gameObject.tag == "ParkingSpot" && GameManager.I.canFinishRace == true && SentFinishOnce == false) 
			{
				SimulatorManager.I.currentActiveLevel.SendMessage("UpdatePositionName", "Player",SendMessageOptions.DontRequireReceiver);   
				SimulatorManager.I.currentActiveLevel.SendMessage("UpdatePositionTime", TimeManager.I.timer,SendMessageOptions.DontRequireReceiver); 

				SentFinishOnce = true;

			}
			}

			// Checked before the gameover guard, so a dead zone always calls EndGame("Fail").
			if (col.gameObject.tag == "DeadZone") {
				GameManager.I.EndGame ("Fail");
			}

			// Pickups are ignored after game over or outside active play.
			if (gameover || GameManager.I.inGame == false)
				return;
			
			// Without GameManagers both stay false, so pickups still add totalCoins but not score
			// or objective progress.
			bool doCoins = false;
			bool doRings = false;
			if (GameObject.Find ("GameManagers") != null) {
				if (GameManager.I.collectCoinsForWin == true) {
					doCoins = true;
				}
				
				if (GameManager.I.passRingsForWin == true) {
					doRings = true;
				}
			}

			// Tags are compared with enum member names, so tags must be spelled exactly like the
			// members.
			if (col.transform.tag == collectableAttributes.Battery.ToString ()) {
				// May exceed the maximum for a frame until EnergyConsumption clamps it.
				totalEnergy += 35;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.batterySFX);
				
				// The low-battery sound object carries its clip's name (see SoundEffects). Finding
				// it means the warning played, so the engine sound restarts and the sound is
				// destroyed.
				GameObject lowBattery = GameObject.Find (MenuHandlerGameplay.Instance.lowBatterySFX.name);
				if (lowBattery) {
					player.GetComponent<RCCCarControllerV2> ().StartEngineSound ();
					Destroy (lowBattery);
				}
				player.SendMessage ("DisableLowBattery", SendMessageOptions.DontRequireReceiver);
			}
			
			if (col.transform.tag == collectableAttributes.TwentyFiveCoins.ToString ()) {
				totalCoins += 25;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (25);
				if (doCoins == true) {
					GameManager.I.AddScore (25);
					GameManager.I.DeductCoins ();
				}
			}
			if (col.transform.tag == collectableAttributes.FiftyCoins.ToString ()) {
				totalCoins += 50;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (50);
				if (doCoins == true) {
					GameManager.I.AddScore (50);
					GameManager.I.DeductCoins ();
				}
			}
			if (col.transform.tag == collectableAttributes.HundredCoins.ToString ()) {
				totalCoins += 100;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (100);
				if (doCoins == true) {
					GameManager.I.AddScore (100);
					GameManager.I.DeductCoins ();
				}
			}
			if (col.transform.tag == collectableAttributes.FiveHundredCoins.ToString ()) {
				totalCoins += 500;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (500);
				if (doCoins == true) {
					GameManager.I.AddScore (500);
					GameManager.I.DeductCoins ();
				}
				
			}
			
			// Rings pay more as they shrink: big 75, medium 150, small 250.
			if (col.transform.tag == ringAttributes.RingBigPassCollider.ToString ()) {
				totalCoins += 75;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (75);
				if (doRings == true) {
					GameManager.I.AddScore (75);
					GameManager.I.DeductRings ();
				}
			}
			
			if (col.transform.tag == ringAttributes.RingMediumPassCollider.ToString ()) {
				Debug.Log ("ring medium...");
				totalCoins += 150;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (150);
				if (doRings == true) {
					GameManager.I.AddScore (150);
					GameManager.I.DeductRings ();
				}
			}
			
			if (col.transform.tag == ringAttributes.RingSmallPassCollider.ToString ()) {
				totalCoins += 250;
				
				col.transform.gameObject.SetActive (false);
				
				SoundEffects (MenuHandlerGameplay.Instance.coinsSFX);
				
				TakenPointsLabel (250);
				if (doRings == true) {
					GameManager.I.AddScore (250);
					GameManager.I.DeductRings ();
				}
			}
		}

		IEnumerator ShowLostPoints()
		{
			// Costs 5 s of timeToComplete per WaypointCar hit, with the label shown for 0.6 s.
			MenuHandlerGameplay.Instance.lostPointsLabel.GetComponentInChildren < UnityEngine.UI.Text > ().text = "-5 sec lost!";
			TimeManager.I.timeToComplete -= 5;
			MenuHandlerGameplay.Instance.lostPointsLabel.SetActive (true);
			yield return new WaitForSeconds (0.6f);
			MenuHandlerGameplay.Instance.lostPointsLabel.SetActive (false);
		}

		void OnCollisionEnter(Collision col)
		{

		// Collisions in scene index 0 are ignored.
		if (Application.loadedLevel > 0)
		{
			// Runs before the impact threshold, so even soft contacts with a WaypointCar cost
			// time.
			if (GameManager.I.sendScoreAtFail == true && col.gameObject.tag == "WaypointCar") {
				SoundEffects (MenuHandlerGameplay.Instance.crashSFX); 
				StartCoroutine (ShowLostPoints ());
			}



			// Compares squared speed. Example: a threshold of 100 means a relative speed of 10.
			if (col.relativeVelocity.sqrMagnitude < GameManager.I.maxImpactSpeed)
				return;

			if (col.gameObject.tag == "MapFloor" || col.gameObject.tag == "MapBorder")
				return;
				
			if (GameObject.Find ("GameManagers") != null) {  

				// With explosions on, any hard contact except ColliderSledge spawns the detonation
				// at the player and fails the run. The damage block below still runs afterwards.
				if(GameManager.I.useExplosions == true && col.gameObject.name != "ColliderSledge") 
				{
					if (col.relativeVelocity.sqrMagnitude > GameManager.I.maxImpactSpeed)
					{
						Instantiate (GameManager.I.detonationPrefab, GameManager.I.getCurrentPlayerTransformPosition (GameManager.I.playerObject), GameManager.I.getCurrentPlayerTransformRotation (GameManager.I.playerObject));
						GameManager.I.EndGame ("Fail");
					}
				}
			}
			
			// Example: health 100 and damagePerHit 25 means four hard hits, each at least 3 s
			// apart, end the game.
			if (col.relativeVelocity.sqrMagnitude > GameManager.I.maxImpactSpeed && canBeHit == true) 
			{
				canBeHit = false;
				StartCoroutine (resetPlayerHit ());
				GameManager.I.currentLevelScore -= GameManager.I.impactPenalty;
				SimulatorManager.I.gameObject.SendMessage ("ShowUIEvent", "Bump!", SendMessageOptions.DontRequireReceiver);
				playerHP.currentHealth -= playerHP.damagePerHit;
				totalHP = playerHP.currentHealth;
				if (playerHP.currentHealth <= 0 &&  GameManager.I.inGame == true)
				{
					GameManager.I.inGame = false;
					GameManager.I.EndGame("Fail");
				}
			}
		}
		}

		IEnumerator GameOver(bool won)
		{
			// Setting gameover stops DelayedDisplay and blocks pickups.
			gameover = true;
			GameManager.I.EndGame (won ? "Win" : "Fail");
			yield break;
		}

		IEnumerator resetPlayerHit()
		{
			yield return new WaitForSeconds(3f);
			canBeHit = true;
		}

		/// <summary>
		/// Polls every frame and fires the warning once, then stops itself.
		/// </summary>
		IEnumerator CheckBattery()
		{
			while (true)
			{
				if (totalEnergy < 5)
				{
					this.gameObject.SendMessage("EnableLowBattery", SendMessageOptions.DontRequireReceiver);
					SoundEffects(MenuHandlerGameplay.Instance.lowBatterySFX);
					StopCoroutine ("CheckBattery");
				}
				yield return null;
			}
		}

		/// <summary>
		/// Plays the clip on a temporary 2D child object at volume 0.25 and destroys it after the
		/// clip's length. The object is named after the clip.
		/// </summary>
		void SoundEffects(AudioClip sfxClip)
		{
			GameObject sfx = new GameObject(sfxClip.name);
			sfx.AddComponent<AudioSource>();
			sfx.transform.parent = transform;
			sfx.transform.localPosition = Vector3.zero;
			sfx.GetComponent<AudioSource>().spatialBlend = 0;
			sfx.GetComponent<AudioSource>().volume =0.25f;
			sfx.GetComponent<AudioSource>().clip =  sfxClip;
			sfx.GetComponent<AudioSource>().Play();
			Destroy(sfx, sfxClip.length);
		}

	void TakenPointsLabel(int points)
	{
		// The label prefab is the one loaded from Resources in Start, placed at the gameplay
		// canvas position.
		GameObject pointsLabel = Instantiate (takenPointsLabel, MenuHandlerGameplay.Instance.gameplayCanvas.transform.position, Quaternion.identity); 
		pointsLabel.transform.SetParent(MenuHandlerGameplay.Instance.gameplayCanvas.transform);
		pointsLabel.GetComponentInChildren < UnityEngine.UI.Text > ().text =  "+" + points.ToString ();
	}
}
