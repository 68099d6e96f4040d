/*
 * Runs the showroom's unlock and purchase UI for whichever car Showroom is showing. Start loads
 * the best time and unlocked level count from PlayerPrefs and fills isUnlocked from the
 * "OwnedCarIndex" keys. Update runs every frame: it copies Showroom's carIndex, sets the stat
 * sliders, and switches the select and buy widgets and labels based on ownership and the enabled
 * unlock flags. vehiclePrices holds each car's requirement, read as seconds, a level number, or a
 * coin or cash amount depending on the flag. BuyVehicle either marks the car as owned, taking cash
 * only in cash mode, or shows the requirement in the notEnoughCoins panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowroomHandler : MonoBehaviour 
{
	/// <summary>
	/// Shows minutes and seconds as two digits each; for example, 75 seconds becomes "01:15".
	/// </summary>
	public const string format = "{0:00}:{1:00}";

	private static ShowroomHandler _Instance;
	public static ShowroomHandler Instance
    {
        get {
            //if the instance variable is null
            if (_Instance == null)
                //assign it with the game object that used this script
                _Instance = FindObjectOfType<ShowroomHandler>();                     
            return _Instance;        
        }
    }

	public bool unlockByTime;

	public bool unlockByLevel;

	public bool unlockByStars;
	
	public bool unlockByCash;

	public bool unlockByCoins;

	public int[] arenaForbiddenCarIDs;

	public int[] highwayForbiddenCarIDs;

	public GameObject selectButton;
	public GameObject cantSelectThisVehicle;
	public GameObject buyThisVehicle;
	public GameObject notEnoughCoins;

	public Text priceLabel;
	public Text infoLabel;

	/// <summary>
	/// Reads and writes go straight to MenuHandlerMainMenu's counter, so this class keeps no
	/// separate balance.
	/// </summary>
	private int playerCoins { get { return MenuHandlerMainMenu.Instance.playerCoins; } set { MenuHandlerMainMenu.Instance.playerCoins = value; } }
	public int carIndex;
	public int[] vehiclePrices;
	private bool forbidden;

	public Camera showroomCamera;

	private int timesPlayed;
	private int currentBestTime;

	private float bestTimeSec;
	private float bestTimeMin;

	public Sprite buyOn;
	public Sprite buyOff;

	public GameObject infoLabelBg;

	/// <summary>
	/// Indexed by car. Start fills one entry per vehiclePrices element, so this array must be at
	/// least that long.
	/// </summary>
	public bool[] isUnlocked;

	public GameObject vehicleStats;

	public Slider topSpeed;

	public Slider accel;

	public float[] speeds;
	public float[] accels;

	private int unlockedLevelCount;

	/// <summary>
	/// Runs in Awake so that the loop in Start already sees car 0 as owned on a fresh install.
	/// </summary>
	void Awake()
	{
		// Sets first vehicle always unlocked.
		if(!PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"OwnedCarIndex0"))
		{
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"OwnedCarIndex0", 1);
		}
	}

	void Start()
	{
		string timesPlayedKey = VehicleList.Instance.getPrefsPrefix()+"_timesPlayedEndless";
		timesPlayed = PlayerPrefs.GetInt(timesPlayedKey);

		unlockedLevelCount = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"unlockedLevelCount");
		currentBestTime = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix()+"_currentBestTime");

		if(unlockByTime)
		{
			// Splits whole seconds into minutes and seconds; for example, 135 gives 2 and 15,
			// shown as "02:15".
			bestTimeMin = Mathf.FloorToInt(float.Parse(currentBestTime.ToString()) / 60);
			bestTimeSec = Mathf.FloorToInt(float.Parse(currentBestTime.ToString()) - bestTimeMin * 60);

			infoLabel.text = "Current best Time Trial time: "+string.Format(format,bestTimeMin, bestTimeSec);
		}

		int iteration = 0;

		foreach(int vehiclePrice in vehiclePrices)
		{
			// Ownership depends only on whether the key exists, not on its stored value.
			if(PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix()+"OwnedCarIndex"+iteration.ToString()))
			{
				isUnlocked[iteration] = true;
			} else {
				isUnlocked[iteration] = false;
			}
			iteration++;
		}
	}

	void Update()
	{
		// The index is copied every frame so the UI follows Showroom's cycling. speeds, accels,
		// vehiclePrices and isUnlocked must all cover every car index.
		carIndex = Showroom.Instance.carIndex;

		topSpeed.value = speeds[carIndex];
		accel.value = accels[carIndex];

		if(isUnlocked[carIndex])
		{
			// Car is unlocked.
			buyThisVehicle.gameObject.SetActive(false);
			priceLabel.gameObject.SetActive(false);
			selectButton.SetActive(true);
			infoLabelBg.SetActive(false);
		} else {
			// Car is not unlocked

			if(unlockByTime)
			{
				// Car is unlocked by Time Trial
				buyThisVehicle.gameObject.SetActive(true);
				infoLabelBg.SetActive(true);

				// The buy icon turns to buyOn once the stored best time reaches the car's value.
				if(currentBestTime >= vehiclePrices[carIndex])
				{
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOn;
				} else {
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOff;
				}

				selectButton.SetActive(false);
				priceLabel.gameObject.SetActive(true);

				int displayedMinutes = Mathf.FloorToInt(float.Parse(vehiclePrices[carIndex].ToString()) / 60);
				int displayedSeconds = Mathf.FloorToInt(float.Parse(vehiclePrices[carIndex].ToString()) - displayedMinutes * 60);

				priceLabel.text = "Beat "+string.Format(format,displayedMinutes, displayedSeconds)+" in Time Trial mode to unlock this car.";			
			}

			// When several unlock flags are set, each enabled block runs in turn, and the last
			// one's label text is what stays.
			if(unlockByStars)
			{
				// Car is unlocked by star count
				buyThisVehicle.gameObject.SetActive(true);
				infoLabelBg.SetActive(true);

				if(playerCoins >= vehiclePrices[carIndex])
				{
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOn;
				} else {
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOff;
				}

				selectButton.SetActive(false);
				priceLabel.gameObject.SetActive(true);

				priceLabel.text = "Collect "+vehiclePrices[carIndex]+" coins to unlock this vehicle.";			
			}

			if(unlockByCoins)
			{
				// Car is unlocked by coins
				buyThisVehicle.gameObject.SetActive(true);
				infoLabelBg.SetActive(true);

				if(playerCoins >= vehiclePrices[carIndex])
				{
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOn;
				} else {
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOff;
				}

				selectButton.SetActive(false);
				priceLabel.gameObject.SetActive(true);

				priceLabel.text = "Collect "+vehiclePrices[carIndex]+" coins to unlock this vehicle.";			
			}

			if(unlockByCash)
			{
				// Car is unlocked by cash
				buyThisVehicle.gameObject.SetActive(true);
				infoLabelBg.SetActive(true);

				if(playerCoins >= vehiclePrices[carIndex])
				{
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOn;
				} else {
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOff;
				}

				selectButton.SetActive(false);
				priceLabel.gameObject.SetActive(true);

				priceLabel.text = "Earn $"+vehiclePrices[carIndex]+" cash in crash modes to unlock.";			
			}

			if(unlockByLevel)
			{
				// Car is unlocked By level completion
				buyThisVehicle.gameObject.SetActive(true);
				infoLabelBg.SetActive(true);

				if(unlockedLevelCount >= vehiclePrices[carIndex])
				{
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOn;
				} else {
					buyThisVehicle.gameObject.GetComponentInChildren<Image>().sprite = buyOff;
				}

				selectButton.SetActive(false);
				priceLabel.gameObject.SetActive(true);

				priceLabel.text = "Finish level "+vehiclePrices[carIndex].ToString()+" in Career mode to unlock this car.";		
			}
		}

		// The info line is rewritten every frame whether or not the car is owned. For example, 4
		// unlocked levels out of 10 shows "5 / 10", and the stars total is the level count times
		// 3.
		if(unlockByLevel)
		{
			infoLabel.text = "Current unlocked level: "+(unlockedLevelCount+1).ToString()+" / "+MenuLevelManager.I.menuLevels.Length.ToString();
		}

		if(unlockByStars)
		{
			infoLabel.text = "Current stars earned: "+MenuHandlerMainMenu.Instance.playerCoins.ToString() + " / " + (MenuLevelManager.I.menuLevels.Length * 3);
		}

		if(unlockByCash)
		{
			infoLabel.text = "Current cash earned: $"+MenuHandlerMainMenu.Instance.playerCoins.ToString();
		}

		if(unlockByCoins)
		{
			infoLabel.text = "Current coins earned: "+MenuHandlerMainMenu.Instance.playerCoins.ToString();
		}
	}

	public void BuyVehicle()
	{
		// This test does not check the unlock flags: the car unlocks if any one of best time,
		// unlocked level count or coins reaches the price.
		if(currentBestTime >= vehiclePrices[carIndex] || unlockedLevelCount >= vehiclePrices[carIndex] || playerCoins >= vehiclePrices[carIndex])
		{
			notEnoughCoins.SetActive(false);
			PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"OwnedCarIndex"+carIndex.ToString(), 1);
			isUnlocked[carIndex] = true;

			// Only cash mode takes the price from the balance and saves the new total under
			// "PlayerCoins".
			if(unlockByCash)
			{
				playerCoins = playerCoins - vehiclePrices[carIndex];
				PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix()+"PlayerCoins", playerCoins);
				infoLabel.text = "Current cash earned: $"+playerCoins.ToString();
			}

		} else {
			if(unlockByTime)
			{
				notEnoughCoins.SetActive(true);

				int displayedMinutes = Mathf.FloorToInt(float.Parse(vehiclePrices[carIndex].ToString()) / 60);
				int displayedSeconds = Mathf.FloorToInt(float.Parse(vehiclePrices[carIndex].ToString()) - displayedMinutes * 60);
				notEnoughCoins.GetComponentInChildren<Text>().text = "Reach "+string.Format(format,displayedMinutes, displayedSeconds)+" in Time Trial to unlock.";
			}

			if(unlockByStars)
			{
				notEnoughCoins.SetActive(true);
				notEnoughCoins.GetComponentInChildren<Text>().text = "Needs "+vehiclePrices[carIndex].ToString()+" coins \nto unlock.";
			} 

			if(unlockByCoins)
			{
				notEnoughCoins.SetActive(true);
				notEnoughCoins.GetComponentInChildren<Text>().text = "Needs "+vehiclePrices[carIndex].ToString()+" coins \nto unlock.";
			}

			if(unlockByCash)
			{
				notEnoughCoins.SetActive(true);
				notEnoughCoins.GetComponentInChildren<Text>().text = "Needs $"+vehiclePrices[carIndex].ToString()+" cash to unlock.";
			}

			if(unlockByLevel)
			{
				notEnoughCoins.SetActive(true);
				notEnoughCoins.GetComponentInChildren<Text>().text = "Finish level "+vehiclePrices[carIndex].ToString()+" to unlock.";
			}
		}
	}
}
