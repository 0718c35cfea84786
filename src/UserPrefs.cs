/*
 * Holds game-wide state in static fields, so values are shared by every script and last for the
 * session. None of them is written to PlayerPrefs here.
 */
using UnityEngine;

public class UserPrefs : MonoBehaviour
{
	public static string InAppID;

	public static bool isHandBreakPressed = false;

	public static bool isFreeMode = false;

	public static bool isFirstTimeVisit = true;

	public static bool isSoundON = true;

	public static bool isMusicON = true;

	public static int cashInHand = 0;

	public static int levelBonusFactor = 0;

	public static int extraCollection = 0;

	public static float rpmValue = 0f;

	public static float steerValue = 0f;

	public static int currentVehicle = 0;

	public static int currentLevel = 0;

	public static int currentMenu = 0;

	public static int currentSteeringControl = 0;
}
