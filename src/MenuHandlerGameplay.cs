/*
 * Runs the in-race interface: it sets the starting time scale, restores the saved mute state,
 * switches the HUD, options and exit panels, pauses and resumes play, and leaves the scene to
 * restart, go to the next level or return to the main menu. Saved values go through PlayerPrefs
 * under keys prefixed by VehicleList.Instance.getPrefsPrefix(). Pausing changes Time.timeScale and
 * switches off every AudioSource that lacks a Soundtracks component, so soundtrack players keep
 * sounding. Scene changes hide the banner, ask AdManager for an interstitial, then load from a
 * coroutine after a one-second wait.
 */
using UnityEngine;
using System.Collections;

public class MenuHandlerGameplay : MonoBehaviour {

    private static MenuHandlerGameplay _Instance;
    public JSON_CrossPromo[] CrossPromos;

    public UnityEngine.UI.Slider totalEnergyBar;
    public UnityEngine.UI.Slider totalHPBar;

    public UnityEngine.UI.Text totalPointsLabel;

    public Animator overSpeedBar;
    public UnityEngine.UI.Text coinsNumberLabel;
    public UnityEngine.UI.Text ringsNumberLabel;

    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;
    public GameObject gamewinCanvas;
    public GameObject loadingCanvas;
    public GameObject exitMenu;

    public AudioClip batterySFX;
    public AudioClip coinsSFX;
    public AudioClip lowBatterySFX;
    public AudioClip crashSFX;
    public AudioClip blastSFX;

    public GameObject optionsMenu;
    public UnityEngine.UI.Image soundSprite;

    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    public bool optionsMenuOn = false;
    public bool exitMenuOn = false;
    public bool soundsOn;

    public GameObject lostPointsLabel;

    public GameObject[] disabledOnWeb;


    /// <summary>
    /// Finds the scene's instance on first use and caches it in _Instance; while none exists it
    /// returns null and searches again on each access.
    /// </summary>
    public static MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
            {

                _Instance = FindObjectOfType<MenuHandlerGameplay>();

            }

