/*
 * Drives scene loading behind a loading screen and handles pause, mute, quality and
 * interstitial-ad requests. OpenLevel, NextLevel and GoToMainMenu start an async load with
 * activation held back and show the loading screen. Update then fills the bar and releases
 * activation. The chosen level name is stored in PlayerPrefs under "LoadingLevel", which Restart,
 * NextLevel and LevelSelector read back. Pause, Mute and Unmute share firstVolume, so Resume
 * restores whatever the last of them recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelLoader : MonoBehaviour
{

    public GameObject LoadingScreen;
    public Text percent;
    public Image loadingBar;

    /// <summary>
    /// Seconds accumulated since the bar reached full, used as the activation timeout.
    /// </summary>
    float wait_limit;
    public AsyncOperation sceneLoadingOperation;
    float firstVolume;
    // Use this for initialization
    void Start() {

        loadingBar.fillAmount = 0;
        Time.timeScale = 1;


        // Assigning the property to itself runs its setter with the stored value.
        Database.Instance.QualityLevel = Database.Instance.QualityLevel;

        
            if (Database.Instance.ADSEnabled)
            {
                Admob.Instance.RequestInterstitial();
            }
    }
    private void Update()
    {
        if (LoadingScreen.active)
        {
            if (loadingBar.fillAmount <= 1)
            {
                // Adds the operation's progress every frame rather than copying it, so the bar
                // fills in a few frames even while progress is low.
                loadingBar.fillAmount += sceneLoadingOperation.progress;
            }

            if (loadingBar.fillAmount == 1)
            {
                wait_limit += Time.deltaTime;

                // After seven seconds on a full bar, the scene activates regardless of CheckAds.
                if (wait_limit > 7)
                {
                    sceneLoadingOperation.allowSceneActivation = true;
                }
                else
                {

                    sceneLoadingOperation.allowSceneActivation = CheckAds();

                }

                if (sceneLoadingOperation.allowSceneActivation == true)
                {
                }
            }

            // Scales by 99, so a full bar shows "99", never "100".
            percent.text = ((loadingBar.fillAmount * 99).ToString("f0"));


        }
    }


    private bool CheckAds()
    {
        return true;
    }

    private void ShowAds()
    {
    }

    private string GetScene(string level)
    {
        // Any level name containing "FunMap" loads one scene; every other name loads the other.
        if (level.Contains("FunMap"))
        {
            return "MEGA UPDATE";
        }
        else if (level.Contains("FreeMap"))
        {
            return "1-ASIL BOLUM";
        }
        
            return "1-ASIL BOLUM";
    }
    public void OpenLevel(string level)
    {
      
        // Stored before loading so Restart, NextLevel and LevelSelector in the new scene can read
        // it.
        PlayerPrefs.SetString("LoadingLevel", level);
        sceneLoadingOperation = SceneManager.LoadSceneAsync(GetScene(level));
        // Held back here so Update decides when the scene appears.
        sceneLoadingOperation.allowSceneActivation = false;

        if (Database.Instance.ADSEnabled)
        {
            Admob.Instance.ShowInterstitial();

        }

        LoadingScreen.SetActive(true);
        
    }

    public void Restart()
    {
        // Resets volume and speed so a restart from a paused state plays normally.
        Unmute();
        Time.timeScale = 1;
        OpenLevel(PlayerPrefs.GetString("LoadingLevel"));
    }
    public void NextLevel()
    {

        int index = GameConfigs.GetLevelID(PlayerPrefs.GetString("LoadingLevel"));
        index++;
        
        // Index 0 after incrementing means the lookup gave -1, so nothing is opened.
        if (index != 0 && index < GameConfigs.Levels.Length&& Database.Instance.CheckLevel(GameConfigs.Levels[index]))
        {
            OpenLevel(GameConfigs.Levels[index]);
           

        }
        // Runs even when no next level was opened.
        if (Database.Instance.ADSEnabled)
        {
            Admob.Instance.ShowInterstitial();

        }
    }


    public string GetMainMenuScene()
    {
        
            return GameConfigs.MainMenuScene;
        
    }
    public void GoToMainMenu()
    {
        sceneLoadingOperation = SceneManager.LoadSceneAsync(GetMainMenuScene());
        sceneLoadingOperation.allowSceneActivation = false;
        LoadingScreen.SetActive(true);


        if (Database.Instance.ADSEnabled)
        {
            Admob.Instance.ShowInterstitial();

        }
        
    }


   

    public void SetQuality(int index)
    {

        
       
        Database.Instance.QualityLevel = index;
      

    }
    public void Pause()
    {
        Time.timeScale = 0;
        // Saves the volume so Resume can restore it.
        firstVolume = AudioListener.volume;
        AudioListener.volume = 0;
    }
    public void Resume()
    {
        Time.timeScale = 1;
        AudioListener.volume = firstVolume;
        if (Database.Instance.ADSEnabled)
        {
            Admob.Instance.ShowInterstitial();

        }
       
    }
    public void Mute()
    {
        
        AudioListener.volume = 0;
        // Also clears the saved volume, so a later Resume keeps audio silent.
        firstVolume = 0;
    }
    public void Unmute()
    {
        
        AudioListener.volume = 1;
        firstVolume = 1;
    }
}
