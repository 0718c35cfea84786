/*
 * Runs gameplay scenarios through the Play base class and checks what the HUD, player car,
 * enemies, weapons, waves, pause flow and sound manager show or hold afterwards. Each test starts
 * a level with Enter or Level, then passes command strings to Do, such as waits, HUD method calls,
 * key presses and player translations. It then asserts on shown objects, component fields,
 * Constant statics and saved prefs. Timings are checked by pairs of asserts on either side of a
 * wait, so each pair brackets when an event happens. The properties at the top read the bullet
 * counter and tutorial texts, and DriveTo turns a target point into a translate command.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : Play
{
    GamePlayHud Hud => Object.FindObjectOfType<GamePlayHud>();
    string Count => Hud.bulletCount.GetComponentInChildren<Text>(true).text;
    string Tutorial => Hud.TutorialObjectiveDialog.GetComponentInChildren<Text>(true).text;
    /// <summary>
    /// SingleOrDefault gives null when no object carries a BulletBox and throws when more than one
    /// does, so asserts that read Box also require at most one box.
    /// </summary>
    static GameObject Box => Engine.Objects.SingleOrDefault(g => g.GetComponent<BulletBox>());

    static void DriveTo(Vector3 to)
    {
        // The offset from the car's current position is sent. For example, a car at (0, 0, 2) and
        // a target of (0, 0, 17) give "Player Translate 0 0 15".
        Vector3 d = to - Car().transform.position;
        Do($"Player Translate {d.x} {d.y} {d.z}", "wait 0.1");
    }

    [Fact]
    public void entering_a_level_sets_car_sky_objective_bullets_music_and_wave()
    {
        // Set before Enter, so the scene starts with PlayerCar2 shown and PlayerCar0 hidden.
        PlayerPrefs.SetInt("VehicleSelected", 2);
        Enter(2);
        Assert.Same(Hud.NightSkyBox, RenderSettings.skybox);
        Assert.Equal(Constant.ObjectiveLvl2, Hud.Objective.text);
        Assert.Equal("20/20", Count);
        Assert.True(Shown("PlayerCar2") && !Shown("PlayerCar0"));
        // Music is already playing at 1.9 seconds, while the objective dialog first shows between
        // 1.9 and 2.1 seconds.
        Do("wait 1.9");
        Assert.True(Get<AudioSource>("GameplayMusic").isPlaying);
        Assert.False(Shown("Objectivedialog"));
        Do("wait 0.2");
        Assert.True(Shown("Objectivedialog") && !Shown("CarControls"));
        // The car controls and map only appear once the objective dialog is closed.
        Do("HUD CloseObjectiveDialog");
        Assert.True(Shown("CarControls") && Shown("Map"));
        Assert.Equal(200f, Car().currentHealth);
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
    }

    [Fact]
    public void minigun_fires_volleys_that_hurt_the_enemy_in_line_until_the_clip_is_empty()
    {
        Level(1);
        Do("HUD FireBullets true");
        Assert.True(Find("Tracer").GetComponent<ParticleSystem>().emission.enabled);
        Assert.True(Get<AudioSource>("MiniGun").isPlaying && Get<MeshRenderer>("Flash").enabled);
        // Firing, then one second paused and one second after resuming, leaves 18 of 20 rounds, so
        // only the first 0.2333 seconds of firing spent rounds.
        Do("wait 0.2333", "HUD OnPausePressed", "wait 1", "HUD OnResumePressed", "wait 1");
        Assert.Equal("18/20", Count);
        Assert.Equal(18, Hud.bulletCounter);
        Assert.True(Get<HealthScript>("Enemy0a").currentHealth < 20f);
        // The car is turned to face along x before the rest of the clip is fired for five seconds.
        Car().transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Do("HUD FireBullets true", "wait 5");
        Assert.Equal("0/20", Count);
        Quaternion barrel = Find("Barrel").transform.localRotation;
        // A quaternion with zero x and y turns only about the local z axis, so the barrel has spun
        // about z alone.
        Assert.True(barrel.x == 0f && barrel.y == 0f && barrel.z != 0f);
        Assert.True(Shown("BulletsEmpty"));
        Assert.NotNull(Box);
        Do("HUD FireEmptyBullets");
        Assert.True(Get<AudioSource>("emptyFirBarrel").isPlaying);
    }

    [Fact]
    public void reaching_the_bullet_box_refills_the_clip()
    {
        Level(1);
        Do("HUD FireBullets true", "wait 5.5");
        GameObject box = Box;
        DriveTo(box.transform.position);
        Assert.Equal("20/20", Count);
        // Picking up the box hides it and clears both the HUD's box flag and the empty warning.
        Assert.False(Shown("BulletsEmpty") || box.activeSelf || Hud.bulletBoxVisible);
        Do("HUD FireBullets true", "wait 0.25");
        Assert.NotEqual("20/20", Count);
    }

    [Fact]
    public void rocket_launcher_cools_down_and_its_rocket_and_blast_hit_the_target()
    {
        Level(1);
        Do("HUD FireRocketLauncher");
        Assert.False(Get<Button>("RocketButton").interactable);
        Do("wait 1.1");
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Assert.True(Shown("ExplosiveDamage(Clone)") && Shown("Explosion(Clone)"));
        // A value at or below -50 shows that the blast took Enemy0a's health well past zero.
        Assert.True(Get<HealthScript>("Enemy0a").currentHealth <= -50f);
        Do("wait 4.1");
        Assert.False(Shown("ExplosiveDamage(Clone)"));
        Do("wait 5");
        // Timed from the launch, the button is still locked at 10.2 seconds and free again at
        // 12.7, so the cooldown ends between those two times.
        Assert.False(Get<Button>("RocketButton").interactable);
        Do("wait 2.5");
        Assert.True(Get<Button>("RocketButton").interactable);
    }

    [Fact]
    public void a_killed_enemy_counts_stops_wrecks_slows_time_and_goes()
    {
        Level(1);
        GameObject enemy = Find("Enemy0a");
        enemy.GetComponent<HealthScript>().Damage(10f);
        // Health is drawn as the bar's z scale, so 10 damage must leave the enemy at half its
        // health.
        Assert.Equal(0.5f, enemy.GetComponent<HealthScript>().HealthBar.transform.localScale.z);
        Assert.True(enemy.GetComponent<HealthScript>().SmokeParticle.activeSelf);
        enemy.GetComponent<HealthScript>().Damage(11f);
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Assert.False(enemy.GetComponent<RCC_CarControllerV3>().enabled || enemy.GetComponent<RCC_AICarController>().enabled || enemy.GetComponent<EnemyDamage>().enabled);
        // A kill slows time to half speed; it is back to 1 by 4.7 seconds, and the enemy is
        // destroyed by 5.7.
        Assert.Equal(0.5f, Time.timeScale);
        Do("wait 0.7");
        Assert.True(enemy.GetComponent<HealthScript>().destroyedObjects.activeSelf);
        Do("wait 4");
        Assert.Equal(1f, Time.timeScale);
        Do("wait 1");
        Assert.False(enemy);
    }

    [Fact]
    public void player_takes_hits_from_enemies_drums_and_falls_and_fails()
    {
        Level(1);
        DriveTo(new Vector3(0, 0, 17));
        // The enemy at (0, 0, 17) costs 10 of 100 health, which the bar shows as 90 / 100 = 0.9.
        Assert.Equal(90f, Car().currentHealth);
        Assert.Equal(0.9f, Get<Image>("HealthBar").fillAmount);
        DriveTo(new Vector3(-19, 0, 0));
        // The drum at (-19, 0, 0) takes 5 more and shows its explosion; UpdateHealth then restores
        // the car to 100.
        Assert.Equal(85f, Car().currentHealth);
        Assert.True(Shown("DrumExplosion"));
        Car().UpdateHealth();
        Assert.Equal(100f, Car().currentHealth);
        DriveTo(new Vector3(0, -30, 0));
        // Falling to y = -30 does not fail the level at once; the fail screen shows within 4 more
        // seconds, with an empty health bar.
        Assert.False(Shown("LevelFail"));
        Do("wait 4");
        Assert.True(Shown("LevelFail"));
        Assert.Equal(0f, Hud.HealthBar.GetComponent<Image>().fillAmount);
        // The skip button is locked on the first fail and unlocked on the fail that follows a
        // restart.
        Assert.False(Get<Button>("WatchVideoToSkipButton").interactable);
        Do("HUD OnRestartPressed", "wait 2.1", "HUD CloseObjectiveDialog");
        DriveTo(new Vector3(0, -30, 0));
        Assert.True(Hud.WatchVideoToSkipButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void waves_come_through_the_garage_and_the_last_one_completes_the_level()
    {
        Level(2, reached: 2);
        // A rocket plus 100 damage to Enemy0b clear the first wave, and the garage scene follows
        // within 8 seconds with the HUD hidden.
        Do("HUD FireRocketLauncher", "wait 1.1");
        Find("Enemy0b").GetComponent<HealthScript>().Damage(100f);
        Do("wait 8");
        Assert.True(Shown("GarageCamera") && Shown("CarAnimation1") && !Shown("HUD"));
        Assert.Equal("GarageAnimationLevel4", Get<Animator>("GarageCamera").playing);
        Assert.False(Shown("Enemy1a"));
        // Four seconds into the garage animation, the HUD and the second wave are back.
        Do("wait 4");
        Assert.True(Shown("HUD") && Shown("Enemy1a") && Shown("Enemy1b"));
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
        Do("HUD FireRocketLauncher", "wait 11", "HUD FireRocketLauncher", "wait 6");
        // Level complete comes between 6 and 9 seconds after the second rocket; it pays 500 coins
        // and sets the level pref to 3.
        Assert.False(Shown("LevelComplete"));
        Do("wait 3");
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(500, Pref(Constant.PlayerCoins));
        Assert.Equal(3, Pref(Constant.level));
    }

    [Fact]
    public void pause_resume_restart_home_and_next()
    {
        Level(1);
        // Escape toggles the pause dialog whichever way it was last opened or closed. The time
        // scale check accepts any value below 0.001.
        Do("key Escape");
        Assert.True(Shown("PauseDialog"));
        Assert.True(Time.timeScale < 0.001f);
        Do("key Escape");
        Assert.False(Shown("PauseDialog"));
        Do("HUD OnPausePressed", "key Escape");
        Assert.False(Shown("PauseDialog"));
        Do("key Escape", "HUD OnResumePressed", "key Escape");
        Assert.True(Shown("PauseDialog"));
        Do("HUD OnResumePressed");
        Assert.Equal(1f, Time.timeScale);
        // A second of firing followed by Restart leaves a full clip in the restarted level.
        Do("HUD FireBullets true", "wait 1", "HUD OnRestartPressed", "wait 0.1");
        Assert.Equal("20/20", Count);
        Do("HUD OnHomePressed", "wait 0.1");
        Assert.Equal(Constant.HomeScreen, SceneManager.GetActiveScene().name);
        Engine.Load(Constant.GameplayScreen);
        Do("wait 0.1", "HUD OnNextPressed", "wait 0.1");
        Assert.True(Shown("CarSelectionScreen"));
    }

    [Fact]
    public void back_mirror_toggles_the_back_camera_map_and_buttons()
    {
        Level(1);
        Do("HUD OnBackCameraPressed");
        Assert.True(Shown("BackCameraObject") && Shown("BackMirrorButtonTransparent"));
        Assert.False(Shown("Map") || Shown("BackMirrorButton"));
        Do("HUD OnBackCameraPressed");
        Assert.False(Shown("BackCameraObject") || Shown("BackMirrorButtonTransparent"));
        Assert.True(Shown("Map") && Shown("BackMirrorButton"));
    }

    [Fact]
    public void fail_videos_respawn_the_car_or_unlock_the_next_level()
    {
        Level(1);
        Car().transform.rotation = Quaternion.Euler(0, 90, 0);
        Car().Damage(101f);
        // After a 101-damage kill, video 1 respawns the car with 50 health at y = 3 and identity
        // rotation, despite the earlier 90 degree turn.
        Do("wait 4.1", "HUD WatchVideoClicked 1");
        Assert.Equal(50f, Car().currentHealth);
        Assert.Equal(3f, Car().transform.position.y);
        Assert.Equal(Quaternion.identity, Car().transform.rotation);
        Assert.True(Shown("LevelFail"));
        // The fail screen stays up for up to 1.1 seconds after the respawn.
        Do("wait 1.1");
        Assert.False(Shown("LevelFail"));
        // Video 0 instead unlocks the next level by setting the level pref to 2.
        Do("HUD WatchVideoClicked 0");
        Assert.Equal(2, Pref(Constant.level));
    }

    [Fact]
    public void tutorial_runs_from_the_first_hit_to_level_complete()
    {
        Enter(0);
        // At 2.1 seconds the tutorial dialog's button is still hidden; by 4.5 seconds its first
        // objective and OK button are showing.
        Do("wait 2.1");
        Assert.False(Hud.TutorialObjectiveDialog.GetComponentInChildren<Button>(true).gameObject.activeSelf);
        Do("wait 2.4");
        Assert.Equal("\n\nHit the car in front of you to destroy it.", Tutorial);
        Assert.True(Shown("OK"));
        Do("HUD CloseObjectiveDialog");
        Do("HUD FireRocketLauncher", "wait 1.1");
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
        Do("wait 4.5");
        // 4.5 seconds after the rocket kill, the car sits at x = 50; 3.5 seconds later the clip
        // reads empty and the tutorial asks for bullets.
        Assert.Equal(50f, Car().transform.position.x);
        Do("wait 3.5");
        Assert.Equal("0/20", Count);
        Assert.Contains("Collect bullets", Tutorial);
        // Reaching the ninth box in the HUD's list refills the clip and brings up the fire button
        // and count.
        DriveTo(Hud.BulletBoxes[8].transform.position);
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Assert.True(Shown("BulletFireButton") && Shown("BulletCount"));
        Assert.Equal("20/20", Count);
        Do("wait 6");
        Assert.Contains("You got bullets", Tutorial);
        Do("HUD CloseObjectiveDialog", "wait 1.6");
        Assert.True(Shown("LastEnemy"));
        // Three seconds of fire at the last enemy bring the counter to 0, and level complete
        // follows within 5 more seconds.
        Do("HUD FireBullets true", "wait 3");
        Assert.Equal(0, Constant.EnemyTaskLevelBase);
        Do("wait 5");
        Assert.True(Shown("LevelComplete"));
    }

    [Fact]
    public void garage_door_rises_to_five()
    {
        Level(2);
        Object.FindObjectOfType<LevelBaseTask>().CarAnimation[0].SetActive(true);
        Do("wait 2");
        // The two ranges fit a rise of about one unit a second once the car animation starts,
        // stopping at five.
        Assert.InRange(GameObject.FindWithTag("Door").transform.position.y, 1.9f, 2.1f);
        Do("wait 5");
        Assert.InRange(GameObject.FindWithTag("Door").transform.position.y, 5f, 5.02f);
    }

    [Fact]
    public void sound_manager_plays_stops_and_stays_silent_when_off()
    {
        Level(1);
        SoundManager sound = Get<SoundManager>("SoundManager");
        AudioSource source = sound.SoundAudioSource;
        source.Stop();
        // Sound 44 starts only after a delay of up to 1.1 seconds, and its clip is
        // DogAttack1Sound.
        sound.PlaySound(44);
        Assert.False(source.isPlaying);
        Do("wait 1.1");
        Assert.True(source.isPlaying);
        Assert.Same(sound.DogAttack1Sound, source.clip);
        // Sound 11 leaves the source silent, and sound 0 sets its volume to 0.5 after a short
        // wait.
        sound.PlaySound(11);
        Assert.False(source.isPlaying);
        sound.PlaySound(0);
        Do("wait 0.1");
        Assert.Equal(0.5f, source.volume);
        // Sound 100 through PlaySoundWithAudioSource plays nothing, and after StopSound neither
        // does sound 1.
        sound.PlaySoundWithAudioSource(source, 100);
        Assert.False(source.isPlaying);
        sound.StopSound();
        sound.PlaySound(1);
        Assert.False(source.isPlaying);
        sound.StartSound();
        sound.PlayMusic(1);
        Assert.Same(sound.gamePlayMusic, sound.MusicAudioSource.clip);
        sound.StopMusic();
        // GetMusicStatus reads true after StopMusic and false after StartMusic.
        Assert.True(Constant.GetMusicStatus());
        sound.StartMusic();
        Assert.False(Constant.GetMusicStatus());
    }
}
