/*
 * Holds game-wide mutable state as static fields that scripts read and write directly, with no
 * instances. The fields cover settings, level progress, per-level counters, health, and input and
 * animation flags. The joystick scripts, for example, read game_Pause, isStandAnimRunning and
 * isHorseAnimatingJumporRearUp and write isPlayerMoving. reset() returns the per-level fields to
 * their starting values. Fields it does not touch keep their values across calls, including
 * game_Pause, MaxLevels, LevelId, soundsEnabled, TotalEnemies, targetTime, LevelCount,
 * LevelSelectionCount, WeaponID and isTouchScreen.
 */
using UnityEngine;

public class StaticVariables
{
	
	public static bool soundsEnabled = true;
	
	// Max level that user have unlock
	public static int MaxLevels = 15;
	public static int Count;
	public static bool Check = true;
	public static string LevelString = "LevelPref";
	public static int LevelId = 6;
	public static string LevelPrefs = "Levels";
	
	public static int AnimalD = 1;
	
		
	public static bool FireCheck;
	public static bool FirstFireCheck;
	public static int MousePos;
	public static bool IsAnim;
	public static bool Isfirsttimetouched;
	public static bool ContractKillerCheck;
	public static int LevelCount = 0 ;
	public static int KittenPicUp ;
	
	/// <summary>
	/// Set to 1.0 by reset, so it is kept as a fraction, unlike EnemyHealth, which reset sets to
	/// 100.
	/// </summary>
	public static float PlayerHealth;
	public static int EnemyHealth;
	/// <summary>
	/// Set true by the joystick scripts while they turn the player, and cleared on release and by
	/// reset.
	/// </summary>
	public static bool isPlayerMoving ;
	public static bool IsReverse;
	/// <summary>
	/// When true, PlayerJoyStick ignores all input; reset leaves it unchanged.
	/// </summary>
	public static bool game_Pause;
	public static bool isHorseAnimatingJumporRearUp;
	public static bool isStandAnimRunning;
	public static int LevelCompCount;
	
	public static float targetTime;
	public static int TotalEnemies ; 
	public static int noOfEnemyKilled;
	public static bool LevelCompleted;
	public static bool GameOver;
	public static bool PersonCarControls;
	
	public static bool IsForward;
	public static float LevelDistance = 0.0f;
	
	public static bool CarLevel;
	public static bool carStop;
	public static bool RescueLevel;
	public static bool MidLevel;
	public static bool isFiring;
	public static bool ParkingReached;
	public static bool OutsideBank;
	public static bool TimeCheck;
	public static int noOfSoldierOut;
	public static int LevelSelectionCount = 0;
	
	
	
	public static int WhiteMouse;
	public static int BrownMouse;
	public static int FoodCount;
	public static int FeedBrownMouse;
	public static int FeedWhiteMouse;
	public static int FoodInex;
	public static bool isTouchScreen;
	public static int WeaponID;
	
	/// <summary>
	/// Restores per-level counters and flags between levels. The field initialisers run only once,
	/// so reset is the only place these values are set back; any new per-level field needs its own
	/// line here.
	/// </summary>
	public static void reset ()
	{
		ContractKillerCheck = false;
		Count = 0;
		FirstFireCheck = false;
		IsAnim = false;
		isPlayerMoving = false;
		isHorseAnimatingJumporRearUp = false;
		isStandAnimRunning = false;
		LevelCompCount = 0 ;
		FireCheck = false ;
		IsReverse = false ;
		BrownMouse = 0;
		WhiteMouse = 0;
		MousePos = 0;
		FeedBrownMouse =0;
		FeedWhiteMouse = 0;
		FoodCount = 0;
		KittenPicUp = 0;
		Check = true;
		EnemyHealth = 100;
		PlayerHealth = 1.0f;		
		LevelCompleted = false;
		GameOver = false;
		PersonCarControls = false;
		carStop = false;
		MidLevel = false;
		
		noOfEnemyKilled = 0;
		
		isFiring = false;
		ParkingReached = false;
		OutsideBank = false;
		noOfSoldierOut = 0;
		CarLevel = false;
		IsForward = false;
		RescueLevel = false;
		TimeCheck = false;
	}
	
}
