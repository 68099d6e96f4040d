/*
 * Spawns the player's car at the current level's start point and, when multiplayer is on, one
 * opponent car shortly after. Awake sets the time scale and copies the car prefab arrays from
 * VehicleList. Start finds the start transform of the level whose name matches SimulatorManager's
 * current level, then calls Spawn with the car index saved in PlayerPrefs. Spawn ranks the
 * participant IDs to pick this client's side, moves the shared startingPosition transform,
 * instantiates the car and hooks up the camera and GameManager. The delayed opponent spawn moves
 * the same transform 5 units back the other way, so the two cars end up 5 units apart on z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class SceneVehicleSpawner : MonoBehaviour {	
	
	private static SceneVehicleSpawner _Instance;
    /// <summary>
    /// Lazily finds the first SceneVehicleSpawner in the scene and caches it in _Instance.
    /// </summary>
    public static SceneVehicleSpawner Instance
    {
        get {
            //if the instance variable is null
            if (_Instance == null)
                //assign it with the game object that used this script
                _Instance = FindObjectOfType<SceneVehicleSpawner>();                     
            return _Instance;        
        }
    }

	public enum GameType
	{
		freeRoamMode,
		highwayMode,
		arenaMode,
		Arcade
	}
	
	public enum DayType
	{
		day,
		night
	}
	
	public GameType _gameType;
	
	public DayType _dayType;
	
	public Transform startingPosition;
	
    internal GameObject[] playerCars;

	internal GameObject[] otherCars;
	
	internal VehicleCamera carCamera;
	
	private GameObject playerCar;

	private GameObject otherCar;
	
	public EVP.VehicleCameraController cameraObject;
	
	public MP_GameManager mp;

	public bool multiplayerEnabled = true;

	public bool spawnAtOffset;

	void Awake () 
	{
		// GameManager's global time scale is only used when a "GameManagers" object exists;
		// otherwise time runs at normal speed.
		if(GameObject.Find("GameManagers") != null)
		{
			Time.timeScale = GameManager.I.globalTimeScale;
		}	else {
			Time.timeScale = 1;
		}

		playerCars = VehicleList.Instance.playerCars;
		otherCars = VehicleList.Instance.multiplayerCars;
	}

	void Start  () 
	{		
		if(GameManager.I.overrideMultiplayer)
		{
			multiplayerEnabled = false;
		}

		// If no level name matches, startingPosition keeps its inspector value; if several match,
		// the last one wins.
		foreach(GameObject _level in SimpleLevelManager.I.levels)
		{
			if(_level.name == SimulatorManager.I.currentLevelName)
			{
				Debug.Log(_level.name);
				startingPosition = _level.gameObject.transform.FindChild("Start/StartingPosition").transform;
			}
		}

		carCamera = FindObjectOfType<VehicleCamera>();
		
		// Spawn player vehicle
		Spawn(PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"CarIndex"));

	}

	void Spawn (int carIndex) 
	{
		if(!GameManager.I.overrideMultiplayer)
		{
			// Every client sorts the same participant IDs, so each one computes the same rank for
			// itself. For example, IDs ["b","a"] sort to ["a","b"], so client "b" gets mySpawnID 1
			// and spawnAtOffset true. If the own ID is not in the list, the rank stays 0.
			string myUniqueParticipantId = GPGSActions.I.GetCurrentParticipantId();

			List<GPGMultiplayerParticipant> allParticipants = GPGMultiplayer.getParticipants( false );

			List<string> playerIdList = new List<string>();

			int mySpawnID = 0;

			foreach( GPGMultiplayerParticipant participant in allParticipants )
			{
				playerIdList.Add(participant.participantId);
			}

			playerIdList.Sort();

			int _sortedIteration = 0;

			foreach(string _sortedUniqueId in playerIdList)
			{
				if(_sortedUniqueId == myUniqueParticipantId)
				{
					mySpawnID = _sortedIteration;
				}
				_sortedIteration += 1;
			}

			if(mySpawnID == 0)
			{
				spawnAtOffset = false;
			} else 
			{
				spawnAtOffset = true;
			}
		}

		if(!GameManager.I.overrideMultiplayer)
		{
			if(spawnAtOffset)
			{
				// This moves the scene's start transform itself, not a copy. With offset the
				// player sits at z+2.5, without it at z−2.5, and SpawnOtherCarDelayed later moves
				// from that shifted spot.
				startingPosition.transform.position = new Vector3(
					startingPosition.transform.position.x,
					startingPosition.transform.position.y,
					startingPosition.transform.position.z + 2.5f
					);
			}
			else
			{
				startingPosition.transform.position = new Vector3(
					startingPosition.transform.position.x,
					startingPosition.transform.position.y,
					startingPosition.transform.position.z - 2.5f
					);
			}
		}

		// PlayerPrefs.GetInt returns 0 when the key is missing, so the first car is the default.
		playerCar = Instantiate(playerCars[carIndex], startingPosition.transform.position, startingPosition.transform.rotation);

		// These tags are looked up after Instantiate so objects on the newly spawned car can be
		// found. If several objects carry a tag, Unity returns just one of them.
		cameraObject.target = GameObject.FindGameObjectWithTag("CamTargetCOM").transform;
		cameraObject.targetFixedPosition = GameObject.FindGameObjectWithTag("FPView").transform;
			
		if(GameObject.Find("GameManagers") != null)
		{
			GameManager.I.playerObject = playerCar;
			GameManager.I.lastCheckpointSpawnPoint = startingPosition.transform;
			
			// Without a gearbox the gear UI is hidden and the input drives forward and reverse
			// continuously.
			if(!GameManager.I.useGearbox)
			{
				GearBoxUI.I.gearboxButton.gameObject.SetActive(false);
				GearBoxUI.I.gameObject.SetActive(false);
				playerCar.GetComponent<EVP.VehicleStandardInput>().continuousForwardAndReverse = true;
			}
		}

		if(multiplayerEnabled == true)
		{
			// Random.Range with ints excludes the maximum, and the integer division by 9 maps each
			// block of 9 values to one car. For example, 3 cars give 0..26, which becomes 0..2
			// with equal odds.
			int randomCarType = Random.Range(0,otherCars.Length * 9);
			int carIndexOther = Mathf.FloorToInt(randomCarType/9);

			SpawnOtherCarByIndex(carIndexOther);
		}

		if(GameManager.I.syncStart == true)
		{
			GameManager.I.brakeOnStart = true;
		}
	}

	public void SpawnOtherCarByIndex(int carIndex)
	{
		StartCoroutine(SpawnOtherCarDelayed(carIndex));
	}

	/// <summary>
	/// Runs 0.05 s after being started by SpawnOtherCarByIndex. It then places the opponent on the
	/// opposite side: with offset z+2.5−5 = z−2.5, otherwise z−2.5+5 = z+2.5. Both clients
	/// therefore agree on which side holds rank 0.
	/// </summary>
	IEnumerator SpawnOtherCarDelayed(int carIndex)
	{
		yield return new WaitForSeconds(0.05f);

		if(!GameManager.I.overrideMultiplayer)
		{
			if(spawnAtOffset)
			{
				startingPosition.transform.position = new Vector3(
					startingPosition.transform.position.x,
					startingPosition.transform.position.y,
					startingPosition.transform.position.z - 5f
					);
			}
			else
			{
				startingPosition.transform.position = new Vector3(
					startingPosition.transform.position.x,
					startingPosition.transform.position.y,
					startingPosition.transform.position.z + 5f
					);
			}
		}

		otherCar = Instantiate(otherCars[carIndex], startingPosition.transform.position, startingPosition.transform.rotation);
		// The new opponent is passed to the multiplayer manager and to GameManager so they can
		// track it.
		mp.otherPlayerCar = otherCar;
		mp.opController = otherCar.GetComponent<s_Waypoints_MP>();

		GameManager.I.opponentObject = otherCar;
	}
}
