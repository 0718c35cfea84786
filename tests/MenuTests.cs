/*
 * Drives the main menu end to end through the shared Play helpers. Each test starts from a reset
 * engine and launches from the splash scene. Steps are sent as text lines through Do, and results
 * are read back from PlayerPrefs, live scene objects and the captured console output. The coin and
 * level arithmetic in the assertions assumes the fresh-install values of level 1 and 1000 coins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Looked up on every access rather than cached, so it resolves to the menu instance in
    /// whichever scene is loaded at that moment.
    /// </summary>
    MainMenuScript Menu => Object.FindObjectOfType<MainMenuScript>();

    [Fact]
    public void launch_saves_a_fresh_install_plays_the_intro_and_opens_the_menu()
    {
        Engine.Load("Splash");
        // A fresh install is seeded at level 1 with 1000 coins as soon as the splash scene loads,
        // before any wait.
        Assert.Equal(1, Pref(Constant.level));
        Assert.Equal(1000, Pref(Constant.PlayerCoins));
        Do("wait 0.2");
        // The intro movie can only be observed through the console text that Play captures.
        Assert.True(Printed("Movie Intro.mp4"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Shown("GameState"));
    }

    [Fact]
    public void menu_shows_coins_music_banner_and_every_third_visit_the_rate_dialog()
    {
        Launch();
        Assert.Equal("1000", Get<Text>("PlayerCoins").text);
        Assert.True(Get<AudioSource>("MenuMusic").isPlaying);
        Assert.True(Printed("Ad banner"));
        Do("key Escape");
        Assert.True(Printed("Ad exit"));
        int dialogs = 0;
        for (int visit = 0; visit < 3; visit++)
        {
            // Each reload counts as one visit. The dialog must be absent after the first wait, so
            // it can only appear between the two checks, and it appears on just one of the three
            // visits.
            Engine.Load(Constant.HomeScreen);
            Do("wait 0.9");
            Assert.False(Shown("rateUs"));
            Do("wait 0.2");
            if (Shown("rateUs")) dialogs++;
        }
        Assert.Equal(1, dialogs);
        // After a further wait, pressing RateUs opens the rating link.
        Do("wait 1.2", "Menu RateUs");
        Assert.True(Printed("OpenURL http://studio.example/rate"));
    }

    [Fact]
    public void settings_switch_sound_and_music_off_and_on()
    {
        Launch();
        Do("Menu OnSettingPresssed");
        Assert.True(Shown("SoundON") && Shown("MusicON") && !Shown("SoundOff"));
        Do("Menu OnSoundPressed", "Menu OnMusicPressed");
        // Both status flags read true once switched off, alongside the Off icons.
        Assert.True(Constant.GetSoundStatus() && Constant.GetMusicStatus());
        Assert.True(Shown("SoundOff") && Shown("MusicOFF"));
        Assert.False(Get<AudioSource>("MenuMusic").isPlaying);
        // The click source is stopped first, so a later isPlaying of false shows that Play made no
        // sound rather than that an earlier sound had ended.
        Get<AudioSource>("SoundAudioSource").Stop();
        Do("Menu Play");
        Assert.False(Get<AudioSource>("SoundAudioSource").isPlaying);
        Do("Menu OnMusicPressed", "Menu OnSettingBackPressed");
        Assert.True(Get<AudioSource>("MenuMusic").isPlaying);
        Assert.False(Shown("Setting"));
    }

    [Fact]
    public void garage_steps_through_cars_and_buys_a_locked_one()
    {
        Launch();
        Do("Menu Play");
        Assert.True(Shown("CarSelectionScreen") && Shown("graggeCamera"));
        // Car index 1 costs 2000 and cannot be selected while locked. With 1000 coins the unlock
        // is refused, and the notice goes away again within 2.1 of waiting.
        Do("Menu NextCarshowPressed 1");
        Assert.Equal("2000", Get<Text>("CarPrice").text);
        Assert.False(Get<Button>("SelectVehicleButton").interactable);
        Do("Menu onUnlockCarPressed");
        Assert.True(Shown("NotEnoughCoins"));
        Do("wait 2.1");
        Assert.False(Shown("NotEnoughCoins"));
        // With 5000 coins the same unlock succeeds and deducts the price: 5000 - 2000 = 3000.
        PlayerPrefs.SetInt(Constant.PlayerCoins, 5000);
        Do("Menu onUnlockCarPressed");
        Assert.Equal(3000, Pref(Constant.PlayerCoins));
        Assert.True(Get<Button>("SelectVehicleButton").interactable);
        Do("Menu OnNextPressed");
        Assert.Equal(1, Pref("VehicleSelected"));
        Assert.True(Shown("Episode"));
        // After the home scene reloads, VehicleManager still holds the unlock, and stepping to car
        // 2 and back to car 1 shows no price for the bought car.
        Engine.Load(Constant.HomeScreen);
        Assert.Equal(0, VehicleManager.vehicleArray[1].isLoacked);
        Do("Menu Play", "Menu NextCarshowPressed 1", "Menu NextCarshowPressed 1", "Menu PreviousCarshowPressed 1");
        Assert.False(Shown("UnlockPrice"));
    }

    [Fact]
    public void level_selection_pages_pulses_the_next_lock_and_plays_a_level()
    {
        Launch();
        Do("Menu Play", "Menu OnNextPressed", "Menu NextPage");
        // One NextPage press moves to the second page, where Lock2 marks the level after the
        // reached level 1.
        Assert.True(Shown("Page1") && !Shown("Page0"));
        Assert.True(Shown("Lock2"));
        Do("wait 0.2");
        // Only the lock for the next level pulses, while Lock3 keeps its normal scale.
        Assert.True(Find("Lock2").transform.localScale.x > 1.01f);
        Assert.Equal(1f, Find("Lock3").transform.localScale.x);
        // After five NextPage presses in all the next button is hidden, and five PreviousPage
        // presses bring back the page holding Level1.
        for (int i = 0; i < 4; i++) Do("Menu NextPage");
        Assert.False(Shown("NextPageButton"));
        Do("Menu PreviousPage", "Menu PreviousPage", "Menu PreviousPage", "Menu PreviousPage", "Menu PreviousPage", "Level1 OnPlayPressed");
        Assert.Equal(1, Pref("SELECTED_LEVEL"));
        Assert.Equal(Constant.GameplayScreen, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void a_rewarded_video_unlocks_the_pulsing_level_and_pays_no_coins()
    {
        Launch();
        // The rewarded unlock on Lock2 raises the reached level to 2 without touching the 1000
        // coins, and the pulse then passes to Lock3.
        Do("Menu Play", "Menu OnNextPressed", "Menu NextPage", "wait 0.1", "Lock2 UnlockLevel");
        Assert.Equal(2, Pref(Constant.level));
        Assert.False(Shown("Lock2"));
        Assert.Equal(1000, Pref(Constant.PlayerCoins));
        Do("wait 0.1");
        Assert.True(Find("Lock3").GetComponent<LockedButtonController>().isScale);
    }

    [Fact]
    public void coins_unlock_the_next_level_only_when_there_are_enough()
    {
        Launch();
        // A coin unlock costs 500: 1000 - 500 = 500, and the reached level becomes 2.
        Do("Menu Play", "Menu OnNextPressed", "Menu NextPage", "Menu UnlockNextLevel");
        Assert.Equal(500, Pref(Constant.PlayerCoins));
        Assert.Equal(2, Pref(Constant.level));
        Assert.False(Shown("Lock2"));
        // With 499 coins, one short, the unlock is refused and both the level and the coins stay
        // unchanged.
        PlayerPrefs.SetInt(Constant.PlayerCoins, 499);
        Do("Menu UnlockNextLevel");
        Assert.Equal(2, Constant.currentLevel);
        Assert.Equal(499, Pref(Constant.PlayerCoins));
    }

    [Fact]
    public void back_walks_the_screens_and_closes_the_garage_at_the_first()
    {
        Launch();
        // Back from Episode returns to car selection. A second back closes the garage, restores
        // the play button and shows an interstitial ad.
        Do("Menu Play", "Menu OnNextPressed", "Menu OnBackPressed");
        Assert.True(Shown("CarSelectionScreen") && !Shown("Episode"));
        Do("Menu OnBackPressed");
        Assert.False(Shown("CarSelectionScreen") || Shown("graggeCamera") || Shown("backButton"));
        Assert.True(Shown("play"));
        Assert.True(Printed("Ad interstitial 1"));
    }

    [Fact]
    public void menu_videos_pay_coins_or_open_a_bonus_level_above_the_reached_one()
    {
        Launch();
        // Video 0 pays 300 coins: 1000 + 300 = 1300.
        Do("Menu WatchVideoClicked 0");
        Assert.Equal("1300", Get<Text>("PlayerCoins").text);
        // Video 1 starts a bonus level between 2 and 10, above the reached level 1.
        Do("Menu WatchVideoClicked 1", "wait 0.1");
        Assert.InRange(Pref("SELECTED_LEVEL"), 2, 10);
        Assert.Equal(Constant.GameplayScreen, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void purchases_answer_unpaid_and_only_a_successful_one_pays()
    {
        Launch();
        // Before any success callback, buying pack 7 or ad removal only reports the product as
        // unpaid.
        Do("Menu buyItem 7", "Menu OnRemoveAdsPressed");
        Assert.True(Printed("Billing coins_35000 not paid"));
        Assert.Equal(1000, Pref(Constant.PlayerCoins));
        Assert.True(Get<Button>("RemoveAds").interactable);
        // IDs are taken from the purchase list itself, so each call below maps by index. Index 7
        // adds 35000 coins (1000 + 35000 = 36000), 2 unlocks every vehicle, 1 unlocks the levels
        // and 0 removes ads.
        string[] sku = GSSInAppPurchases.instance.SKUS.Select(s => s.ID).ToArray();
        Menu.PurchaseSuccessful(sku[7]);
        Assert.Equal(36000, Pref(Constant.PlayerCoins));
        Menu.PurchaseSuccessful(sku[2]);
        Assert.All(VehicleManager.vehicleArray, v => Assert.Equal(0, v.isLoacked));
        Do("Menu Play", "Menu OnNextPressed", "Menu NextPage");
        // Unlocking the levels while the level page is open updates the visible locks and offer
        // button at once.
        Menu.PurchaseSuccessful(sku[1]);
        Assert.Equal(10, Pref(Constant.level));
        Assert.False(Shown("Lock2") || Shown("unlockAllLevels"));
        Do("Menu NextPage", "wait 0.1");
        Assert.False(Shown("Lock4"));
        Menu.PurchaseSuccessful(sku[0]);
        Assert.False(Get<Button>("RemoveAds").interactable);
        // Earlier ad lines are cleared from the output, so the check below sees only what Escape
        // printed after ads were removed.
        output.GetStringBuilder().Clear();
        Do("key Escape");
        Assert.False(Printed("Ad"));
    }

    [Fact]
    public void about_privacy_more_games_and_coin_packs()
    {
        Launch();
        Do("Menu AboutClicked");
        Assert.True(Shown("AboutDialog"));
        Do("Menu CloseAboutClicked", "Menu PrivacyPolicy", "Menu MoregamesPressed", "Menu ToggleCoinsPackDialog");
        Assert.False(Shown("AboutDialog"));
        Assert.True(Printed("OpenURL http://studio.example/privacy/") && Printed("OpenURL http://studio.example/games"));
        Assert.True(Shown("CoinPackDialog"));
        Do("Menu ToggleCoinsPackDialog");
        Assert.False(Shown("CoinPackDialog"));
    }

    [Fact]
    public void menu_camera_trails_each_target_in_turn_and_the_prop_spins()
    {
        Launch();
        // After 4.5 the camera is still near its first target, below x 1. After 9 in all it sits
        // near x 30, and the prop has turned about 180 degrees.
        Do("wait 4.5");
        Assert.True(Find("MenuCamera").transform.position.x < 1f);
        Do("wait 4.5");
        Assert.InRange(Find("MenuCamera").transform.position.x, 29f, 31f);
        Assert.InRange(Find("Prop").transform.eulerAngles.y, 175f, 185f);
        // switchTarget makes extraTarget the first followed target.
        Do("MenuCamera switchTarget");
        Assert.Same(Find("extraTarget").transform, Get<SmoothFollowMainMenu>("MenuCamera").target[0]);
    }

    [Fact]
    public void itween_samples_move_and_swing_there_and_back_and_link_their_site()
    {
        Launch();
        Assert.True(Printed("iTween works with C#"));
        // MoveSample reaches x 2 at 1, RotateSample reaches 90 degrees on x at 1.3, and MoveSample
        // is back near x 0 at 2.0.
        Do("wait 1");
        Assert.InRange(Find("MoveSample").transform.position.x, 1.95f, 2.05f);
        Do("wait 0.3");
        Assert.InRange(Find("RotateSample").transform.eulerAngles.x, 85f, 95f);
        Do("wait 0.7");
        Assert.InRange(Find("MoveSample").transform.position.x, -0.05f, 0.05f);
        Do("gui http://itween.pixelplacement.com");
        Assert.True(Printed("OpenURL http://itween.pixelplacement.com"));
    }
}
