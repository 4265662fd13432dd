// Stand-ins for the ad, share, billing and game-services back ends, which can't be had here. Each
// says through Debug.Log what it was asked to do:
// - ADCAdManager (video ads): shows no video.
// - AndroidSocialGate (the system's share sheet): shares nothing.
// - AndroidInAppManager (billing): answers unpaid, so nothing is bought.
// - GameCenterManager_Android (leaderboard and achievements): keeps what it is sent, in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ADCAdManager {
	public static void ShowVideoAdByZoneKey(string zoneKey, bool offerV4VCBeforePlay, bool showPopUpAfter) {
		Debug.Log("video ad asked for, zone " + zoneKey + ": no video shown");
	}
}

public class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, string packageNamePattern) {
		Debug.Log("share: " + caption + ": " + message.Replace("\n", " "));
	}

	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) {
		Debug.Log("share: " + caption + ": " + message.Replace("\n", " ") + " with image " + texture.width + "x" + texture.height);
	}
}

public class AndroidInAppManager {
	public static void purchase(string productId) {
		Debug.Log("purchase of " + productId + " not made: unpaid");
	}
}

public class GameCenterManager_Android {
	public static GameCenterManager_Android instance = new GameCenterManager_Android();

	public const string LOSER_ACH_ID = "LOSER";
	public const string SCORE25_ACH_ID = "SCORE25", SCORE50_ACH_ID = "SCORE50", SCORE75_ACH_ID = "SCORE75", SCORE100_ACH_ID = "SCORE100", SCORE200_ACH_ID = "SCORE200";
	public const string HEARTS25_ACH_ID = "HEARTS25", HEARTS50_ACH_ID = "HEARTS50", HEARTS75_ACH_ID = "HEARTS75", HEARTS100_ACH_ID = "HEARTS100", HEARTS200_ACH_ID = "HEARTS200";
	public const string KISS25_ACH_ID = "KISS25", KISS50_ACH_ID = "KISS50", KISS75_ACH_ID = "KISS75", KISS100_ACH_ID = "KISS100", KISS200_ACH_ID = "KISS200";
	public const string ROSE25_ACH_ID = "ROSE25", ROSE50_ACH_ID = "ROSE50", ROSE75_ACH_ID = "ROSE75", ROSE100_ACH_ID = "ROSE100", ROSE200_ACH_ID = "ROSE200";
	public const string TEDDY25_ACH_ID = "TEDDY25", TEDDY50_ACH_ID = "TEDDY50", TEDDY75_ACH_ID = "TEDDY75", TEDDY100_ACH_ID = "TEDDY100", TEDDY200_ACH_ID = "TEDDY200";

	List<string> unlocked = new List<string>();
	int best;

	public void reportAchievement(string id) {
		if(!unlocked.Contains(id)) unlocked.Add(id);
		Debug.Log("achievement: " + id);
	}

	public void submitScore() {
		best = Math.Max(best, GameManager.score);
		Debug.Log("score submitted: " + GameManager.score);
	}

	public void showLeaderBoardsUI() {
		Debug.Log("leaderboard: best " + best);
	}

	public void showAchievementsUI() {
		Debug.Log("achievements: " + string.Join(", ", unlocked));
	}
}
