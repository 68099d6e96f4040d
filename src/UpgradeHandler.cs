/*
 * Drives the vehicle upgrade screen for one car. It loads the car's upgrade levels and the
 * player's coins, shows each stat on a slider as a starting value plus a step per level, labels
 * the prices and buy buttons, and spends coins on upgrades. Levels and coins are saved to
 * PlayerPrefs under keys built from VehicleList's prefix and selectedCarIndex, and the coin
 * balance is shared with MenuHandlerMainMenu. selectedCarIndex must be set before PullData is
 * called. SaveDataForSelectedVehicle writes the final stat values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHandler : MonoBehaviour
{
    [Header("References")]
    //References:
    public Slider speedSlider;
    public Slider forceSlider;
    public Slider resistanceSlider;
    public Text speedPriceLabel;
    public Text forcePriceLabel;
    public Text resistancePriceLabel;
    public Image speedBuyImage;
    public Image forceBuyImage;
    public Image resistBuyImage;
    public Sprite maxOutImage;
    public Sprite noBuyImage;
    public Sprite buyImage;
    public Text hintLabel;

    [Header("Debug")]
    //Helper variables:
    public int selectedCarIndex;
    /// <summary>
    /// Local copy of MenuHandlerMainMenu.Instance.playerCoins, refreshed in PullData and after each
    /// purchase.
    /// </summary>
    public int playerCash;
    /// <summary>
    /// Number of upgrades bought for each stat, from 0 up to maxUpgrades.
    /// </summary>
    public int currentSpeedUpgradeIndex;
    public int currentForceUpgradeIndex;
    public int currentResistanceUpgradeIndex;

    [Header("Max Values")]
    //Max values
    public float maxTopSpeed;
    public float maxDriveForce;
    public float maxResistance;
    /// <summary>
    /// Cap on upgrades per stat; buying stops once a level reaches it.
    /// </summary>
    public int maxUpgrades;

    [Header("Starting Values")]
    //Car values:
    //Starting values
    public float[] startingTopSpeeds;
    public float[] startingDriveForces;
    public float[] startingResistances;

    [Header("Upgrade Factors")]
    //Upgrade factors
    public float topSpeedUpgFactor;
    public float driveForceUpgFactor;
    public float resistanceUpgFactor;

    [Header("Price Settings")]
    //Price settings:
    public int[] priceTopSpeed;
    public int[] priceDriveForce;
    public int[] priceResistance;

    [Header("Hints")]
    public string[] hints;

	void Start()
    {
	}

    public void PullData()
    {
        playerCash = MenuHandlerMainMenu.Instance.playerCoins;
        // Missing keys read as 0, so a car that was never upgraded starts at level 0 in each stat.
        currentSpeedUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "SpeedIndex_" + selectedCarIndex.ToString());
        currentForceUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "ForceIndex_" + selectedCarIndex.ToString());
        currentResistanceUpgradeIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "ResistIndex_" + selectedCarIndex.ToString());

        // Must run after the levels and cash are loaded, because SetSliderValues also refreshes
        // the buy icons from them.
        SetSliderValues();

        SetNextUpgradePrices();

        SetHint();
    }

    public void BackToShowRoom()
    {
        // Only the in-memory levels are reset; the saved levels stay, and PullData reloads them.
        currentSpeedUpgradeIndex = 0;
        currentForceUpgradeIndex = 0;
        currentResistanceUpgradeIndex = 0;
    }

    public void SetSliderValues()
    {
        speedSlider.wholeNumbers = true;
        speedSlider.maxValue = maxTopSpeed;
        // Example: a starting speed of 100, a factor of 5 and level 3 give 115. The slider clamps
        // its value to maxValue, so any sum above maxTopSpeed shows as full.
        speedSlider.value = startingTopSpeeds[selectedCarIndex] + (topSpeedUpgFactor * currentSpeedUpgradeIndex);

        forceSlider.wholeNumbers = true;
        forceSlider.maxValue = maxDriveForce;
        forceSlider.value = startingDriveForces[selectedCarIndex] + (driveForceUpgFactor * currentForceUpgradeIndex);

        // Resistance keeps fractions, while speed and force round to whole numbers on the slider.
        resistanceSlider.wholeNumbers = false;
        resistanceSlider.maxValue = maxResistance;
        resistanceSlider.value = startingResistances[selectedCarIndex] + (resistanceUpgFactor * currentResistanceUpgradeIndex); ;

        SetIcons();
    }

    /// <summary>
    /// Chooses each buy button's state. Below the cap with enough cash, it shows the buy sprite and
    /// is enabled; at the cap it is maxed and disabled; otherwise it is unaffordable and disabled.
    /// Cash equal to the price counts as affordable, because the first test is checked first.
    /// </summary>
    public void SetIcons()
    {
        if (currentSpeedUpgradeIndex < maxUpgrades && playerCash >= priceTopSpeed[selectedCarIndex])
        {
            speedBuyImage.sprite = buyImage;
            speedBuyImage.gameObject.GetComponent<Button>().enabled = true;
        }
        else if (currentSpeedUpgradeIndex >= maxUpgrades)
        {
            speedBuyImage.sprite = maxOutImage;
            speedBuyImage.gameObject.GetComponent<Button>().enabled = false;
        }
        else if (playerCash <= priceTopSpeed[selectedCarIndex])
        {
            speedBuyImage.sprite = noBuyImage;
            speedBuyImage.gameObject.GetComponent<Button>().enabled = false;
        }

        if (currentForceUpgradeIndex < maxUpgrades && playerCash >= priceDriveForce[selectedCarIndex])
        {
            forceBuyImage.sprite = buyImage;
            forceBuyImage.gameObject.GetComponent<Button>().enabled = true;
        }
        else if (currentForceUpgradeIndex >= maxUpgrades)
        {
            forceBuyImage.sprite = maxOutImage;
            forceBuyImage.gameObject.GetComponent<Button>().enabled = false;
        }
        else if (playerCash <= priceDriveForce[selectedCarIndex])
        {
            forceBuyImage.sprite = noBuyImage;
            forceBuyImage.gameObject.GetComponent<Button>().enabled = false;
        }

        if (currentResistanceUpgradeIndex < maxUpgrades && playerCash >= priceResistance[selectedCarIndex])
        {
            resistBuyImage.sprite = buyImage;
            resistBuyImage.gameObject.GetComponent<Button>().enabled = true;
        }
        else if (currentResistanceUpgradeIndex >= maxUpgrades)
        {
            resistBuyImage.sprite = maxOutImage;
            resistBuyImage.gameObject.GetComponent<Button>().enabled = false;
        }
        else if (playerCash <= priceResistance[selectedCarIndex])
        {
            resistBuyImage.sprite = noBuyImage;
            resistBuyImage.gameObject.GetComponent<Button>().enabled = false;
        }
    }

    public void SetNextUpgradePrices()
    {
        speedPriceLabel.text = "$" + priceTopSpeed[selectedCarIndex];
        forcePriceLabel.text = "$" + priceDriveForce[selectedCarIndex];
        resistancePriceLabel.text = "$" + priceResistance[selectedCarIndex];
    }

    public void SetHint()
    {
        // Random.Range with ints excludes the upper bound, so the index is always valid; an empty
        // hints array throws on the next line.
        var index = Random.Range(0, hints.Length);
        hintLabel.text = "Hint: " + hints[index];
    }

    public int GetSelectedCarIndex()
    {
        // A missing key gives 0, the first car.
        return PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex");
    }

    public void UpgradeTopSpeed()
    {
        // Same cap and affordability rules as the buy icon.
        if (playerCash >= priceTopSpeed[selectedCarIndex] && currentSpeedUpgradeIndex < maxUpgrades)
        {
            // The new level is saved under the same key that PullData reads, so reopening the
            // screen shows it.
            var newIndex = currentSpeedUpgradeIndex + 1;

            currentSpeedUpgradeIndex++;
            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "SpeedIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + newIndex);
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "SpeedIndex_" + selectedCarIndex.ToString(), newIndex);

            // Coins are deducted from the shared menu balance, copied back to playerCash and
            // saved, which keeps the menu and this screen in step.
            MenuHandlerMainMenu.Instance.playerCoins -= priceTopSpeed[selectedCarIndex];

            playerCash = MenuHandlerMainMenu.Instance.playerCoins;

            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            // Refreshes the sliders and icons; the price labels stay the same because prices do
            // not depend on level.
            SetSliderValues();
        }
    }

    public void UpgradeDriveForce()
    {
        // Same steps as UpgradeTopSpeed, using the force level, price and key.
        if (playerCash >= priceDriveForce[selectedCarIndex] && currentForceUpgradeIndex < maxUpgrades)
        {
            var newIndex = currentForceUpgradeIndex + 1;

            currentForceUpgradeIndex++;
            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "ForceIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + newIndex);
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "ForceIndex_" + selectedCarIndex.ToString(), newIndex);

            MenuHandlerMainMenu.Instance.playerCoins -= priceDriveForce[selectedCarIndex];

            playerCash = MenuHandlerMainMenu.Instance.playerCoins;

            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            SetSliderValues();
        }
    }

    public void UpgradeResistance()
    {
        // Same steps as UpgradeTopSpeed, using the resistance level, price and key.
        if (playerCash >= priceResistance[selectedCarIndex] && currentResistanceUpgradeIndex < maxUpgrades)
        {
            var newIndex = currentResistanceUpgradeIndex + 1;

            currentResistanceUpgradeIndex++;
            Debug.Log(VehicleList.Instance.getPrefsPrefix() + "ResistIndex_" + selectedCarIndex.ToString() + ", upgIndex: " + newIndex);
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "ResistIndex_" + selectedCarIndex.ToString(), newIndex);

            MenuHandlerMainMenu.Instance.playerCoins -= priceResistance[selectedCarIndex];

            playerCash = MenuHandlerMainMenu.Instance.playerCoins;

            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCash);

            SetSliderValues();
        }
    }

    /// <summary>
    /// Stores each stat as its starting value plus factor times level under the car's ...Value_
    /// keys. These sums are not clamped to the max fields the sliders use.
    /// </summary>
    public void SaveDataForSelectedVehicle()
    {
        var finalTopSpeed = startingTopSpeeds[selectedCarIndex] + (topSpeedUpgFactor * currentSpeedUpgradeIndex);
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "SpeedValue_" + selectedCarIndex.ToString(), finalTopSpeed);

        var finalDriveForce = startingDriveForces[selectedCarIndex] + (driveForceUpgFactor * currentForceUpgradeIndex);
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "ForceValue_" + selectedCarIndex.ToString(), finalDriveForce);

        var finalResistance = startingResistances[selectedCarIndex] + (resistanceUpgFactor * currentResistanceUpgradeIndex);
        PlayerPrefs.SetFloat(VehicleList.Instance.getPrefsPrefix() + "ResistValue_" + selectedCarIndex.ToString(), finalResistance);

        Debug.Log("Setting " + finalTopSpeed + " top speed, " + finalDriveForce + " drive force, " + finalResistance + " resistance FINAL values...");
    }
}
