/*
 * Runs one timed level with enemies. It picks the starting weapon, sets the time limit and enemy
 * count for LockingManagement.LevelNumber, spawns the enemies and drives a panel state machine
 * from Update. PanelName is the shared state: UI buttons and the WaitFroWhile coroutine write it,
 * and the Update switch shows the matching panel, runs the timer only during gameplay and freezes
 * time on game over or level complete. Awake sets Time.timeScale to 1 and Start sets it to 0, so
 * play stays frozen until ClickHereToContinue. Ads come from Unity Ads when ready and otherwise
 * from GoogleMobileAdsScript, which is asked for a new ad after each show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EasyRoads3D;
using UnityEngine.Advertisements;

public class GameMaster : MonoBehaviour
{
    public GameObject GamePlayPanel;
    public GameObject PausePanel;
    public GameObject GameOverPanel;
    public GameObject LevelCompletPanel;
    public GameObject Instructions;
    public GameObject LoadingSplash;
    /// <summary>
    /// Read by the Update switch, which handles "GamePlayPanel", "PausePanel", "GameOverPanel",
    /// "LevelCompletPanel" and "Waiting"; any other string leaves every panel as it is.
    /// </summary>
    public string PanelName;

    public int LevelNo;

    public GameObject Enemy;
    /// <summary>
    /// Sets how many enemies Start spawns and is the count the win check waits to see reach zero.
    /// Levels 8, 11 to 15 and 20 do not set it, so the Inspector value applies there.
    /// </summary>
    public int totalEnemy;
    public Text enemyLeft;

    /// <summary>
    /// Enemy spawn markers. Start uses entries 0 to totalEnemy-1, so the array must hold at least
    /// totalEnemy elements.
    /// </summary>
    public GameObject[] Levels;

    public Text TimerTex;
    /// <summary>
    /// Seconds remaining, counted down only while PanelName is "GamePlayPanel". Below zero with
    /// enemies left, the level is lost.
    /// </summary>
    public float TimeLeft;

    // player health
    public Text HealthText;
    public Image healthimage;

    public FPSPlayer PlayerHealth;
    public float health;
    /// <summary>
    /// A one-shot flag. Start and Resume set it true, and it is cleared after the first frame in
    /// the game-over, level-complete or waiting state, so muting and the interstitial happen once
    /// there.
    /// </summary>
    public bool togle;
    public PlayerWeapons WeaponNo;
    public GameObject StartPoint;

    void Awake()
    {
        // Copies GunManager.Gun into firstWeapon for values 1 to 7; any other value leaves the
        // Inspector's firstWeapon unchanged.
        if (GunManager.Gun == 1)
        {
            WeaponNo.firstWeapon = 1;
        }

        else if (GunManager.Gun == 2)
        {
            WeaponNo.firstWeapon = 2;
        }

        else if (GunManager.Gun == 3)
        {
            WeaponNo.firstWeapon = 3;
        }

        else if (GunManager.Gun == 4)
        {
            WeaponNo.firstWeapon = 4;
        }

        else if (GunManager.Gun == 5)
        {
            WeaponNo.firstWeapon = 5;
        }

        else if (GunManager.Gun == 6)
        {
            WeaponNo.firstWeapon = 6;
        }

        else if (GunManager.Gun == 7)
        {
            WeaponNo.firstWeapon = 7;
        }

        if (!PlayerHealth)
        {
            Debug.Log("Assign fps player script to game manager");
        }
		// Music plays only when the stored string is exactly "True"; a missing key returns an
		// empty string and stops it. This needs an AudioSource on the same object.
		if (PlayerPrefs.GetString ("MusicOn") == "True") {
			GetComponent<AudioSource> ().Play ();
		} 
	    else {
			GetComponent<AudioSource> ().Stop ();
		}
        Time.timeScale = 1;
    }

    // Use this for initialization
    void Start()
    {
		// Freezes play right after Awake unfroze it; ClickHereToContinue sets the scale back to 1.
		Time.timeScale = 0;
		// Loads the enemy prefab from a Resources folder, replacing any value set in the
		// Inspector.
		Enemy = (GameObject)Resources.Load ("Enemy", typeof(GameObject));

        PanelName = "GamePlayPanel";
        LoadingSplash.gameObject.SetActive(false);
        togle = true;
        // Sets the time limit and enemy count per level. Levels 2 to 15 also move the player to
        // StartPoint, while levels 1 and 20 keep the scene placement. An unlisted number keeps the
        // Inspector values. Example: level 3 gives 200 s and 9 enemies.
        if (LockingManagement.LevelNumber == 1)
        {
            TimeLeft = 120f;
            totalEnemy = 2;
        }

        else if (LockingManagement.LevelNumber == 2)
        {
            TimeLeft = 100f;
            totalEnemy = 5;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 3)
        {
            TimeLeft = 200f;
            totalEnemy = 9;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 4)
        {
            TimeLeft = 200f;
            totalEnemy = 11;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 5)
        {
            TimeLeft = 300f;
            totalEnemy = 13;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 6)
        {
            TimeLeft = 300f;
            totalEnemy = 14;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 7)
        {
            TimeLeft = 350f;
            totalEnemy = 15;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 8)
        {
            TimeLeft = 350f;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 9)
        {
            TimeLeft = 400f;
            totalEnemy = 17;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 10)
        {
            TimeLeft = 400f;
            totalEnemy = 19;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 11)
        {
            TimeLeft = 400f;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 12)
        {
            TimeLeft = 400f;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 13)
        {
            TimeLeft = 400f;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 14)
        {
            TimeLeft = 400f;
            PlayerSpawnpoint();
        }
        else if (LockingManagement.LevelNumber == 15)
        {
            TimeLeft = 400f;
            PlayerSpawnpoint();
        }

        else if (LockingManagement.LevelNumber == 20)
        {
            TimeLeft = 500f;
        }

        // Spawns one enemy at each of the first totalEnemy markers; with totalEnemy 5, markers 0
        // to 4 are used.
        for (int i = 0; i < totalEnemy; i++)
        {
            Instantiate(Enemy, Levels[i].transform.position, Levels[i].transform.rotation);
        }

        // Preloads an interstitial and a rewarded video so both are ready before a pause or game
        // over.
        GoogleMobileAdsScript.Instance.RequestInterstitial();
        GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();
    }

    // Update is called once per frame
    void Update()
    {
        // The health bar assumes a 100-point maximum: 42.7 hit points give a fill of 0.427 and the
        // text "42".
        health = PlayerHealth.hitPoints;
        healthimage.fillAmount = health / 100;
        HealthText.text = Mathf.Floor(health).ToString();

        // The level is lost when health falls below 5.1 or time runs out, but only while enemies
        // remain. Health of exactly 5.1 counts as neither a loss nor a win.
        if (health < 5.1 || TimeLeft < 0)
        {
            if (totalEnemy > 0)
            {
                PanelName = "GameOverPanel";
            }
        }

        // A win needs time left, no enemies and health above 5.1. WaitFroWhile switches to the
        // level-complete panel two scaled seconds later, so play continues during that delay.
        if ((TimeLeft > 0) && (totalEnemy <= 0) && (health > 5.1))
        {
            StartCoroutine("WaitFroWhile");
        }

        switch (PanelName)
        {
            case "GamePlayPanel":
                GamePlayPanel.gameObject.SetActive(true);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(false);
                // Time.deltaTime is zero while timeScale is 0, so the clock does not run while
                // frozen.
                TimeLeft -= Time.deltaTime;
                float minutes = Mathf.Floor(Mathf.Round(TimeLeft) / 60);
                float seconds = Mathf.Round(TimeLeft) % 60;
                // Both come from the time rounded to whole seconds. For example, 125.6 s shows
                // "02:06" and 119.7 s "02:00".
                TimerTex.text = string.Format("{0:00}:{1:00}", minutes, seconds);
                enemyLeft.text = totalEnemy.ToString();
                break;

            case "PausePanel":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(true);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(false);

                break;

            case "GameOverPanel":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(true);
                LevelCompletPanel.gameObject.SetActive(false);
                // This runs every frame in this state, so an unfreeze that does not change
                // PanelName is undone on the next Update.
                Time.timeScale = 0;

                // On the first frame only, mutes every AudioSource in the scene, shows the
                // interstitial and requests the next one.
                if (togle)
                {
                    
                    AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
                    foreach (AudioSource audio in allAudioSources)
                    {
                        audio.mute = true;
                    }
                    if (togle)
                    {
                        GoogleMobileAdsScript.Instance.ShowInterstitial();
                        GoogleMobileAdsScript.Instance.RequestInterstitial();
                        togle = false;
                    }
                    togle = false;
                }

                break;

            case "LevelCompletPanel":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(true);
                Time.timeScale = 0;
                // Shows the interstitial once and preloads the next one.
                if (togle)
                {
                    GoogleMobileAdsScript.Instance.ShowInterstitial();
                    GoogleMobileAdsScript.Instance.RequestInterstitial();
                    togle = false;
                }

                // Unlocks the next level by writing 1 under "L" plus the next number; finishing
                // level 3 sets "L4". Levels 10 and up write nothing. The write repeats every frame
                // this panel is active, with the same result.
                if (LockingManagement.LevelNumber == 1)
                {
                    PlayerPrefs.SetInt("L2", 1);
                }

                else if (LockingManagement.LevelNumber == 2)
                {
                    PlayerPrefs.SetInt("L3", 1);
                }

                else if (LockingManagement.LevelNumber == 3)
                {
                    PlayerPrefs.SetInt("L4", 1);
                }

                else if (LockingManagement.LevelNumber == 4)
                {
                    PlayerPrefs.SetInt("L5", 1);
                }

                else if (LockingManagement.LevelNumber == 5)
                {
                    PlayerPrefs.SetInt("L6", 1);
                }

                else if (LockingManagement.LevelNumber == 6)
                {
                    PlayerPrefs.SetInt("L7", 1);
                }

                else if (LockingManagement.LevelNumber == 7)
                {
                    PlayerPrefs.SetInt("L8", 1);
                }

                else if (LockingManagement.LevelNumber == 8)
                {
                    PlayerPrefs.SetInt("L9", 1);
                }
                else if (LockingManagement.LevelNumber == 9)
                {
                    PlayerPrefs.SetInt("L10", 1);
                }

                break;

            // Shows the level-complete panel and mutes audio once. Unlike "LevelCompletPanel", it
            // does not freeze time, show an ad or write an unlock.
            case "Waiting":
                GamePlayPanel.gameObject.SetActive(false);
                PausePanel.gameObject.SetActive(false);
                GameOverPanel.gameObject.SetActive(false);
                LevelCompletPanel.gameObject.SetActive(true);
                if (togle)
                {
                    AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
                    foreach (AudioSource audio in allAudioSources)
                    {
                        audio.mute = true;
                    }
                    togle = false;
                }
                break;
        }
    }

    public void ClickHereToContinue()
    {
        // Hides the instructions and starts play by undoing the freeze from Start.
        Instructions.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    // paused methods
    public void PausedHere()
    {
        // Mutes all audio, shows an ad, freezes time and switches to the pause panel; Resume
        // undoes each of these.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in allAudioSources)
        {
            audio.mute = true;
        }
        ShowAds();
        Time.timeScale = 0;
        PanelName = "PausePanel";
    }

    public void SettingClicked()
    {
        // Freezes time and mutes audio without changing PanelName; SettingBackClicked undoes both.
        Time.timeScale = 0;

        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in allAudioSources)
        {
            audio.mute = true;
        }
    }

    public void SettingBackClicked()
    {
        // Unfreezes and unmutes, leaving PanelName as it was.
        Time.timeScale = 1;
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in allAudioSources)
        {
            audio.mute = false;
        }
    }

    public void Resume()
    {
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in allAudioSources)
        {
            audio.mute = false;
        }
        // Switches back to gameplay only when the pause panel is showing. Resetting togle lets the
        // next game over or level complete mute audio and show its ad again.
        if (PausePanel.activeSelf)
        {
            PanelName = "GamePlayPanel";
        }
        Time.timeScale = 1;
        togle = true;
    }

    public void Restart()
    {
        // Re-enables every AudioListener in the scene before leaving it.
        AudioListener[] allAudioListeners = FindObjectsOfType<AudioListener>();
        foreach (AudioListener listener in allAudioListeners)
        {
            listener.enabled = true;
        }
        ShowAds();
        // Time.timeScale is global and is not reset by loading a scene, so it is restored before
        // the reload.
        Time.timeScale = 1;
        // Reloads the current scene by build index. LockingManagement.LevelNumber is static and
        // survives the load, so the same level restarts.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void MenuBack()
    {
        AudioListener[] allAudioListeners = FindObjectsOfType<AudioListener>();
        foreach (AudioListener listener in allAudioListeners)
        {
            listener.enabled = true;
        }
        ShowAds();
        Time.timeScale = 1;
        // Loads the scene named "MainMenu", which must be included in the build settings.
        Application.LoadLevel("MainMenu");
     }

    public void OnGun()
    {
        ShowAds();
        Time.timeScale = 1;
        // Loads the "Inventory" scene after an ad, with time unfrozen.
        Application.LoadLevel("Inventory");
    }

    private void PlayerSpawnpoint()
    {
        // Moves the player object to StartPoint. Start uses it for levels 2 to 15.
        PlayerHealth.transform.position = StartPoint.transform.position;
    }

    public void Continue()
    {
        Time.timeScale = 1;
    }

    public void ShowRewardedAd()
    {
        Debug.Log(Advertisement.IsReady("rewardedVideo"));
        // Uses the Unity Ads "rewardedVideo" placement when ready, with HandleShowResult as the
        // callback. Otherwise it shows the Google rewarded video and requests the next one. Only
        // the Unity Ads path reports back through HandleShowResult.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            GoogleMobileAdsScript.Instance.ShowRewardBasedVideo();
            GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // Only a finished ad revives the player; a skipped or failed ad leaves the game-over state
        // as it is.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameOverResume();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
               
                break;
            case ShowResult.Failed:
               
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void GameOverResume()
    {
        // Sets hit points to exactly 100 whatever their value: 3 becomes 3 + 97 = 100.
        PlayerHealth.hitPoints += (100 - PlayerHealth.hitPoints);
        // Sound comes back with the revive.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in allAudioSources)
        {
            audio.mute = false;
        }
        Time.timeScale = 1;
        // Puts the player back at StartPoint. The panel returns to gameplay only if the game-over
        // panel is showing.
        PlayerHealth.transform.position = StartPoint.transform.position;

        if (GameOverPanel.activeSelf)
        {
            PanelName = "GamePlayPanel";
        }
    }

    IEnumerator WaitFroWhile()
    {
        // WaitForSeconds uses scaled time, so a freeze during the delay stretches it.
        yield return new WaitForSeconds(2f);
        PanelName = "LevelCompletPanel";
    }

    private void ShowAds()
    {
        // Shows the Unity Ads default placement when ready; otherwise shows a Google interstitial
        // and requests the next one.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            GoogleMobileAdsScript.Instance.ShowInterstitial();
            GoogleMobileAdsScript.Instance.RequestInterstitial();
        }
    }

    public void add (string addurl)
	{
		// Opens the given URL with the platform's default handler.
		Application.OpenURL (addurl);
	}
}
