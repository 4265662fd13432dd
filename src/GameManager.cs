using UnityEngine;

/// <summary>
/// The game's own state: this round's counters and flags, and the settings and lifetime totals
/// saved through PlayerPrefs.
/// </summary>
public class GameManager {

	public static int score;
	public static int heartsCollected;
	public static int kissesCollected;
	public static int rosesCollected;
	public static int teddysCollected;

	public static bool isGameStart;
	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isMusicObjectCreated;

	/// <summary>
	/// Saves the defaults, sound on and ads on, on the first run only.
	/// </summary>
	public static void initFirstRun() {
		if(PlayerPrefs.GetInt("isFirstRun", 1) == 1) {
			PlayerPrefs.SetInt("isFirstRun", 0);
			setSoundOn(true);
			PlayerPrefs.SetInt("isAdsOn", 1);
		}
	}

	public static bool isSoundOn() {
		return PlayerPrefs.GetInt("isSoundOn") == 1;
	}

	public static void setSoundOn(bool isOn) {
		PlayerPrefs.SetInt("isSoundOn", isOn ? 1 : 0);
	}

	public static bool isAdsOn() {
		return PlayerPrefs.GetInt("isAdsOn") == 1;
	}

	public static int getHighScore() {
		return PlayerPrefs.GetInt("highScore");
	}

	/// <summary>
	/// True when this round's score beats the saved best, which then becomes the new best.
	/// </summary>
	public static bool isHighScore() {
		if(score > getHighScore()) {
			PlayerPrefs.SetInt("highScore", score);
			return true;
		}
		return false;
	}

	public static void updateTotalGamesPlayed() {
		addToTotal("totalGamesPlayed", 1);
	}

	public static int getTotalShared() {
		return PlayerPrefs.GetInt("totalShared");
	}

	public static void setTotalShared(int count) {
		PlayerPrefs.SetInt("totalShared", count);
	}

	public static int getTotalLoser() {
		return PlayerPrefs.GetInt("totalLoser");
	}

	public static void setTotalLoser(int count) {
		PlayerPrefs.SetInt("totalLoser", count);
	}

	public static void addToTotalHeartsCollected(int count) {
		addToTotal("totalHearts", count);
	}

	public static void addToTotalKissesCollected(int count) {
		addToTotal("totalKisses", count);
	}

	public static void addToTotalRosesCollected(int count) {
		addToTotal("totalRoses", count);
	}

	public static void addToTotalTeddyCollected(int count) {
		addToTotal("totalTeddies", count);
	}

	public static int getTotalHeartsCollected() {
		return PlayerPrefs.GetInt("totalHearts");
	}

	public static int getTotalKissesCollected() {
		return PlayerPrefs.GetInt("totalKisses");
	}

	public static int getTotalRosesCollected() {
		return PlayerPrefs.GetInt("totalRoses");
	}

	public static int getTotalTeddyCollected() {
		return PlayerPrefs.GetInt("totalTeddies");
	}

	private static void addToTotal(string key, int count) {
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + count);
	}
}
