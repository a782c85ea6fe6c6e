/*
 * Drives the menu scene. On first launch it seeds default settings, then restores the mute and
 * volume state, requests ads unless they were removed, wires the level buttons and locks every
 * level past the completed count. Every frame, Update writes the slider and toggle back to
 * PlayerPrefs and applies the volume, so settings persist without a save step. Language buttons
 * store an index from 0 to 6 under "Language", and CheckLanguage disables the button for the
 * current language. Level buttons hide the banner and load scenes named by number; menu navigation
 * and quitting may show an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelSelect :MonoBehaviour
{

	public Button EnglishButton;
	public Button RussianButton;
	public Button SpanishButton;
	public Button GermanButton;
	public Button ItalianButton;
	public Button ChineseButton;
	public Button JapanButton;

	public Slider music;
	public Toggle mute;

	public GameObject settingsMenu;
	public GameObject mainMenu;
	/// <summary>
	/// Start binds each of these to the OpenNLvl method with the same number; lvl2 onward start
	/// locked until LevelUnlockCheck opens them.
	/// </summary>
	public Button lvl1, lvl2,lvl3, lvl4,lvl5,lvl6,lvl7,lvl8,lvl9, lvl10;

	/// <summary>
	/// Taken from this same GameObject in Start; its methods are only called while "AdsRemoved" is
	/// 0.
	/// </summary>
	private AdmobControl admob;
	/// <summary>
	/// Although public, Start overwrites it with the AudioSource on this GameObject, so an
	/// Inspector assignment is replaced.
	/// </summary>
	public AudioSource m_AudioSource;
    // Start is called before the first frame update
    void Start()
    {
        // Every language button is enabled first; CheckLanguage below then disables the one
        // matching the stored language.
        EnglishButton.interactable = true;
        RussianButton.interactable = true;
        SpanishButton.interactable = true;
        GermanButton.interactable = true;
        ItalianButton.interactable = true;
        ChineseButton.interactable = true;
        JapanButton.interactable = true;

        m_AudioSource = GetComponent<AudioSource>();
        // Reset to off before the stored "Mute" is read; it is turned back on below only when that
        // value is 1.
        mute.isOn = false;

        // PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs only when "First"
        // was never set (or prefs were cleared). It seeds English, half volume and unmuted, then
        // sets "First" to 1 so it does not repeat.
        if (PlayerPrefs.GetInt("First") == 0)
        {
        	PlayerPrefs.SetInt("Language", 0);
            PlayerPrefs.SetInt("First", 1);
            PlayerPrefs.SetFloat("Music", 0.5f);
            m_AudioSource.volume = 0.5f;
            PlayerPrefs.SetInt("Mute", 0);
           
        }

        CheckLanguage();

        // Mute wins over the volume level: the source is silenced whatever "Music" holds.
        if(PlayerPrefs.GetInt("Mute")==1)
        {
        	mute.isOn = true;
        	m_AudioSource.volume = 0f;
        }

        // The slider shows the stored level; from here on Update copies the slider value back into
        // "Music" every frame.
        music.value = PlayerPrefs.GetFloat("Music");

        settingsMenu.SetActive(false);

       admob = GetComponent<AdmobControl>();

      // A missing "AdsRemoved" key reads as 0, so ads are requested unless it was explicitly set
      // to something else.
      if (PlayerPrefs.GetInt("AdsRemoved") == 0)
        {
            admob.RequestBanner();
            admob.RequestInterstitial();
        }

            mainMenu.SetActive(true);

            lvl1.onClick.AddListener(Open1Lvl);
            lvl2.onClick.AddListener(Open2Lvl);
            lvl3.onClick.AddListener(Open3Lvl);
            lvl4.onClick.AddListener(Open4Lvl);
            lvl5.onClick.AddListener(Open5Lvl);
            lvl6.onClick.AddListener(Open6Lvl);
            lvl7.onClick.AddListener(Open7Lvl);
            lvl8.onClick.AddListener(Open8Lvl);
            lvl9.onClick.AddListener(Open9Lvl);
            lvl10.onClick.AddListener(Open10Lvl);

        // Levels 2 to 10 are locked before LevelUnlockCheck re-enables the allowed ones; level 1
        // is never locked here.
        lvl2.interactable = false;
        lvl3.interactable = false;
        lvl4.interactable = false;
        lvl5.interactable = false;
        lvl6.interactable = false;
        lvl7.interactable = false;
        lvl8.interactable = false;
        lvl9.interactable = false;
        lvl10.interactable = false;

            LevelUnlockCheck();
        
    }

    // Update is called once per frame
    void Update()
    {
    	// The slider is saved even while muted, so unmuting restores the last level. Example:
    	// slider 0.7 with mute on gives volume 0 and "Music" 0.7; turning mute off gives volume
    	// 0.7 on the next frame.
    	PlayerPrefs.SetFloat("Music", music.value);
    	if(mute.isOn)
    	{
    		PlayerPrefs.SetInt("Mute", 1);
    		m_AudioSource.volume = 0f;
    	}
    	else
    	{
    		PlayerPrefs.SetInt("Mute", 0);
    		m_AudioSource.volume = PlayerPrefs.GetFloat("Music");
    	}
    }

    /// <summary>
    /// A button is non-interactable only when its index equals "Language": 0 English, 1 Russian, 2
    /// Spanish, 3 German, 4 Italian, 5 Chinese, 6 Japan. A value outside 0 to 6 leaves all seven
    /// enabled.
    /// </summary>
    public void CheckLanguage()
    {
        if (PlayerPrefs.GetInt("Language") == 0)
        {
           EnglishButton.interactable = false;
        }
        else
        {
            EnglishButton.interactable = true;
        }

        if (PlayerPrefs.GetInt("Language") == 1)
        {
            RussianButton.interactable = false;
        }
        else
        {
            RussianButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("Language") == 2)
        {
            SpanishButton.interactable = false;
        }
        else
        {
            SpanishButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("Language") == 3)
        {
            GermanButton.interactable = false;
        }
        else
        {
            GermanButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("Language") == 4)
        {
            ItalianButton.interactable = false;
        }
        else
        {
            ItalianButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("Language") == 5)
        {
            ChineseButton.interactable = false;
        }
        else
        {
            ChineseButton.interactable = true;
        }
        if (PlayerPrefs.GetInt("Language") == 6)
        {
            JapanButton.interactable = false;
        }
        else
        {
            JapanButton.interactable = true;
        }
    }

    /// <summary>
    /// Each setter writes its index and refreshes the buttons at once; on-screen text follows
    /// through TranslateScript, which polls "Language" every 4 seconds.
    /// </summary>
    public void SetEnglish()
    {
    	PlayerPrefs.SetInt("Language", 0);
    	CheckLanguage();
    }

    public void SetRussian()
    {
        PlayerPrefs.SetInt("Language", 1);
        CheckLanguage();
    }
    public void SetSpanish()
    {
        PlayerPrefs.SetInt("Language", 2);
        CheckLanguage();
    }
    public void SetGerman()
    {
        PlayerPrefs.SetInt("Language", 3);
        CheckLanguage();
    }
    public void SetItalian()
    {
        PlayerPrefs.SetInt("Language", 4);
        CheckLanguage();
    }
    public void SetChinese()
    {
        PlayerPrefs.SetInt("Language", 5);
        CheckLanguage();
    }
    public void SetJapan()
    {
        PlayerPrefs.SetInt("Language", 6);
        CheckLanguage();
    }

    /// <summary>
    /// Opens an external store page through the platform's URL handler.
    /// </summary>
    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Publisher");
    }

    public void VoteTheApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.samplegame");
    }

    /// <summary>
    /// The thresholds add up. With "CompletedLevels" = 3, levels 2, 3 and 4 become interactable and
    /// 5 to 10 stay locked. It only ever enables buttons, so it depends on Start locking them
    /// first.
    /// </summary>
    void LevelUnlockCheck()
    {
        if (PlayerPrefs.GetInt("CompletedLevels") >= 1)
        {
            lvl2.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 2)
        {
            lvl3.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 3)
        {
            lvl4.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 4)
        {
            lvl5.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 5)
        {
            lvl6.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 6)
        {
            lvl7.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 7)
        {
            lvl8.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 8)
        {
            lvl9.interactable = true;
        }

        if (PlayerPrefs.GetInt("CompletedLevels") >= 9)
        {
            lvl10.interactable = true;
        }
    }

    /// <summary>
    /// Public so it can be bound to UI as well as called by the level loaders; it does nothing once
    /// ads are removed.
    /// </summary>
    public void HideBanner()
    {
        if (PlayerPrefs.GetInt("AdsRemoved") == 0)
        {
            admob.HideBanner();
        }
    }

    /// <summary>
    /// Shared by GoToMainMenu, CloseSettings and Quit; skipped when ads are removed.
    /// </summary>
    void ShowInterstitialAd()
    {
        if (PlayerPrefs.GetInt("AdsRemoved") == 0)
        {
            admob.ShowInterstitialAd();
        }
    }
    //Level 1
    public void Open1Lvl()
    {
        // The banner is hidden before LoadScene replaces this scene. Scene names are the level
        // numbers as strings, so the build settings must contain scenes named "1" to "10".
        HideBanner();
        SceneManager.LoadScene("1");
    }

    //Level 2
    public void Open2Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("2");
    }

    //Level 3
    public void Open3Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("3");
    }

    //Level 4
    public void Open4Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("4");
    }

    //Level 5
    public void Open5Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("5");
    }

    //Level 6
    public void Open6Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("6");
    }

    //Level 7
    public void Open7Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("7");
    }

    //Level 8
    public void Open8Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("8");
    }

    //Level 9
    public void Open9Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("9");
    }

    //Level 10
    public void Open10Lvl()
    {
        HideBanner();
        SceneManager.LoadScene("10");
    }

    /// <summary>
    /// The level list is reached by deactivating mainMenu in OpenLevelSelect; this reverses that,
    /// possibly after an interstitial.
    /// </summary>
    public void GoToMainMenu()
    {
        ShowInterstitialAd();
        mainMenu.SetActive(true);
    }

    public void OpenLevelSelect()
    {
        mainMenu.SetActive(false);
    }

    public void OpenSettings()
    {
        settingsMenu.SetActive(true);
    }

    public void CloseSettings()
    {
        settingsMenu.SetActive(false);
        // Re-syncs the language buttons when leaving settings, before the optional interstitial.
        CheckLanguage();
        ShowInterstitialAd();
    }
    public void Quit()
    {
        ShowInterstitialAd();
        // Application.Quit has no effect in the editor; in a player it runs right after the
        // interstitial is requested.
        Application.Quit();
    }
}
