/*
 * Plays the game through Program.boot and Program.command, then checks the live objects, the
 * static game state, the saved settings and the console log. Each test's constructor clears
 * PlayerPrefs, resets the static music flag, sends console output to the test's own writer and
 * boots again. The helpers start a round, drag a message from its current position and step frames
 * until a miss. Log checks count whole lines, so a sound or achievement logged twice fails an
 * Equal(1, ...).
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the example's scenes and frames, as a player would. The engine's state
/// is static, so the tests of this one class run one at a time, each from a fresh start and fresh
/// saved settings.
/// </summary>
public class GameTests {

	/// <summary>
	/// Collects every Debug.Log and show line once the constructor points Console at it.
	/// </summary>
	StringWriter log = new StringWriter();

	public GameTests() {
		PlayerPrefs.DeleteAll();
		// This flag is static, so without this line a previous test's value would carry into this
		// boot.
		GameManager.isMusicObjectCreated = false;
		Console.SetOut(log);
		Program.boot();
	}

	static void run(params string[] commands) {
		foreach(string command in commands) {
			Program.command(command);
		}
	}

	int logged(string line) {
		// Trim drops a trailing carriage return as well as spaces, so only whole lines match.
		return log.ToString().Split('\n').Count(l => l.Trim() == line);
	}

	static GameplayManager manager { get { return GameplayManager.instance; } }

	static float cableY(int index) {
		return manager.cables[index].transform.position.y;
	}

	static GameObject[] all(string name) {
		// Unlike GameObject.Find, this includes inactive objects and returns every match.
		return Engine.objects.Where(o => o.name == name).ToArray();
	}

	/// <summary>
	/// Starts a round and waits until its first message has reached its cable.
	/// </summary>
	static Message play() {
		// The 0.6 s wait covers the scene load, which startRound sees happen between 0.4 and 0.6 s
		// after startGame.
		run("click startGame", "wait 0.6", "click playGame", "wait 2.8");
		return Engine.objects.Select(o => o.GetComponent<Message>()).First(m => m != null);
	}

	static void drag(Message msg, float y) {
		Vector3 p = msg.transform.position;
		// Starting at the message's centre puts the press inside its 0.7 hit box. Invariant
		// formatting writes a dot, as command's parse expects.
		run(FormattableString.Invariant($"drag {p.x} {p.y} {y}"));
	}

	static void deliver(Message msg) {
		drag(msg, cableY(msg.colorIndex));
		// Two seconds let the fixed message finish its trip, so the delivery is counted.
		run("wait 2");
	}

	/// <summary>
	/// Steps until the round's life or game-over state changes, for at most 20 s.
	/// </summary>
	static void untilMiss() {
		int life = GameplayManager.life;
		// The loop runs at most 200 waits of 0.1 s, six frames each, so 20 s. It also stops on
		// game over, for a miss at life 0.
		for(int i = 0; i < 200 && GameplayManager.life == life && !GameManager.isGameOver; i++) {
			run("wait 0.1");
		}
	}

	[Fact]
	public void startRound() {
		run("click startGame", "wait 0.4");
		Assert.Equal("HomeScene", Application.loadedLevelName);
		// The click sound is logged at once, before the scene changes.
		Assert.Equal(1, logged("sound: btnSound"));
		run("wait 0.2");
		Assert.Equal("GameScene", Application.loadedLevelName);
		// The rows are 2.1 apart. Boys stand at x -7, girls at 7, and the cables, named by index,
		// at 0. Positions are compared through ToString's two decimals.
		float[] rows = { 2.8f, 0.7f, -1.4f, -3.5f };
		for(int i = 0; i < 4; i++) {
			Assert.Equal(new Vector3(-7, rows[i], 0).ToString(), GameObject.Find("Boy" + i).transform.position.ToString());
			Assert.Equal(new Vector3(7, rows[i], 0).ToString(), GameObject.Find("Girl" + i).transform.position.ToString());
			Assert.Equal(new Vector3(0, rows[i], 0).ToString(), GameObject.Find(i + "").transform.position.ToString());
		}
		// Without playGame, no message is sent even after 3 s.
		run("wait 3");
		Assert.DoesNotContain(Engine.objects, o => o.GetComponent<Message>() != null);
		run("click playGame", "wait 0.5");
		// Half a second after playGame, the info popup has moved off to y -800.
		Assert.Equal(-800, GameObject.Find("InfoPopUp").transform.position.y);
	}

	[Fact]
	public void spawnMessage() {
		run("click startGame", "wait 0.6", "click playGame", "wait 2");
		Message msg = Engine.objects.Select(o => o.GetComponent<Message>()).Single(m => m != null);
		// The sender is on the boy or girl side, in the row of the message's colour.
		GameObject sender = (msg.isFromBoy ? manager.boys : manager.girls)[msg.colorIndex];
		Assert.Equal(msg.colorIndex + "", msg.gameObject.name);
		// Its sprite is one of the colour's four, named colour_index by boot.
		Assert.StartsWith(msg.colorIndex + "_", msg.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(LeanTween.isTweening(sender));
		run("wait 1");
		// A second later the message sits on a cable other than the sender's row.
		Assert.NotEqual(sender.transform.position.y, msg.transform.position.y);
		Assert.Contains(manager.cables, c => c.transform.position.y == msg.transform.position.y);
	}

	[Fact]
	public void dragMessageOntoItsCable() {
		Message msg = play();
		drag(msg, cableY(msg.colorIndex));
		Assert.True(msg.isFixed);
		// A fixed message no longer takes clicks, and its y is exactly the cable's.
		Assert.False(msg.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(cableY(msg.colorIndex), msg.transform.position.y);
		float x = msg.transform.position.x;
		run("wait 0.1");
		// It keeps moving along x, about one unit in the six frames of 0.1 s.
		Assert.Equal(1, Math.Abs(msg.transform.position.x - x), 2);
	}

	[Fact]
	public void dropSnapsToTheNearerCableAndAWrongOneLeavesItLoose() {
		Message msg = play();
		// The next colour, wrapping from 3 to 0, is always a different cable.
		int wrong = (msg.colorIndex + 1) % 4;
		// Slightly off the wrong cable, toward the middle rows.
		drag(msg, cableY(wrong) - 0.3f * Math.Sign(cableY(wrong)));
		// For example, a message dropped at 2.5 is 0.3 from cable 2.8 and 1.8 from cable 0.7, so
		// it snaps to 2.8 but stays draggable.
		Assert.Equal(cableY(wrong), msg.transform.position.y);
		Assert.False(msg.isFixed);
		Assert.True(msg.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void deliverMessage() {
		Message msg = play();
		// A score of 24 makes this delivery reach 25 and unlock SCORE25 exactly once.
		GameManager.score = 24;
		deliver(msg);
		Assert.Equal(25, GameManager.score);
		// Exactly one of the four collectible counters goes up.
		Assert.Equal(1, GameManager.heartsCollected + GameManager.kissesCollected + GameManager.rosesCollected + GameManager.teddysCollected);
		Assert.Equal(1, logged("achievement: SCORE25"));
		Assert.Equal(1, logged("sound: msgReceivedSound"));
		// One particle clone of the message's colour appears, and the message itself is gone.
		Assert.Single(all("HeartParticles" + msg.colorIndex + "(Clone)"));
		Assert.DoesNotContain(msg.gameObject, Engine.objects);
	}

	[Fact]
	public void speedUpOnDelivery() {
		Message msg = play();
		// Going from 9 to 10 crosses the first speed step in the table below.
		GameManager.score = 9;
		deliver(msg);
		Assert.Equal(1.5f, GameplayManager.msgSpeed);
	}

	/// <summary>
	/// Each row gives a score, then the msgSpeed and msgGenerateGap that updateSpeed sets for it.
	/// The rows at 30, 60 and 80 expect a speed of 1.
	/// </summary>
	[Theory]
	[InlineData(10, 1.5f, 2f)]
	[InlineData(20, 2f, 1.5f)]
	[InlineData(40, 3f, 1f)]
	[InlineData(50, 3.5f, 2f)]
	[InlineData(60, 1f, 0.8f)]
	[InlineData(70, 3.8f, 0.6f)]
	[InlineData(80, 1f, 0.5f)]
	[InlineData(30, 1f, 2f)]
	public void speedStepsAtExactScores(int score, float speed, float gap) {
		run("click startGame", "wait 0.6");
		GameManager.score = score;
		// updateSpeed is called directly, so only the score decides, not a delivery.
		manager.updateSpeed();
		Assert.Equal(speed, GameplayManager.msgSpeed);
		Assert.Equal(gap, GameplayManager.msgGenerateGap);
	}

	[Fact]
	public void passingCableIsNeverTheSendersRow() {
		run("click startGame", "wait 0.6");
		// The method is private, so it is reached by reflection. It is called 50 times for each
		// row because the pick is random.
		MethodInfo pick = typeof(GameplayManager).GetMethod("getMsgPassingIndex", BindingFlags.Instance | BindingFlags.NonPublic);
		for(int row = 0; row < 4; row++) {
			for(int i = 0; i < 50; i++) {
				int cable = (int)pick.Invoke(manager, new object[] { row });
				Assert.InRange(cable, 0, 3);
				Assert.NotEqual(row, cable);
			}
		}
	}

	[Fact]
	public void missCostsAHeartAndShakesTheReceiver() {
		Message msg = play();
		// Finds the cable the message travels on by its y.
		int cable = Array.FindIndex(manager.cables, c => c.transform.position.y == msg.transform.position.y);
		untilMiss();
		Assert.Equal(2, GameplayManager.life);
		// The third, rightmost heart is the first to be hidden.
		Assert.False(manager.healthHearts[2].activeSelf);
		// The shake goes to the receiver on the other side, in that cable's row.
		Assert.True(LeanTween.isTweening((msg.isFromBoy ? manager.girls : manager.boys)[cable]));
		Assert.Equal(1, logged("sound: lifeLostSound"));
	}

	[Fact]
	public void regainHealthEveryFiftiethDeliveryUpToMaxLife() {
		Message msg = play();
		// Life drops to 2 first, so the fiftieth delivery has a heart to give back.
		manager.reduceHealth();
		GameManager.score = 49;
		deliver(msg);
		Assert.Equal(3, GameplayManager.life);
		Assert.True(manager.healthHearts[2].activeSelf);
		// At 3, an extra addHealth changes nothing.
		manager.addHealth();
		Assert.Equal(3, GameplayManager.life);
	}

	[Fact]
	public void missAtLifeZeroEndsTheGameOnce() {
		play();
		// At life 0, the next miss ends the round. Setting heartsCollected to 2 checks that the
		// round's count is added to the lifetime total.
		GameplayManager.life = 0;
		GameManager.heartsCollected = 2;
		untilMiss();
		Assert.True(GameManager.isGameOver);
		run("wait 0.5");
		Assert.Equal(0, GameObject.Find("gameOverPopUp").transform.position.y);
		Assert.Single(all("FullscreenAd(Clone)"));
		// A score of 0 does not beat a best of 0, so no new-record label shows.
		Assert.Null(GameObject.Find("newRecordLbl"));
		Assert.Equal(1, PlayerPrefs.GetInt("totalGamesPlayed"));
		Assert.Equal(2, GameManager.getTotalHeartsCollected());
		Assert.Equal(1, GameManager.getTotalLoser());
		run("wait 2.5");
		Assert.Equal(1, logged("score submitted: 0"));
		// After another 2.5 s, the score has been submitted once and the game count has not grown,
		// so game over ran only once.
		Assert.Equal(1, PlayerPrefs.GetInt("totalGamesPlayed"));
	}

	[Fact]
	public void newRecordLabelStaysOnlyForANewBest() {
		run("click startGame", "wait 0.6");
		// A score of 3 beats the fresh best of 0. The second round's 3 only equals it, and
		// isHighScore needs strictly more.
		GameManager.score = 3;
		run("click gameOver");
		Assert.NotNull(GameObject.Find("newRecordLbl"));
		Assert.Equal(3, GameManager.getHighScore());
		run("click restartGame", "wait 0.6");
		GameManager.score = 3;
		run("click gameOver");
		Assert.Null(GameObject.Find("newRecordLbl"));
	}

	[Fact]
	public void loserAchievementAtTheFifthLowScore() {
		for(int round = 1; round <= 5; round++) {
			Assert.Equal(0, logged("achievement: LOSER"));
			// Each round ends with a score of 0, and the achievement appears only after the fifth.
			run("click restartGame", "wait 0.6", "click gameOver");
		}
		Assert.Equal(1, logged("achievement: LOSER"));
	}

	[Fact]
	public void labelsShowRoundAndLifetimeCounts() {
		// This is read on boot, while the best is still 0.
		Assert.Equal("Best Score:0", GameObject.Find("bestScoreLbl").GetComponent<UILabel>().text);
		GameManager.addToTotalKissesCollected(4);
		run("click startGame", "wait 0.6");
		GameManager.score = 7;
		GameManager.heartsCollected = 2;
		// One 0.1 s wait lets the label scripts refresh from the static counters.
		run("wait 0.1");
		Assert.Equal("Score : 7", GameObject.Find("scoreLbl").GetComponent<UILabel>().text);
		Assert.StartsWith("Hearts Collected: 2\n", GameObject.Find("statisticsText").GetComponent<UILabel>().text);
		run("click loadMainMenu", "wait 0.6");
		// The home stats show lifetime totals, here the 4 kisses added before the round.
		Assert.Contains("Kisses Collected: 4\n", GameObject.Find("statText").GetComponent<UILabel>().text);
	}

	[Fact]
	public void soundOnOff() {
		GameObject button = GameObject.Find("soundBtn");
		Assert.Equal("sound on", button.GetComponent<UISprite>().spriteName);
		run("click soundOnOff");
		Assert.False(GameManager.isSoundOn());
		Assert.Equal("sound off", button.GetComponent<UISprite>().spriteName);
		Assert.Equal("sound off", button.GetComponent<UIButton>().normalSprite);
		run("click soundOnOff");
		Assert.True(GameManager.isSoundOn());
		Assert.Equal("sound on", button.GetComponent<UISprite>().spriteName);
		// Only one of the two toggles logs the button sound.
		Assert.Equal(1, logged("sound: btnSound"));
	}

	[Fact]
	public void musicPlayerKeptAcrossScenes() {
		Assert.Equal(1, logged("music: homeMusic"));
		run("click startGame", "wait 0.6");
		Assert.Equal(1, logged("music: gameMusic"));
		run("key Escape", "wait 0.1");
		Assert.Equal(2, logged("music: homeMusic"));
		// Back home there is still only one music player, the kept one, and it plays homeMusic
		// again.
		Assert.Single(Engine.objects, o => o.GetComponent<MUSIC_PLAYER>() != null);
		run("click soundOnOff", "wait 0.1");
		// Turning sound off stops the music within 0.1 s.
		Assert.False(Engine.objects.Single(o => o.GetComponent<MUSIC_PLAYER>() != null).GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void adsOnATimerAndVideoZone() {
		// The first ad appears at about 5 s, between 4.95 and 5.05, and a second within the next
		// 10 s.
		run("wait 4.95");
		Assert.Empty(all("FullscreenAd(Clone)"));
		run("wait 0.1");
		Assert.Single(all("FullscreenAd(Clone)"));
		run("wait 10");
		Assert.Equal(2, all("FullscreenAd(Clone)").Length);
		run("click showVideoAd");
		Assert.Equal(1, logged("video ad asked for, zone Zone1: no video shown"));
	}

	[Fact]
	public void shareTextAndScreen() {
		run("click shareSimple");
		Assert.Equal(1, GameManager.getTotalShared());
		// The screen share needs a frame before it runs, so the total is checked after 0.1 s. Its
		// image is the screen's 1280x720.
		run("click shareScreen", "wait 0.1");
		Assert.Equal(2, GameManager.getTotalShared());
		Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("share: ")));
		Assert.Contains(" with image 1280x720", log.ToString());
	}

	[Fact]
	public void leaderboardAndAchievements() {
		// Each of the two buttons plays the click sound.
		run("click showLeaderboard", "click showAchievement");
		Assert.Contains("leaderboard: best ", log.ToString());
		Assert.Contains("achievements: ", log.ToString());
		Assert.Equal(2, logged("sound: btnSound"));
	}

	[Fact]
	public void removeAdsPurchaseAnsweredUnpaid() {
		run("click buyRemoveAds");
		Assert.Equal(1, logged("sound: btnSound"));
		Assert.Equal(1, logged("purchase of com.beldatec.lovemessenger.removeads not made: unpaid"));
		// The purchase is never paid, so ads stay on.
		Assert.True(GameManager.isAdsOn());
	}

	[Fact]
	public void navigateBetweenScenes() {
		// Escape takes effect in the single frame that key steps, and HomeScene loads at that
		// frame's end.
		run("click startGame", "wait 0.6", "key Escape");
		Assert.Equal("HomeScene", Application.loadedLevelName);
		run("wait 0.1", "click restartGame", "wait 0.6");
		Assert.Equal("GameScene", Application.loadedLevelName);
		run("click loadMainMenu", "wait 0.6");
		Assert.Equal("HomeScene", Application.loadedLevelName);
	}

	[Fact]
	public void balloonsRiseAndStartAgain() {
		// After 3.1 s, both balloons fly inside the screen, scaled between half and full size.
		run("wait 3.1");
		foreach(GameObject balloon in new[] { GameObject.Find("balloon0"), GameObject.Find("balloon1") }) {
			Vector3 p = balloon.transform.position;
			Assert.InRange(p.x, -6, 6);
			Assert.InRange(p.y, -7.5f, 7.5f);
			Assert.InRange(balloon.transform.localScale.x, 0.5f, 1);
			bool restarted = false;
			// Each 0.02 s wait rounds to one frame, so this watches up to 1200 frames, or 20 s. A
			// drop in y means the tween has started again from the bottom.
			for(int i = 0; i < 1200 && !restarted; i++) {
				float y = balloon.transform.position.y;
				run("wait 0.02");
				restarted = balloon.transform.position.y < y;
			}
			Assert.True(restarted);
		}
	}
}
