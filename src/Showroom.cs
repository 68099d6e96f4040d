/*
 * Shows one dummy car at spawnTransform and lets the player cycle through VehicleList's dummy
 * cars. Start picks the first index from a pending "_newUnlock" PlayerPrefs key, marks that car as
 * owned and deletes the key; otherwise it starts at 0. positiveCarIndex and negativeCarIndex wrap
 * the index, pass it to the UpgradeHandler and respawn the car. Update keeps advancing a timer
 * that limits these actions to one per 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class Showroom : MonoBehaviour
{
	private static Showroom _Instance;
	public static Showroom Instance
    {
        get {
            //if the instance variable is null
            if (_Instance == null)
                //assign it with the game object that used this script
                _Instance = FindObjectOfType<Showroom>();                     
            return _Instance;        
        }
    }

	internal GameObject[] playerCars;

	internal int carIndex;

	public Transform spawnTransform;

	public bool arenaMode;

	public bool highwayMode;

	private GameObject currentCar;

	private float coolDownTime;

	public UpgradeHandler upg;

	void Start () 
	{
		playerCars = VehicleList.Instance.dummyCars;
		currentCar = GameObject.FindGameObjectWithTag("DummyCar");
		// The key is deleted right after reading, so a new unlock is applied only once.
		if(PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"_newUnlock"))
		{
			int newUnlock = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"_newUnlock");
			carIndex = newUnlock;
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"OwnedCarIndex"+newUnlock, 1);
			PlayerPrefs.DeleteKey(VehicleList.Instance.getPrefsPrefix()+"_newUnlock");
		}
		else {
			carIndex = 0;
		}
	}

	void Update()
	{
		coolDownTime += Time.deltaTime;
	}

	public void SpawnCar()
	{
		// Car changes within 0.5 s of the last one are ignored; the callers reset the timer after
		// a change goes through.
		if(coolDownTime < 0.5f)return;

		// The car on display is found by its DummyCar tag rather than a stored reference, so a
		// tagged car placed in the scene is also replaced.
		currentCar = GameObject.FindGameObjectWithTag("DummyCar");

		if(currentCar)
		{
			Destroy(currentCar);
		}
					
		currentCar = Instantiate(playerCars[carIndex], spawnTransform.position, spawnTransform.rotation);
		currentCar.AddComponent<ShowroomRotate>();
	}

	IEnumerator changeVehicleInfo()
	{
		yield return new WaitForSeconds(0.1f);
	}

	public void positiveCarIndex()
	{
		if(coolDownTime < 0.5f) return;

		// Wraps around the list: with 4 cars, index 3 goes to 0, and negativeCarIndex takes 0 to
		// 3.
		if(carIndex < playerCars.Length-1)
		{
			carIndex++;
		} else {
			carIndex = 0;
		}

		upg.selectedCarIndex = carIndex;

		SpawnCar();
		ShowroomHandler.Instance.notEnoughCoins.gameObject.SetActive(false);
		coolDownTime = 0;
	}

	public void negativeCarIndex()
	{
		if(coolDownTime < 0.5f) return;

		if(carIndex > 0)
		{
			carIndex--;
		} else {
			carIndex = playerCars.Length-1;
		}

		upg.selectedCarIndex = carIndex;

		SpawnCar();
		ShowroomHandler.Instance.notEnoughCoins.gameObject.SetActive(false);
		coolDownTime = 0;
	}

}
