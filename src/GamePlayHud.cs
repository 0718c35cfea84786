/*
 * Runs the in-level HUD. At load it picks the sky and objective text from the selected level and
 * shows the objective dialog two seconds later, keeping controls and map hidden until that dialog
 * is closed. While fire is held, Update spends one of twenty bullets every fifteenth frame on each
 * MiniGun_FireScript_Handler found, and spawns a refill box when the clip is empty. The complete,
 * fail, pause, rate-us and rewarded-video flows all toggle the same CarControls and Map objects
 * and Time.timeScale, and they play sounds through SoundManager, which is only looked up in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayHud : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene reloads, which is why Awake clears it; each shot sets it and it
	/// clears five seconds after the last StopFiring run.
	/// </summary>
	[HideInInspector]
	public static bool firing = false;
	[HideInInspector]
	public GameObject CarControls;
	[HideInInspector]
	public GameObject Player;
	[HideInInspector]
	public GameObject BulletsEmptyButton;
	[HideInInspector]
	public bool isTutorial;
	[HideInInspector]
	public bool bulletBoxVisible;
	/// <summary>
	/// Bullets left, from 0 to 20; the counter text always shows it as count/20.
	/// </summary>
	[HideInInspector]
	public int bulletCounter; 
	public GameObject WatchVideoButton;
	public GameObject WatchVideoToSkipButton;
	public GameObject BackMirrorButton;
	public GameObject BackMirrorButtonTransparent;
	public GameObject HealthBar;
	public GameObject PauseDialog;
	public GameObject LevelComplete;
	public GameObject LevelFail;
	public GameObject LoadingScreen;
	public GameObject rateUs;
	public GameObject Objectivedialog;
	public GameObject TutorialObjectiveDialog;
	public GameObject GameplayMusic;
	public GameObject BulletFireButton;
	public GameObject bulletCount;
	public GameObject[] BulletBoxes;
	public GameObject Map;
	public AudioSource emptyFirBarrel;
	public Text Objective;
	private SoundManager SoundManager;
	public Material DaySkyBox;
	public Material NightSkyBox;
	private int SelectedLevel;
	private int levelFailCounter;
	private bool isCloseObjective;
	private bool isClosePauseDialog;
	private bool isBackMirror;

	private bool shouldFire;
	/// <summary>
	/// Counts frames only while fire is held and is never reset, so after releasing at 37 the next
	/// press first fires at 45, eight frames later.
	/// </summary>
	private int counter;
	private Coroutine aiStopFiring;
	private static int rateCounter;
	/// <summary>
	/// Chooses the reward in RewardTheUser and is set by WatchVideoClicked before the video plays.
	/// </summary>
	private int WatchVideoNum ;

	void Awake()
	{
		SelectedLevel = Constant.Selected_Level;
		CurrentWeather();
		isTutorial = PlayerPrefs.GetInt("SELECTED_LEVEL", 0) == 0;
		bulletCounter = 20;
		bulletCount.GetComponentInChildren<Text>().text = bulletCounter+"/20";
		// Time.timeScale persists across scene loads, so a pause or slow-down left by the last
		// scene is undone here.
		Time.timeScale = 1f;
		StartCoroutine (ObjectiveShow ());
		// Both lookups depend on hierarchy order: the empty-clip button is the fire button's first
		// child, and the controls are this object's first child.
		BulletsEmptyButton = BulletFireButton.transform.GetChild (0).gameObject;
		BulletsEmptyButton.SetActive (false);
		CarControls = gameObject.transform.GetChild (0).gameObject;
		firing = false;
		levelFailCounter = PlayerPrefs.GetInt ("LEVELFAILCOUNTER", 0);
	}

	IEnumerator ObjectiveShow(){
		yield return new WaitForSeconds (2f);
		ShowObjective ();
	}

	public void FireRocketLauncher(){
		FindObjectOfType<LauncherMechanics_Handler>().rocketLauncher_Clicked();
	}

	public void FireEmptyBullets(){
		emptyFirBarrel.Play ();
	}

	/// <summary>
	/// Odd levels 1 to 9 get the day sky and even levels 2 to 10 the night sky, each with its own
	/// objective text; any other level gets the night sky and keeps the existing text.
	/// </summary>
	void CurrentWeather(){
		switch (Constant.Selected_Level) {
		case 1:
			RenderSettings.skybox = DaySkyBox;
			Objective.text = Constant.ObjectiveLvl1;
			break;
		case 2:
			RenderSettings.skybox = NightSkyBox;
			Objective.text = Constant.ObjectiveLvl2;
			break;
		case 3:
			RenderSettings.skybox = DaySkyBox;
			Objective.text = Constant.ObjectiveLvl3;
			break;
		case 4:
			RenderSettings.skybox = NightSkyBox;
			Objective.text = Constant.ObjectiveLvl4;
			break;
		case 5:
			RenderSettings.skybox = DaySkyBox;
			Objective.text = Constant.ObjectiveLvl5;
			break;
		case 6:
			RenderSettings.skybox = NightSkyBox;
			Objective.text = Constant.ObjectiveLvl6;
			break;
		case 7:
			RenderSettings.skybox = DaySkyBox;
			Objective.text = Constant.ObjectiveLvl7;
			break;
		case 8:
			RenderSettings.skybox = NightSkyBox;
			Objective.text = Constant.ObjectiveLvl8;
			break;
		case 9:
			RenderSettings.skybox = DaySkyBox;
			Objective.text = Constant.ObjectiveLvl9;
			break;
		case 10:
			RenderSettings.skybox = NightSkyBox;
			Objective.text = Constant.ObjectiveLvl10;
			break;
		default:
			RenderSettings.skybox = NightSkyBox;
			break;
		}
	}

	/// <summary>
	/// Only records the input; Update fires while it is set and clears it itself when the clip
	/// empties or the controls are hidden.
	/// </summary>
	public void FireBullets(bool fire){
		shouldFire = fire;
	}

	IEnumerator AIStopFiring(){
		yield return new WaitForSeconds (5f);
		firing = false;
	}

	/// <summary>
	/// Each restart of AIStopFiring cancels the previous timer, so firing stays true until five
	/// seconds after the last stop.
	/// </summary>
	IEnumerator StopFiring(MiniGun_FireScript_Handler guns) 
	{
		yield return new WaitForSeconds(0.25f);
		guns.FireBullet (false);
		if (aiStopFiring != null)
			StopCoroutine (aiStopFiring);
		aiStopFiring = StartCoroutine(AIStopFiring());
	}
		
	/// <summary>
	/// The tutorial forces the night sky whatever the level, and hides the ammo UI until the
	/// bullet pickup (BulletBox) hands it over.
	/// </summary>
	void ShowObjective(){
		if (!isTutorial) {
			Objectivedialog.SetActive (true);
		} else {
			RenderSettings.skybox = NightSkyBox;
			FindObjectOfType<TutorialScript> ().InitialObjective ();
			bulletCount.SetActive (false);
			BulletFireButton.SetActive (false);
		}
		Map.SetActive (false);
		CarControls.SetActive (false);
	}

	public void CloseObjectiveDialog(){
		isCloseObjective = true;
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
		CarControls.SetActive (true);
		Time.timeScale = 1f;
		Objectivedialog.SetActive (false);
		Map.SetActive (true);
		if (isTutorial) {
			FindObjectOfType<TutorialScript>().HideObjectiveDialog ();
			// In the tutorial, with one enemy task left, the count drops to 0 after 1.5 seconds.
			if (Constant.EnemyTaskLevelBase == 1) {
				StartCoroutine (InstantiateLastVehicle());
			}
		}
	}

	IEnumerator InstantiateLastVehicle(){
		yield return new WaitForSeconds (1.5f);
		Constant.EnemyTaskLevelBase--;
	}

	void Start()
	{
		PlayerPrefs.SetInt ("ChartBoastPart", 1);
		// Every sound call in this class uses this reference, so no handler that plays a sound may
		// run before Start.
		SoundManager = FindObjectOfType<SoundManager> ();
		Player = GameObject.FindGameObjectWithTag ("Player");
		if (isTutorial) {
			FindObjectOfType<TutorialScript>().SetCarPosition();
		}
		if (!Constant.GetMusicStatus ()) {
			GameplayMusic.GetComponent<AudioSource> ().Play ();
		} else {
			GameplayMusic.GetComponent<AudioSource> ().Stop ();
		}
	}

	void Update()
	{	
		#region FireBullets
		if (shouldFire) {
			if (bulletCounter > 0) {
				// With counter starting at 0, holding fire shoots at once and then every 15
				// frames, so 20 bullets last 286 frames.
				if (counter % 15 == 0) {
					firing = true;
					MiniGun_FireScript_Handler[] miniGun = FindObjectsOfType<MiniGun_FireScript_Handler> ();
					bulletCounter--;
					for (int i = 0; i < miniGun.Length; i++) {
						miniGun [i].FireBullet (true);
						StartCoroutine (StopFiring (miniGun [i]));
					}
					bulletCount.GetComponentInChildren<Text> (true).text = bulletCounter + "/20";
				}
			} 
			// Checked right after the shot, so the empty-clip button appears on the frame the last
			// bullet is spent.
			if (bulletCounter == 0) {
				BulletsEmptyButton.SetActive (true);
				shouldFire = false;
			} 
			if (!CarControls.activeInHierarchy) {
				shouldFire = false;
			}
			counter++;
		}
		// The refill box spawns only once per empty clip, guarded by bulletBoxVisible. BulletBox
		// resets that flag when it refills the clip.
		if (bulletCounter < 1 && !bulletBoxVisible) {
			// The tutorial's own pickup is used while its firstBulletCatch flag is set; otherwise
			// one random box is shown, since integer Random.Range excludes its upper bound.
			if (FindObjectOfType<TutorialScript> () && FindObjectOfType<TutorialScript>().firstBulletCatch) {
				FindObjectOfType<TutorialScript> ().SpawnBullet();
			} else {
				BulletBoxes [UnityEngine.Random.Range (0, BulletBoxes.Length)].SetActive (true);
			}
			bulletBoxVisible = true;
		}
		#endregion

		#region Pause Button
		// Escape is ignored until the objective dialog is closed; a second press undoes
		// OnPausePressed without its sounds.
		if (Input.GetKeyDown (KeyCode.Escape) && isCloseObjective) {
			if (!isClosePauseDialog) {
				OnPausePressed ();
			} else {
				isClosePauseDialog = false;
				Time.timeScale = 1f;
				PauseDialog.SetActive (false);
				CarControls.SetActive (true);
				Map.SetActive (true);
			}
		}
		#endregion
	}

	#region HUD Control
	public void UpdateHeealth(float health)
	{
		HealthBar.gameObject.GetComponent<Image> ().fillAmount = health;
	}

	public void ShowLevelCompleteDialog()
	{
		StartCoroutine (ShowLevelComplete ());
	}

	IEnumerator ShowLevelComplete(){
		yield return new WaitForSeconds (3f);
		if (GameObject.FindGameObjectWithTag ("Player") != null){
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = true;
		}
		ConsoliGSSUtills.logScreen("Level " + Constant.Selected_Level.ToString() + " Completed");
		PlayerPrefs.SetInt (Constant.PlayerCoins, PlayerPrefs.GetInt (Constant.PlayerCoins) + 500);
		showAdsOnSomeEvent (2);
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.LEVEL_COMPLETION_SOUND);
		rateCounter++;
		// Because rateCounter is static, the 3rd, 6th and 9th completions in a session offer the
		// dialog, until the user answers it once.
		if (rateCounter % 3 == 0 && !Constant.GetRateUsStatus()) {
			StartCoroutine (ShowRateUsDialog ());
		} 
		LevelComplete.SetActive (true);
		CarControls.SetActive (false);
		Map.SetActive (false);
		// Unlocks only when playing the furthest unlocked level: with currentLevel 4, finishing
		// level 4 saves 5, while replaying level 2 saves nothing.
		if (Constant.currentLevel == SelectedLevel) {
			PlayerPrefs.SetInt (Constant.level, Constant.currentLevel + 1);
		}
	}

	IEnumerator ShowRateUsDialog(){
		yield return new WaitForSeconds (5f);
		rateUs.SetActive(true);
		CarControls.SetActive (false);
	}
	public void ShowFailedDialog()
	{
		levelFailCounter++;
		// The skip-by-video button is usable only on every second failure. The count starts from
		// the stored value and is saved back, so a restart keeps it.
		PlayerPrefs.SetInt ("LEVELFAILCOUNTER", levelFailCounter);
		WatchVideoToSkipButton.GetComponent<Button>().interactable = levelFailCounter % 2 == 0;
		StartCoroutine (ShowDialog ());
	}

	/// <summary>
	/// The delay is in scaled time: when the player car dies, HealthScript halves the timescale, so
	/// this wait takes about four real seconds.
	/// </summary>
	IEnumerator ShowDialog(){
		yield return new WaitForSeconds(2f);
		ConsoliGSSUtills.logScreen("Level " + Constant.Selected_Level.ToString() + " Failed");
		showAdsOnSomeEvent(2);
		LevelFail.SetActive (true);
		CarControls.SetActive (false);
		Map.SetActive (false);
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.LEVEL_FAIL_SOUND);
	}

	/// <summary>
	/// Controls and map are switched on and then off again, so both end hidden behind
	/// LoadingScreen, after Constant.CurrentScene is set.
	/// </summary>
	public void OnRestartPressed()
	{
		ConsoliGSSUtills.logScreen ("Level " + Constant.Selected_Level.ToString () + " Restarted");
		SoundManager.PlaySound(SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
		Time.timeScale = 1f;
		PauseDialog.SetActive (false);
		CarControls.SetActive (true);
		Map.SetActive (true);
		Constant.CurrentScene = Constant.GameplayScreen;
		Loading.tutorialFinished = true;
		LoadingScreen.SetActive(true);
		CarControls.SetActive (false);
		Map.SetActive (false);
	}

	public void OnHomePressed()
	{
		ConsoliGSSUtills.logScreen("Back To Main Menu From gamePlay");
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
		Map.SetActive (true);
		Time.timeScale = 1f;
		PauseDialog.SetActive (false);
		CarControls.SetActive (true);
		Constant.CurrentScene = Constant.HomeScreen;
		Map.SetActive (false);
		Loading.tutorialFinished = true;
		LoadingScreen.SetActive(true);
		CarControls.SetActive (false);
	}

	/// <summary>
	/// Goes to the home screen with Constant.Isnext set, not straight to the next level.
	/// </summary>
	public void OnNextPressed()
	{
		ConsoliGSSUtills.logScreen("Next Level (" + (Constant.Selected_Level + 1) + ") Clicked");
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
		Constant.Isnext = true;
		Constant.CurrentScene = Constant.HomeScreen;
		Map.SetActive (false);
		Loading.tutorialFinished = true;
		LoadingScreen.SetActive(true);
		CarControls.SetActive (false);
	}

	public void OnPausePressed()
	{
		showAdsOnSomeEvent (3);
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
		// Uses a tiny non-zero scale, so scaled time runs 10,000 times slower and the
		// WaitForSeconds delays here stall too.
		Time.timeScale = 0.0001f;
		isClosePauseDialog = true;
		PauseDialog.SetActive (true);
		CarControls.SetActive (false);
		Map.SetActive (false);
	}

	public void OnResumePressed()
	{
		SoundManager.PlaySound(SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound(SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
		Map.SetActive (true);
		CarControls.SetActive (true);
		Time.timeScale = 1f;
		isClosePauseDialog = false;
		PauseDialog.SetActive (false);
	}

	/// <summary>
	/// Does nothing if Start found no Player. isBackMirror and HealthScript's camera flag both
	/// start off and flip together here, which keeps the button images matching the camera.
	/// </summary>
	public void OnBackCameraPressed()
	{
		if (Player) {
			Player.GetComponent<HealthScript>().OnBackCamera();
			if (!isBackMirror) {
				BackMirrorButton.SetActive (false);
				BackMirrorButtonTransparent.SetActive (true);
				isBackMirror = true;
			} else {
				BackMirrorButton.SetActive (true);
				BackMirrorButtonTransparent.SetActive (false);
				isBackMirror = false;
			}
		}
	}
	#region RATE US REQUEST
	public void RateUs()
	{
		ConsoliGSSUtills.logScreen("Rate Us GamPlay: Yes");
		SoundManager.PlaySound (SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound (SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound (SoundConstants.BUTTON_SOUND);
		CarControls.SetActive (true);
		rateUs.SetActive (false);
		Constant.SetRateUsStatus(true);
		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	public void RateUsLater()
	{
		ConsoliGSSUtills.logScreen("Rate Us GamPlay: No");
		SoundManager.PlaySound (SoundConstants.TEXT_APPEAR_SOUND);
		SoundManager.PlaySound (SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
		SoundManager.PlaySound (SoundConstants.BUTTON_SOUND);
		CarControls.SetActive (true);
		rateUs.SetActive (false);
		// Declining stores the same status as rating, so the dialog is not offered again.
		Constant.SetRateUsStatus(true);
	}
	#endregion
	#endregion

	#region REWARDED ADS 

	private void showAdsOnSomeEvent(int adID){
		ConsoliGSSUtills.showAd (adID); // pass the adid which is set in admin pannel
	}

	/// <summary>
	/// The reward handler is attached only while this HUD is enabled.
	/// </summary>
	void OnEnable ()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent += RewardTheUser ;
	}

	void OnDisable ()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardTheUser ;
	}

	public void WatchVideoClicked(int number){
		WatchVideoNum = number;
		ConsoliGSSUtills.showRewardedVideo (); 
	}

	/// <summary>
	/// Case 0 applies the same unlock rule as ShowLevelComplete, case 1 revives the car at half
	/// health and hides the fail dialog a second later, and other numbers grant nothing.
	/// </summary>
	void RewardTheUser()
	{
		switch (WatchVideoNum) {
		case 0:
			if (Constant.currentLevel == SelectedLevel) {
				PlayerPrefs.SetInt (Constant.level, Constant.currentLevel + 1);
			}
			break;
		case 1:
			Player.GetComponent<HealthScript> ().reSpawnPlayerCar ();
			StartCoroutine (hideLevelfailDialog ());
			break;
		}
	}

	IEnumerator hideLevelfailDialog(){
		yield return new WaitForSeconds (1f);
		LevelFail.SetActive (false);
		CarControls.SetActive (true);
		Map.SetActive (true);
	}
	#endregion
}