            return _Instance;
        }
    }

    void Start()
    {

        // GameManager.I supplies the normal speed only when an object named GameManagers is in the
        // scene; otherwise play runs at real time. OptionsMenu repeats this check on close.
        if (GameObject.Find("GameManagers"))
		{
			Time.timeScale = GameManager.I.globalTimeScale;
		}
		else
		{
		   Time.timeScale = 1;
		}
		        


        // With no saved key, sound counts as on but the listener volume and button sprite are left
        // as they are; a stored 0 mutes and any other value unmutes.
        if (!PlayerPrefs.HasKey(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume"))
        {
           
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

    /// <summary>
    /// A null argument means back to play: only the options panel is hidden and the HUD shown.
    /// Otherwise the options, loading, exit and HUD panels are all hidden first, so the chosen
    /// panel ends up the only one of them showing.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
            gameplayCanvas.SetActive(true);
            return;
        }



        optionsMenu.SetActive(false);
        loadingCanvas.SetActive(false);
        exitMenu.SetActive(false);
        gameplayCanvas.SetActive(false);

        activeMenu.SetActive(true);
    }



    /// <summary>
    /// NextLevel starts this beside a one-second scene load, so the ad request at half a second
    /// comes before the load.
    /// </summary>
    IEnumerator showAdDelayed()
    {

        yield return new WaitForSeconds(0.5f);

        AdManager.I.DisplayInterstitial();


    }


    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.I.inGame)
        {
            StartCoroutine(ShowQuitDelayed());
        }



    }

    IEnumerator ShowExitDelayed()
    {


        yield return new WaitForSeconds(0.2F);
        EnableMenu(exitMenu);

    }

    IEnumerator ShowQuitDelayed()
    {

        yield return new WaitForSeconds(1f);
        GameManager.I.EndGame("Fail");

    }


    public void DisableMenu(GameObject activeMenu)
    {

        activeMenu.SetActive(false);

    }

    /// <summary>
    /// UnFreezeGame undoes both the zero time scale and the disabled audio.
    /// </summary>
    public void FreezeGame()
    {

        AudioSource[] allSounds = GameObject.FindObjectsOfType<AudioSource>();

        // Pause game
        Time.timeScale = 0;

        foreach (AudioSource audio in allSounds)
        {
            if (audio.GetComponent<Soundtracks>() == null)
            {
                audio.enabled = false;
            }

        }
    }

    /// <summary>
    /// Restores GameManager.I.globalTimeScale without checking for a GameManagers object, and
    /// clears optionsMenuOn so the next OptionsMenu call opens the panel again.
    /// </summary>
    public void UnFreezeGame()
    {
        AudioSource[] allSounds = GameObject.FindObjectsOfType<AudioSource>();

        // Resume game
        Time.timeScale = GameManager.I.globalTimeScale;

        foreach (AudioSource audio in allSounds)
        {
           
            if (audio.GetComponent<Soundtracks>() == null)
            {
                audio.enabled = true;
            }

        }

        optionsMenuOn = false;
    }

    /// <summary>
    /// Toggles on optionsMenuOn. Opening sets the time scale to 1, not 0, so play keeps running
    /// while non-soundtrack audio is silenced; closing shows the HUD, picks the scale the same way
    /// Start does and turns that audio back on.
    /// </summary>
    public void OptionsMenu()
    {
        AudioSource[] allSounds = GameObject.FindObjectsOfType<AudioSource>();

        if (!optionsMenuOn)
        {
            EnableMenu(optionsMenu);

            Time.timeScale = 1;
            optionsMenuOn = true;

            foreach (AudioSource audio in allSounds)
            {
                if (audio.GetComponent<Soundtracks>() == null)
                {
                    audio.enabled = false;
                }

            }

        }
        else
        {
            EnableMenu(null);
            if (GameObject.Find("GameManagers"))
            {
                Time.timeScale = GameManager.I.globalTimeScale;
            }
            else
            {
                Time.timeScale = 1;
            }
            
            optionsMenu.SetActive(false);
            optionsMenuOn = false;

            foreach (AudioSource audio in allSounds)
            {
                if (audio.GetComponent<Soundtracks>() == null)
                {
                    audio.enabled = true;
                }

            }


        }
    }





    // -----------------------------------------------------------
    //  Sound Stuff
    // -----------------------------------------------------------
    public void EnableSound()
    {
        // The default of 1 makes a missing key count as on, so the first press mutes. Each press
        // flips the stored value between 0 and 1 and updates volume, sprite and soundsOn together.
        if (PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "PlayerVolume", 1) == 0)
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

    /// <summary>
    /// Moves the Player-tagged object to the position and rotation of the scene's
    /// SceneVehicleSpawner.
    /// </summary>
    public void ResetCar()
    {
        SceneVehicleSpawner start = GameObject.FindObjectOfType<SceneVehicleSpawner>();

        GameObject.FindGameObjectWithTag("Player").gameObject.transform.position = start.transform.position;
        GameObject.FindGameObjectWithTag("Player").gameObject.transform.rotation = start.transform.rotation;


    }


    public void RestartScene()
    {
        AdManager.I.HideBanner();

        StartCoroutine(RestartSceneDelayed());
    }

    IEnumerator RestartSceneDelayed()
    {
        AdManager.I.DisplayInterstitial();
        // WaitForSeconds runs on scaled time, so while the time scale is 0 this wait and the
        // reload after it do not finish.
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void MainMenu()
    {
        AdManager.I.HideBanner();

        StartCoroutine(MainMenuDelayed());
    }

    IEnumerator MainMenuDelayed()
    {
        AdManager.I.DisplayInterstitial();
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("MainMenu");
    }


    public void OpenURL(string mgURL)
    {
        Application.OpenURL(mgURL);
    }


    public void Exit()
    {

        Application.Quit();
    }


    /// <summary>
    /// For a current level named "Level 3", ParseLevelData gives 3, so "Level 4" is saved under
    /// both SceneIndex and SelectedLevelGameObjectName and GameSceneSP_Speed loads one second
    /// later.
    /// </summary>
    public void NextLevel()
    {

        AdManager.I.HideBanner();

        int currentLevel = ParseLevelData() + 1;

        string levelString = "Level " + currentLevel.ToString();

        Debug.Log(levelString);

        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SceneIndex", levelString);

        StartCoroutine(showAdDelayed());
        SetLevelStringName(levelString);
        StartCoroutine(startSceneDelayed("GameSceneSP_Speed"));
    }

    public void SetLevelStringName(string name)
    {

        PlayerPrefs.SetString(VehicleList.Instance.getPrefsPrefix() + "SelectedLevelGameObjectName", name);
    }





    IEnumerator startHomeDelayed() {

        yield return new WaitForSeconds(1F);

        Application.LoadLevel(0);
      

    }

    IEnumerator startSceneDelayed(string selectedLevelName)
    {
      
        yield return new WaitForSeconds(1F);
        Application.LoadLevel(selectedLevelName);


    }

    /// <summary>
    /// Takes the second space-separated word of SimulatorManager.I.currentLevelName as the number:
    /// "Level 12" gives 12. A name with no space throws IndexOutOfRangeException; a non-numeric
    /// second word throws FormatException.
    /// </summary>
    public int ParseLevelData()
    {

        string selectedLevelNameString = SimulatorManager.I.currentLevelName;
        string[] arrayString = selectedLevelNameString.Split(' ');

        int selectedLevelNumber = int.Parse(arrayString[1]);

        return selectedLevelNumber;

    }


    void DisableForWeb()
    {

        foreach (GameObject go in disabledOnWeb)
        {
            go.SetActive(false);
        }

    }

}
