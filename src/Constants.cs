using UnityEngine;

/// <summary>
/// Level 5's shared state and the preference keys. The unlocked-levels key is the one level
/// selection reads, so finishing level 5 unlocks level 6 there.
/// </summary>
public class Constants
{
	public static string PLAYER_PREF_LEVELS_UNLOCKED = StaticVariables.LevelString;
	public static string GAME_MUSIC = "GameMusic";
	public static string GAME_SOUNDS = "GameSounds";

	public static int LevelCount;
	public static float playerTotalHealth = 100;
	public static float PlayerHealth;
	// Nothing sets it; the blood flash waits for it to pass 0.5.
	public static float TimeForWave = 1;
	public static bool isGameSlow;
	public static bool IsLevelCompleted;
	public static bool isGameOver;
	public static bool isGamePaused;
}
