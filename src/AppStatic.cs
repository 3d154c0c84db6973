/*
 * Holds shared, mutable game settings as static fields: time scales for each category starting at
 * 1, pause and focus flags, sound and vibration switches, and feature toggles that default to on.
 */
using UnityEngine;

public class AppStatic  {
	public static float carTimeScale = 1.0f;
	public static float bulletTimeScale = 1.0f;
	public static float skillTimeScale = 1.0f;
	public static float ballTimeScale = 1.0f;
	public static bool isPausedGame;
	public static bool isFocusedGame;
	public static bool hasMoneyBall;
	public static float moneyWebLine = 8;
    public static bool playSound;
    public static bool playVibrate;
	public static int interstitialRate = 3;

	public static bool hasAd = true;
	public static bool hasPaypal = true;
	public static bool hasAmazon = true;
	public static bool hasSteam = true;
	public static bool hasGP = true;
}
