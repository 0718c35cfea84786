using UnityEngine;

/// <summary>
/// Saved-prefs keys, scene names and the state shared between the menu and gameplay scripts.
/// </summary>
public class Constant
{
	public const string level = "level";
	public const string PlayerCoins = "PlayerCoins";
	public const string HomeScreen = "MainMenu";
	public const string GameplayScreen = "GamePlay";

	public static int currentLevel;
	public static int Selected_Level;
	// Kills (or tutorial steps) left in the current wave.
	public static int EnemyTaskLevelBase;
	public static int LevelBaseCoins;
	public static int NextLevelUnlockValue = 500;
	public static bool IsNeXtLevelUnlock;
	// Set when gameplay asks the menu to open straight on car selection.
	public static bool Isnext;
	// The scene that the loading screen loads next.
	public static string CurrentScene;

	public const string ObjectiveLvl1 = "Destroy the enemy cars in the arena.";
	public const string ObjectiveLvl2 = "Destroy both waves of enemy cars.";
	public const string ObjectiveLvl3 = "Survive three waves and destroy every enemy car.";
	public const string ObjectiveLvl4 = "Destroy the enemy cars before they wreck you.";
	public const string ObjectiveLvl5 = "Destroy both waves of enemy cars by day.";
	public const string ObjectiveLvl6 = "Destroy three waves of enemy cars by night.";
	public const string ObjectiveLvl7 = "Destroy the enemy cars; mind the drums.";
	public const string ObjectiveLvl8 = "Destroy both waves of enemy cars.";
	public const string ObjectiveLvl9 = "Destroy three waves of enemy cars.";
	public const string ObjectiveLvl10 = "Destroy the last enemy cars and win the arena.";

	// 1 in "SoundStatus" and "MusicStatus" means off, as SoundManager writes them.
	public static bool GetSoundStatus() { return PlayerPrefs.GetInt("SoundStatus", 0) == 1; }
	public static void SetSoundStatus(bool off) { PlayerPrefs.SetInt("SoundStatus", off ? 1 : 0); }
	public static bool GetMusicStatus() { return PlayerPrefs.GetInt("MusicStatus", 0) == 1; }
	public static void SetMusicStatus(bool off) { PlayerPrefs.SetInt("MusicStatus", off ? 1 : 0); }
	// True once the player has answered the rate-us prompt.
	public static bool GetRateUsStatus() { return PlayerPrefs.GetInt("RateUsStatus", 0) == 1; }
	public static void SetRateUsStatus(bool answered) { PlayerPrefs.SetInt("RateUsStatus", answered ? 1 : 0); }
}
