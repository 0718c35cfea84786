/*
 * Checks gameplay rules on levels entered directly: damage thresholds, task counting, waves,
 * unlock progression and navigation back from gameplay.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void Health_thresholds_for_smoke_kills_and_death()
    {
        Level(1);
        HealthScript enemy = Get<HealthScript>("Enemy0a");
        // 9.9 damage leaves the enemy without smoke, and a total of 20 turns it on. Killing the
        // enemy lowers the task count from 2 to 1.
        enemy.Damage(9.9f);
        Assert.False(enemy.SmokeParticle.activeSelf);
        enemy.Damage(10.1f);
        Assert.True(enemy.SmokeParticle.activeSelf);
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
        enemy.Damage(1f);
        enemy.Damage(1f);
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        // The car smokes only after a total of 100 damage, and even that does not fail the level
        // within 5.
        Car().Damage(59f);
        Assert.False(Car().SmokeParticle.activeSelf);
        Car().Damage(41f);
        Assert.True(Car().SmokeParticle.activeSelf);
        Do("wait 5");
        Assert.False(Shown("LevelFail"));
    }

    [Fact]
    public void Tutorial_first_task_is_killed_by_any_hit()
    {
        // In level 0 a single 1-point hit kills the first enemy.
        Level(0);
        Get<HealthScript>("Enemy").Damage(1f);
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
    }

    [Fact]
    public void Third_wave_comes_after_the_second()
    {
        Level(3);
        foreach (string wave in new[] { "0", "1" })
        {
            Get<HealthScript>("Enemy" + wave + "a").Damage(100f);
            Get<HealthScript>("Enemy" + wave + "b").Damage(100f);
            // Each wave is killed and given 14 before the next. After the second wave, the third
            // pair appears and the count reads 2.
            Do("wait 14");
        }
        Assert.True(Shown("Enemy2a") && Shown("Enemy2b"));
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
    }

    [Fact]
    public void Replaying_an_older_level_unlocks_nothing()
    {
        // With level 3 already reached, finishing level 1 after a 101-point hit and the HUD video
        // button leaves the reached level at 3.
        Level(1, reached: 3);
        Car().Damage(101f);
        Do("wait 4.1", "HUD WatchVideoClicked 0");
        Get<HealthScript>("Enemy0a").Damage(100f);
        Get<HealthScript>("Enemy0b").Damage(100f);
        Do("wait 7");
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(3, Pref(Constant.level));
    }

    [Fact]
    public void Escape_waits_for_the_objective_and_hits_wait_for_their_cooldown()
    {
        Enter(1);
        // Escape opens no pause while the objective dialog is still open.
        Do("wait 2.1", "key Escape");
        Assert.False(Shown("PauseDialog"));
        Do("HUD CloseObjectiveDialog");
        // Three quick passes cost only one hit (95). After the 2.1 cooldown, two more passes cost
        // one more hit (90).
        Do("Player Translate -19 0 0", "Player Translate 19 0 0", "Player Translate -19 0 0");
        Assert.Equal(95f, Car().currentHealth);
        Do("wait 2.1", "Player Translate 19 0 0", "Player Translate -19 0 0");
        Assert.Equal(90f, Car().currentHealth);
        // With EnemyDamage disabled on Enemy0a, passing that enemy deals no damage.
        Get<EnemyDamage>("Enemy0a").enabled = false;
        Do("Player Translate 19 0 17");
        Assert.Equal(90f, Car().currentHealth);
    }

    [Fact]
    public void Only_the_pulsing_lock_plays_a_video_and_progress_survives_a_restart()
    {
        PlayerPrefs.SetInt(Constant.level, 4);
        PlayerPrefs.SetInt(Constant.PlayerCoins, 20);
        Launch();
        Assert.Equal("20", Get<Text>("PlayerCoins").text);
        // Only Lock5, the lock after reached level 4, unlocks by video; pressing Lock6 leaves the
        // level at 4.
        Do("Menu Play", "Menu OnNextPressed", "Menu NextPage", "Menu NextPage", "wait 0.1", "Lock6 UnlockLevel");
        Assert.Equal(4, Pref(Constant.level));
        Assert.False(Shown("Lock4"));
        Do("Lock5 UnlockLevel");
        Assert.Equal(5, Pref(Constant.level));
    }

    [Fact]
    public void Next_from_gameplay_opens_car_selection_and_back_returns_to_the_first_screen()
    {
        Launch();
        // Isnext makes the home scene open at car selection. Back then returns to the first screen
        // and clears the flag.
        Constant.Isnext = true;
        Engine.Load(Constant.HomeScreen);
        Do("wait 0.1", "Menu OnBackPressed");
        Assert.True(Shown("play") && !Shown("CarSelectionScreen") && !Shown("backButton"));
        Assert.False(Constant.Isnext);
    }
}
