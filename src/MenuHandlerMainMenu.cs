/*
 * Runs the main menu: it loads saved coins and mute state, keeps the coin label current, opens and
 * closes the menu panels, stores the chosen car and level, and loads the game scene after an ad.
 * Choices persist through PlayerPrefs under keys prefixed by
 * VehicleList.Instance.getPrefsPrefix(), which the game scene reads back. EnableMenu shows one
 * panel from a fixed set by hiding the rest, while options, graphics, exit, showroom and upgrade
 * panels are toggled on their own bool flags. Scene loads ask AdManager for an interstitial and
 * wait one second before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Prime31;

public class MenuHandlerMainMenu : MonoBehaviour {


    private static MenuHandlerMainMenu _Instance;


    public int playerCoins;
    public Text coinsLabel;
    public GameObject selectedLevel;

    public Text selectedLevelTitle;
    public Text playerStatsHeader;

    public GameObject backgroundMenu;
    public GameObject entranceMenu;
    public GameObject optionsMenu;
    public GameObject exitMenu;
    public GameObject graphicsMenu;
    public GameObject gameTypeMenu;
    public GameObject selectVehicleMenu;
    public GameObject showroom;
    public GameObject upgradeMenu;
    public GameObject upgraderoom;
    public GameObject freeRideStagesMenu;
    public GameObject parkingStagesMenu;
    public GameObject getCoinsMenu;
    public GameObject loadingMenu;
    public GameObject loadingMenuMP;
    public GameObject achievementsMenu;
    public GameObject logoTitle;
    public GameObject unlockMenu;
    public GameObject customLeaderboard;

    public bool optionsMenuOn = false;
    public bool exitMenuOn = false;
    public bool graphicsMenuOn = false;
    public bool showroomMenuOn = false;
    public bool upgradeMenuOn = false;

    public bool soundsOn;

    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    public AudioSource musicSource;

    public bool isLoggedInGoogle;
    public GPGSEventListener gpgEvents;

    /// <summary>
    /// Lazily finds and caches the scene's instance; returns null while none exists.
    /// </summary>
    public static MenuHandlerMainMenu Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MenuHandlerMainMenu>();
            }
            return _Instance;
        }
    }



    void Start()
    {
        isLoggedInGoogle = true;
        Time.timeScale = 1;
		Application.targetFrameRate = 60;

        // GetInt returns 0 for a missing key, so a new player starts with 0 coins, and the key is
        // then written so later reads find it.
        playerCoins = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins");

        if (!PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins"))
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", 0);
        }

        // A first run stores sound as on, which keeps EnableSound's plain GetInt from reading the
        // missing-key default of 0. Only an existing key changes volume and sprite.
        if (!PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume"))
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume", 1);
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume") == 0)
            {
                AudioListener.volume = 0;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
            else
            {
                AudioListener.volume = 1;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
        }
    }


    void Update()
    {

        // Runs every frame, but the label text is only reassigned when the coin count differs from
        // what it shows.
        DisplayingGUI();

        // Escape is ignored while the showroom is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !showroomMenuOn)
        {


            StartCoroutine(ShowExitDelayed());
        }

    }

    /// <summary>
    /// Hides the entrance panel, waits a moment, then shows the exit panel through EnableMenu. This
    /// path leaves exitMenuOn unchanged, so ExitMenu's toggle still goes by its previous value.
    /// </summary>
    IEnumerator ShowExitDelayed()
    {
        entranceMenu.SetActive(false);
        yield return new WaitForSeconds(0.001F);

        EnableMenu(exitMenu);

    }



    /// <summary>
    /// Hides twelve listed panels, then shows activeMenu, so the chosen one is the only listed
    /// panel left on. Background, showroom, upgrade room, logo and the other panels are not
    /// touched. A null argument throws when SetActive is called on it.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {

        entranceMenu.SetActive(false);
        optionsMenu.SetActive(false);
        graphicsMenu.SetActive(false);
        gameTypeMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);
        freeRideStagesMenu.SetActive(false);
        parkingStagesMenu.SetActive(false);
        getCoinsMenu.SetActive(false);
        loadingMenu.SetActive(false);
        achievementsMenu.SetActive(false);
        exitMenu.SetActive(false);
        upgradeMenu.SetActive(false);

        activeMenu.SetActive(true);

    }


    /// <summary>
    /// Options and graphics panels exclude each other: opening either closes the other and clears
    /// its flag.
    /// </summary>
    public void OptionsMenu()
    {

        if (!optionsMenuOn)
        {
            optionsMenu.SetActive(true);
            optionsMenuOn = true;

            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }


        else
        {
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }

    }



    public void ExitMenu()
    {

        if (!exitMenuOn)
        {
            exitMenu.SetActive(true);
            exitMenuOn = true;
        }


        else
        {
            exitMenu.SetActive(false);
            exitMenuOn = false;
        }

    }


    /// <summary>
    /// The logo title is hidden while the graphics panel is open and shown again when it closes.
    /// </summary>
    public void GraphicsMenu()
    {
        if (!graphicsMenuOn)
        {
            logoTitle.SetActive(false);
            graphicsMenu.SetActive(true);
            graphicsMenuOn = true;

            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }

        else
        {
            logoTitle.SetActive(true);
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
    }





    // -----------------------------------------------------------
    //  Sound Stuff
    // -----------------------------------------------------------
    public void EnableSound()
    {
        if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume", 1);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        else
        {
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume", 0);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
    }


    public void EnableBackground()
    {
        backgroundMenu.SetActive(true);

    }


    public void DisableBackground()
    {
        backgroundMenu.SetActive(false);

    }



    /// <summary>
    /// Opening spawns a car through Showroom.Instance.SpawnCar; closing only hides the room.
    /// UpgradeMenu works the same way on the upgrade room.
    /// </summary>
    public void ShowroomMenu()
    {
        if (!showroomMenuOn)
        {
            showroom.SetActive(true);
            showroomMenuOn = true;
            Showroom.Instance.SpawnCar();

        }
        else
        {
            showroom.SetActive(false);
            showroomMenuOn = false;

        }

    }


    public void UpgradeMenu()
    {
        if (!upgradeMenuOn)
        {
            upgraderoom.SetActive(true);
            upgradeMenuOn = true;
            Showroom.Instance.SpawnCar();
        }
        else
        {
            upgraderoom.SetActive(false);
            upgradeMenuOn = false;

        }

    }

    public void SelectCar(int carIndex)
    {

        PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex", carIndex);

    }

    /// <summary>
    /// Writes the same level string under both SceneIndex and SelectedLevelGameObjectName.
    /// </summary>
    public void SelectScene(string selectedLevelIndex)
    {

        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", selectedLevelIndex);
        SetLevelStringName(selectedLevelIndex);
    }

    /// <summary>
    /// Half a second in, shows an interstitial only while AdManager's object is active in the
    /// hierarchy.
    /// </summary>
    IEnumerator showAdDelayed()
    {
        yield return new WaitForSeconds(0.5f);

        if (AdManager.I.gameObject.activeInHierarchy)
        {
            AdManager.I.DisplayInterstitial();
        }


    }

    public void SetLevelStringName(string name)
    {

        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", name);
    }

    public void StartScene()
    {

        StartCoroutine(startSceneDelayed("GameSceneSP_Speed"));

    }



    /// <summary>
    /// Requests an interstitial at once, then loads after one second.
    /// </summary>
    IEnumerator startSceneDelayed(string selectedLevelName)
    {
        AdManager.I.DisplayInterstitial();
        yield return new WaitForSeconds(1F);
        Application.LoadLevel(selectedLevelName);



    }

    public void DisplayingGUI()
    {

        if (coinsLabel.text != playerCoins.ToString())
        {
            coinsLabel.text = playerCoins.ToString();
        }





    }

    /// <summary>
    /// Indices point into the project's quality level list; these three buttons use 1 to 3 and
    /// never level 0.
    /// </summary>
    public void LowGraphics()
    {
        QualitySettings.SetQualityLevel(1);
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(2);
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(3);
    }

    /// <summary>
    /// A successful result adds 1500 coins and saves them, e.g. 200 becomes 1700; a failed one
    /// changes nothing.
    /// </summary>
    public void EarnVirtualItem(bool successful)
    {
        // earn the virtual item
        if (successful)
        {
            playerCoins += 1500;
            PlayerPrefs.SetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerCoins", playerCoins);
        }

        else
        {

        }

    }





    public void Exit()
    {

        Application.Quit();
    }


    public void OpenURL(string mgURL)
    {
        Application.OpenURL(mgURL);
    }


    /// <summary>
    /// With 3 levels unlocked this selects "Level 4" and loads GameScene.
    /// </summary>
    public void MenuNextLevel()
    {
      
        int currentLevel = MenuLevelManager.I.unlockedLevelCount+1;

        string levelString = "Level " + currentLevel.ToString();

        SelectScene(levelString);

        // With startSceneDelayed's own request, AdManager is asked for an interstitial twice, at 0
        // and 0.5 seconds.
        StartCoroutine(showAdDelayed());
        StartCoroutine(startSceneDelayed("GameScene"));
    }


    public void LoadFreeDrive()
    {

        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", "FreeDrive");
        SetLevelStringName("FreeDrive");

        StartCoroutine(showAdDelayed());
        StartCoroutine(startSceneDelayed("FreeDrive"));
    }

    /// <summary>
    /// An index outside MPLevelManager.I.mpLevels throws before the labels or selectedLevelIndex
    /// change.
    /// </summary>
    public void SetSelectedLevel(int levelIndex)
    {
        selectedLevel = MPLevelManager.I.mpLevels[levelIndex];

        selectedLevelTitle.text = "LEVEL: " + selectedLevel.gameObject.name;
        playerStatsHeader.text = "PLAYER STATS: " + selectedLevel.gameObject.name;
        MPLevelManager.I.selectedLevelIndex = levelIndex;
    }

}
