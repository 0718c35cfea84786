/*
 * Runs the main menu: settings, the rate prompt, level pages, the garage car picker, episode
 * choice and the start of gameplay, plus rewards from videos and in-app purchases. Screens go
 * through BackStack.stack, where the top entry is the visible screen. Start pushes the play
 * screen, Play and OnNextPressed push car selection and the episode screen, and OnBackPressed pops
 * the top and shows the new top. Coins, the unlocked level and choices are kept in PlayerPrefs,
 * with copies in Constant statics.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour, IGSSInAppPurchases
{
    /// <summary>
    /// Static, so it counts loads of this scene during the session; the 3rd, 6th, 9th and later
    /// multiples of three show the rate dialog after 1 second.
    /// </summary>
    static int rateCounter = 0;

    public GameObject CarSelectionScreen, LoadingScreen, graggeCamera,
          NotEnoughCoins, unlockAllLevels, UnlockAllVehicles, SelectVehicleButton,
           Episode, play, rateUs, backButton, MenuMusic, RemoveAds, SoundON, SoundOff,
           MusicON, MusicOFF, Setting, UnlockPrice, nextButton, PreButton, PageObj,
            PrePageButton, NextPageButton, AboutDialog, WatchVideoToPlayBonusLevel,
            CoinPackDialog;

    GameObject currentGraggecar;
    public GameObject[] GraggeCars;

    public Vector3 AwayPos, GraggePos;

    public Text PlayerCoins, CarPrice;


    /// <summary>
    /// localCarIndex picks both the GraggeCars entry and the VehicleManager.vehicleArray entry,
    /// within 0 to 5; pageVisible is the child index of PageObj, within 0 to 5.
    /// </summary>
    SoundManager SoundManager; int localCarIndex = 0; int pageVisible;
    
    /// <summary>
    /// Chooses what RewardTheUser pays: 0 gives coins, 1 opens a random bonus level.
    /// </summary>
    int watchVideoNum;

    /// <summary>
    /// Static, so it survives reloads of this scene but is not saved to PlayerPrefs.
    /// </summary>
    static bool vehiclesUnlocked;
    IEnumerator ShowRateDialog()
    {
        yield return new WaitForSeconds(1);
        rateUs.SetActive(true);

    }


    void Awake()
    {
        // The screens of an earlier load of this scene are gone; the stack starts afresh.
        BackStack.stack.Clear();
        rateCounter++;
        if (rateCounter % 3 == 0)
        {
            StartCoroutine(ShowRateDialog());
        }

        Constant.currentLevel = PlayerPrefs.GetInt(Constant.level);
        // The bonus-video and unlock-all buttons are hidden once currentLevel reaches 10.
        WatchVideoToPlayBonusLevel.SetActive(10 > Constant.currentLevel ? true : false);

        unlockAllLevels.SetActive(10 > Constant.currentLevel ? true : false);
        UnlockAllVehicles.SetActive(!vehiclesUnlocked);
    }

    public void ToggleCoinsPackDialog()
    {
        CoinPackDialog.SetActive(!CoinPackDialog.activeInHierarchy);
        backButton.SetActive(!CoinPackDialog.activeInHierarchy);
    }
    #region ConsoliGSS
    /// <summary>
    /// Each call adds one subscription, so calls must stay paired with DisableRewardedVideo;
    /// OnEnable and OnDisable keep that pairing while the menu is active.
    /// </summary>
    public void EnableRewardedVideo()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardTheUser;


    }

    public void DisableRewardedVideo()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardTheUser;


    }

    void OnEnable()
    {
        EnableRewardedVideo();
    }

    void OnDisable()
    {
        DisableRewardedVideo();
    }

    public void WatchVideoClicked(int number)
    {
        // Stored before the ad plays so the completion callback knows which reward to grant.
        watchVideoNum = number;
        ConsoliGSSUtills.showRewardedVideo();

    }

    void RewardTheUser()
    {
        switch (watchVideoNum)
        {
            case 0:
                // Unsaved coins count as 1000, so the first reward gives 1300.
                PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 300);
                UpdateCoins();
                break;
            case 1:
                // The integer Random.Range excludes its max, so the pick runs from currentLevel+1
                // to 10; example: currentLevel 7 gives 8, 9 or 10.
                int levelNo = Random.Range((Constant.currentLevel + 1), (10 + 1));
				
                PlayerPrefs.SetInt("SELECTED_LEVEL", levelNo);
                Constant.Selected_Level = levelNo;
                loadGameplayScene();
                break;
        }
    }
    #endregion ConsoliGSS




    private void showAds()
    {
        ConsoliGSSUtills.showBanner();
    }

    #region Pagination support
    /// <summary>
    /// Hides the current page and shows the one before it; the index is not bounds-checked, so only
    /// the hidden button stops it going below 0.
    /// </summary>
    public void PreviousPage()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(false);
        pageVisible--;
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(true);
        PrePageButton.SetActive(pageVisible != 0);
        // Page 5 is treated as the last of six pages.
        NextPageButton.SetActive(pageVisible != 5);
    }

    public void NextPage()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(false);
        pageVisible++;
        PageObj.transform.GetChild(pageVisible).gameObject.SetActive(true);
        PrePageButton.SetActive(pageVisible != 0);
        NextPageButton.SetActive(pageVisible != 5);
    }
    #endregion Pagination support

    public void AboutClicked()
    {
        AboutDialog.SetActive(true);
    }
    public void CloseAboutClicked()
    {
        AboutDialog.SetActive(false);
    }

    /// <summary>
    /// isLoacked value 1 marks a locked car: the price is shown and Select is disabled for as long
    /// as the price panel is active.
    /// </summary>
    public void ShowDownHud(int id)
    {
        if (VehicleManager.vehicleArray [id].isLoacked == 1) {
						UnlockPrice.SetActive (true);
						CarPrice.text = VehicleManager.vehicleArray [id].Price.ToString ();
				} else {
						UnlockPrice.SetActive (false);
				}
        SelectVehicleButton.GetComponent<Button>().interactable = !UnlockPrice.activeInHierarchy;
    
    
    }
    public void onUnlockCarPressed()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        // Coins are read with PlayerPrefs' default of 0 here.
        if (VehicleManager.vehicleArray[localCarIndex].Price <= PlayerPrefs.GetInt(Constant.PlayerCoins))
        {


            OnUnloackCarDialogPressed();

        }
        else
        {
            StartCoroutine(NotEnoughcoinsCOROUTINE());

        }
    }
    public void OnUnloackCarDialogPressed()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        this.SoundManager.PlaySound(SoundConstants.GARAGE_BUTTON_CLICK_SOUND);
        VehicleManager.Unlockcar(0, localCarIndex );
        ShowDownHud(localCarIndex);
        // The price is read again after unlocking and subtracted from the saved coins.
        PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins) - VehicleManager.vehicleArray[localCarIndex].Price);
        UpdateCoins();

    }


    /// <summary>
    /// Moves the shown car to AwayPos and the next one to GraggePos; the guard stops at index 5,
    /// and Next is hidden on arriving at 5.
    /// </summary>
    public void NextCarshowPressed(int Count)
    {
		this.SoundManager.PlaySound (SoundConstants.BUTTON_SOUND);
        PreButton.SetActive(true);
		if(localCarIndex >4)
		{

			return;
		}

		localCarIndex ++;
        ShowDownHud(localCarIndex);
		currentGraggecar.transform.localPosition = this.AwayPos;
		currentGraggecar = GraggeCars[localCarIndex];
		currentGraggecar.transform.localPosition = this.GraggePos;
        if (localCarIndex >= 5)
        {
            nextButton.SetActive(false);
        }
    }
    /// <summary>
    /// Mirrors NextCarshowPressed downward: it stops at 0 and always shows Next again.
    /// </summary>
    public void PreviousCarshowPressed(int Count)
    {

		this.SoundManager.PlaySound (SoundConstants.BUTTON_SOUND);
		if (localCarIndex <= 0) {
						return;
				}
		localCarIndex --;
        ShowDownHud(localCarIndex);
		currentGraggecar.transform.localPosition = this.AwayPos;
		currentGraggecar = GraggeCars[localCarIndex];
		currentGraggecar.transform.localPosition = this.GraggePos;
        if (localCarIndex == 0)
        {
            PreButton.SetActive(false);
        }
        nextButton.SetActive(true);
   
    }

    /// <summary>
    /// Places the current car without moving any other car away; Play calls it when car selection
    /// opens.
    /// </summary>
    public void carSHowWithPosition()
    {
        ShowDownHud(localCarIndex);
		  currentGraggecar = GraggeCars [localCarIndex];
		  currentGraggecar.transform.localPosition = this.GraggePos;
    }
    // Use this for initialization
    void Start()
    {
        showAds();
        ConsoliGSSUtills.logScreen("Main Menu");
        this.SoundManager = FindObjectOfType<SoundManager>();
        UpdateCoins();
        if (!Constant.GetMusicStatus())
            MenuMusic.GetComponent<AudioSource>().Play();
        else
            MenuMusic.GetComponent<AudioSource>().Stop();

        // With Isnext set, the menu jumps straight to car selection; either way the play screen
        // ends up at the bottom of the stack.
        if (Constant.Isnext)
        {
            BackStack.stack.Push(play);
            Play();
        }
        else
        {
            BackStack.stack.Push(play);

        }

        if (PlayerPrefs.GetInt(Constant.level) > 1)
        {
            Constant.currentLevel = PlayerPrefs.GetInt(Constant.level);
        }
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            RemoveAds.GetComponent<Button>().interactable = false;
        }

    }
    void UpdateCoins()
    {
        PlayerCoins.text = PlayerPrefs.GetInt(Constant.PlayerCoins, 1000).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ConsoliGSSUtills.showExitAd();
        }
        // Recomputed every frame so the back buttons follow the indices after any change.
        PreButton.SetActive(localCarIndex != 0);
        PrePageButton.SetActive(pageVisible != 0);
    }

    public void Play()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        backButton.SetActive(true);
        BackStack.stack.Push(CarSelectionScreen);
        carSHowWithPosition();
        play.SetActive(false);
        CarSelectionScreen.SetActive(true);
        graggeCamera.SetActive(true);
    }
    public void OnNextPressed()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        PlayerPrefs.SetInt("VehicleSelected", localCarIndex);
        BackStack.stack.Push(Episode);
        CarSelectionScreen.SetActive(false);
        Episode.SetActive(true);
    }
    #region Backstack Support
    /// <summary>
    /// The flag must be set before the loading screen is activated, because Loading.OnEnable runs
    /// during SetActive(true) and checks it.
    /// </summary>
    public void loadGameplayScene()
    {
        BackStack.stack.Clear();
        Constant.Isnext = false;
        Constant.LevelBaseCoins = 0;
        Constant.CurrentScene = Constant.GameplayScreen;
        Loading.tutorialFinished = true;

        LoadingScreen.SetActive(true);

    }
    /// <summary>
    /// Pops and hides the top screen, then shows the new top. Example: [play, car selection,
    /// episode] pops to car selection; a second press leaves only play, so the garage, back button
    /// and car screen close and an ad shows.
    /// </summary>
    public void OnBackPressed()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        if (Constant.Isnext)
        {
            Constant.Isnext = false;
        }
        GameObject go = BackStack.stack.Pop();
        if (BackStack.stack.Count == 1)
        {
            backButton.SetActive(false);
            CarSelectionScreen.SetActive(false);
            graggeCamera.SetActive(false);
            ConsoliGSSUtills.showAd(1);
        }
        go.SetActive(false);

        BackStack.stack.Peek().SetActive(true);


    }
    #endregion backstack support
    public void OnSoundPressed()
    {  this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        // The stored true value goes with the SoundOff icon, so each press flips the flag and
        // swaps the icons.
        if (!Constant.GetSoundStatus())
        {
            SoundOff.SetActive(true);
            SoundON.SetActive(false);
            Constant.SetSoundStatus(true);
            this.SoundManager.PlaySound(11);
            this.SoundManager.PlaySound(37);
        }
        else
        {
            SoundOff.SetActive(false);
            SoundON.SetActive(true);
            Constant.SetSoundStatus(false);
        }

    }
    public void OnMusicPressed()
    {
       
        // A stored true value stops the menu music, matching Start, which plays it only when the
        // status is false.
        if (!Constant.GetMusicStatus())
        {
            MusicOFF.SetActive(true);
            MusicON.SetActive(false);
            Constant.SetMusicStatus(true);
            MenuMusic.GetComponent<AudioSource>().Stop();
        }
        else
        {
            MusicOFF.SetActive(false);
            MusicON.SetActive(true);
            Constant.SetMusicStatus(false);
            MenuMusic.GetComponent<AudioSource>().Play();
        }
    }

    public void RateUs()
    {
        ConsoliGSSUtills.logScreen("Rate US MM:YES");

        rateUs.SetActive(false);
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        play.SetActive(true);
        
		Application.OpenURL(ConsoliAds.Instance.RateUsURL());


    }
    public void RateUsLater()
    {
        ConsoliGSSUtills.logScreen("Rate US MM:NO");
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        play.SetActive(true);
        rateUs.SetActive(false);
    }
    public void OnRemoveAdsPressed()
    {
        ConsoliGSSUtills.logScreen("Remove Ads Clicked");
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        GSSInAppPurchases.PurchaseItem(
            GSSInAppPurchases.instance.SKUS[0].ID, this);
    }
    public void OnSettingPresssed()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        Setting.SetActive(true);
        // Sets the icons from the stored flags each time the settings open, because toggles may
        // have happened on earlier visits.
        if (!Constant.GetSoundStatus())
        {
            SoundOff.SetActive(false);
            SoundON.SetActive(true);

        }
        else
        {
            SoundOff.SetActive(true);
            SoundON.SetActive(false);
        }
        if (!Constant.GetMusicStatus())
        {
            MusicOFF.SetActive(false);
            MusicON.SetActive(true);

        }
        else
        {
            MusicOFF.SetActive(true);
            MusicON.SetActive(false);

        }
    }
    public void MoregamesPressed()
    {
        ConsoliGSSUtills.logScreen("More Games Clicked");
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());

    }
    public void PrivacyPolicy()
    {
        ConsoliGSSUtills.logScreen("Privacy Policy Clicked");
        Application.OpenURL("http://studio.example/privacy/");
    }
    public void OnSettingBackPressed()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        Setting.SetActive(false);

    }
    public void UnlockNextLevel()
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        // Example: 1500 coins with an unlock value of 1000 leaves 500 and raises the saved level
        // by one.
        if (Constant.NextLevelUnlockValue <= PlayerPrefs.GetInt(Constant.PlayerCoins))
        {
            PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins) - Constant.NextLevelUnlockValue);
            if (LevelUnlock != null)
                LevelUnlock.Invoke();
            Constant.IsNeXtLevelUnlock = true;
            UpdateCoins();
        }


    }
    /// <summary>
    /// Initialized here, so the null check in UnlockNextLevel passes unless it is reassigned.
    /// </summary>
    System.Action LevelUnlock = () =>
    {
        PlayerPrefs.SetInt(Constant.level, PlayerPrefs.GetInt(Constant.level) + 1);
        Constant.currentLevel++;
    };
    IEnumerator NotEnoughcoinsCOROUTINE()
    {
        NotEnoughCoins.SetActive(true);
        yield return new WaitForSeconds(2);
        NotEnoughCoins.SetActive(false);
    }
    #region InApp Purchases
    public void buyItem(int inappID)
    {
        this.SoundManager.PlaySound(SoundConstants.BUTTON_SOUND);
        // inappID indexes SKUS; the result comes back through PurchaseSuccessful or
        // PurchaseFailed.
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[inappID].ID, this);
    }

    public void PurchaseSuccessful(string sku)
    {
		// Matched against SKUS entries 0 to 7: remove ads, all levels, all vehicles, then coin
		// packs of 2000, 5000, 10000, 20000 and 35000.
		if (sku.Equals(GSSInAppPurchases.instance.SKUS[0].ID))
		{
			ConsoliGSSUtills.removeAds();		
			ConsoliGSSUtills.logScreen("InApp: Ads Removed successfully:");
			RemoveAds.GetComponent<Button>().interactable = false;
			PlayerPrefs.SetInt("RemoveAds", 1);
			
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[1].ID))//Level Unlock
		{

			PlayerPrefs.SetInt(Constant.level, 10);
			// Written to disk at once so the level unlock survives an app exit.
			PlayerPrefs.Save();
			Constant.currentLevel = 10;
			
			// FindObjectsOfType returns only active objects, which are the locks still showing.
			LockedButtonController []locks=FindObjectsOfType<LockedButtonController>();
			for(int i=0;i<locks.Length;i++)
			{
				locks[i].gameObject.SetActive(false);
			}
			ConsoliGSSUtills.logScreen("InApp:Unlock All Levels successfully");
			WatchVideoToPlayBonusLevel.SetActive(false);
			PlayerPrefs.SetInt("UnlockAllLevels", 1);
			unlockAllLevels.SetActive(false);
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[2].ID))//Unlock all vehicles
		{

			FindObjectOfType<VehicleManager>().UnlockAllCars();
			UnlockPrice.SetActive(false);
            vehiclesUnlocked = true;
			UnlockAllVehicles.SetActive(false);
			
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[3].ID))
		{

			// Coin packs add onto the 1000 default when no coins were saved.
			PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 2000);
			UpdateCoins();
			
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[4].ID))
		{

			PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 5000);
			UpdateCoins();
			
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[5].ID))
		{

			PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 10000);
			UpdateCoins();
			
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[6].ID))
		{

			PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 20000);
			UpdateCoins();
			
		}
		else if (sku.Equals(GSSInAppPurchases.instance.SKUS[7].ID))
		{

			PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins, 1000) + 35000);
			UpdateCoins();
			
		}
    }

    /// <summary>
    /// A failed purchase leaves all state unchanged.
    /// </summary>
    public void PurchaseFailed(string sku)
    {
    }
    #endregion

}
