/*
 * Runs a level with no timer, enemy count or level-complete step. A death leads, after two
 * seconds, to a rewarded-ad offer and the game-over panel, and a finished ad revives the player.
 * PanelName is the shared state: buttons, WaitFroWhile and GameOverResume write it, and the Update
 * switch reads it. The once flag keeps the death delay from restarting each frame until a revive
 * clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameMaster2: MonoBehaviour {

	public GameObject GamePlayPanel;
	public GameObject PausePanel;
	public GameObject GameOverPanel;
	public GameObject Instructions;
	public GameObject LoadingSplash;
	public string PanelName;

	// player health
	public Text HealthText;
	public Image healthimage;
	/// <summary>
	/// Prefab that GameOverResume instantiates to run a LevelLoadFade fade.
	/// </summary>
	public GameObject levelLoadFadeObj;

	public FPSPlayer PlayerHealth;
	public float health;
	public bool togle;
	public PlayerWeapons WeaponNo;
	public GameObject StartPoint;

	/// <summary>
	/// Set when the death delay starts and cleared only by GameOverResume.
	/// </summary>
	private bool once;

	void Awake()
	{
		// Gun values 1 to 5 set firstWeapon; any other value keeps the Inspector value.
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

		if (!PlayerHealth)
		{
			Debug.Log("Assign fps player script to game manager");
		}
		if (PlayerPrefs.GetString ("MusicOn") == "True") {
			GetComponent<AudioSource> ().Play ();
		} 
		else {
			GetComponent<AudioSource> ().Stop ();
		}
		Time.timeScale = 1;
	}

	// Use this for initialization
	void Start () {
		// Freezes play until ClickHereToContinue sets the scale back to 1.
		Time.timeScale = 0;
		PanelName = "GamePlayPanel";
		LoadingSplash.gameObject.SetActive(false);
		togle = true;
		once = false;
		GoogleMobileAdsScript.Instance.RequestInterstitial();
		GoogleMobileAdsScript.Instance.RequestRewardBasedVideo();
	}

	// Update is called once per frame
	void Update () {

		health = PlayerHealth.hitPoints;

		healthimage.fillAmount =health / 100;
		HealthText.text = Mathf.Floor (health).ToString ();
		// Starts WaitFroWhile only once per death, using the same 5.1 threshold as the timed
		// level.
		if (health < 5.1 && !once) {
			StartCoroutine("WaitFroWhile");
			once = true;
		}
		

		switch(PanelName)
		{
		case "GamePlayPanel":
			GamePlayPanel.gameObject.SetActive (true);
			PausePanel.gameObject.SetActive (false);
			GameOverPanel.gameObject.SetActive (false);
			break;
		case "PausePanel":
			GamePlayPanel.gameObject.SetActive (false);
			PausePanel.gameObject.SetActive (true);
			GameOverPanel.gameObject.SetActive (false);
			
			break;
		case "GameOverPanel":
			GamePlayPanel.gameObject.SetActive (false);
			PausePanel.gameObject.SetActive (false);
			GameOverPanel.gameObject.SetActive (true);
			// Runs every frame in this state, so time stays frozen until something changes
			// PanelName.
			Time.timeScale = 0;	
			// On entering game over, this mutes all audio once. WaitFroWhile has already offered
			// the rewarded ad just before switching here.
			if (togle) {
				
				AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
				foreach (AudioSource audio in allAudioSources) {
					audio.mute = true;
				}
				togle = false;
			}
			
			break;
		case "Waiting":
			GamePlayPanel.gameObject.SetActive (false);
			PausePanel.gameObject.SetActive (false);
			GameOverPanel.gameObject.SetActive (false);
			// Hides all three panels and mutes audio on the first frame only.
			if (togle) {
				AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
				foreach (AudioSource audio in allAudioSources) {
					audio.mute = true;
				}

				togle = false;
			}
			break;
			
		}
	}

	
	public void ClickHereToContinue()
	{
		Instructions.gameObject.SetActive (false);
		Time.timeScale = 1;
	}
	
	// paused methods
	public void PausedHere()
	{
		AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource audio in allAudioSources) {
			audio.mute  = true;
		}
		ShowAds ();
		Time.timeScale = 0;
		PanelName = "PausePanel";
	}
	
	public void SettingClicked()
	{
		Time.timeScale = 0;
		
		AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource audio in allAudioSources) {
			audio.mute  = true;
		}
	}
	
	public void SettingBackClicked()
	{
		Time.timeScale = 1;
		AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource audio in allAudioSources) {
			audio.mute  = false;
		}
	}
	
	public void Resume()
	{
		AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource audio in allAudioSources) {
			audio.mute  = false;
		}
		// Switches to gameplay only from the pause panel, and resets togle so the next game over
		// mutes audio again.
		if (PausePanel.activeSelf) {
			PanelName = "GamePlayPanel";
		}
		Time.timeScale = 1;
		togle = true;
	}
	
	public void Restart()
	{
		AudioListener[] allAudioListeners = FindObjectsOfType<AudioListener> ();
		foreach (AudioListener listener in allAudioListeners) {
			listener.enabled = true;
		}
		ShowAds ();
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
		
	}
	
	public void MenuBack()
	{
		AudioListener[] allAudioListeners = FindObjectsOfType<AudioListener> ();
		foreach (AudioListener listener in allAudioListeners) {
			listener.enabled = true;
		}
		ShowAds ();
		Time.timeScale = 1;
		Application.LoadLevel ("MainMenu");
		
	}
	
	public void OnGun()
	{
		ShowAds ();
		Time.timeScale = 1;
		Application.LoadLevel ("Inventory");
	}

	public void Continue()
	{
		Time.timeScale = 1;
	}
	
	public void ShowRewardedAd()
	{
		Debug.Log (Advertisement.IsReady("rewardedVideo"));
		// Only the Unity Ads path calls HandleShowResult; the Google fallback is shown and then
		// requested again.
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
		// Only ShowResult.Finished revives the player.
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			GameOverResume();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			
			break;
		case ShowResult.Failed:
			
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	public void GameOverResume()
	{
		// Removes the existing LevelLoadFade object before a new one is created below;
		// FindObjectOfType must find one, or reading gameObject fails.
		Destroy( FindObjectOfType<LevelLoadFade>().gameObject );
		// Restores hit points to exactly 100, whatever their value.
		PlayerHealth.hitPoints += (100 - PlayerHealth.hitPoints);
		AudioSource[] allAudioSources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource audio in allAudioSources) {
			audio.mute  = false;
		}
		Time.timeScale = 1;
		PlayerHealth.transform.position = StartPoint.transform.position;

		// Unlike GameMaster, the return to gameplay is unconditional, and the panels are set right
		// away rather than on the next Update.
		PanelName = "GamePlayPanel";
		GamePlayPanel.gameObject.SetActive (true);
		PausePanel.gameObject.SetActive (false);
		GameOverPanel.gameObject.SetActive (false);
		// Clearing once lets a later death start WaitFroWhile again.
		once = false;
		// Spawns a fresh fade object from the prefab and starts its black fade.
		GameObject loadingObj = Instantiate(levelLoadFadeObj);
		loadingObj.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 2.2f, true);

	}
	
	IEnumerator WaitFroWhile()
	{
		yield return new WaitForSeconds(2f);

		// Offers the rewarded ad before switching to game over; a finished Unity ad calls
		// GameOverResume through HandleShowResult.
		ShowRewardedAd ();

		PanelName = "GameOverPanel";
	}
	
	private void ShowAds()
	{
		// Shows the Unity Ads default placement when ready; otherwise shows a Google interstitial
		// and preloads the next one.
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
		Application.OpenURL (addurl);
	}
}
