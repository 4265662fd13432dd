using System.Collections;
using UnityEngine;

/// <summary>
/// Scene helper for buttons, ads, sharing, achievements and scene changes.
/// </summary>
public class GeneralFunctions : MonoBehaviour {

	public static GeneralFunctions instance;
	public AudioClip btnSound;
	public GameObject adObj;

	void Start () {
		instance=this;
		GameManager.initFirstRun();
	
		//set sound on/off
		if(GameManager.isSoundOn()) {
			//set sound btn
			if(Application.loadedLevelName.Equals("HomeScene")) {
				// GameObject.Find only sees active objects, so HomeScene needs an active
				// "soundBtn" or this throws.
				GameObject.Find("soundBtn").GetComponent<UISprite>().spriteName="sound on";
				GameObject.Find("soundBtn").GetComponent<UIButton>().normalSprite="sound on";
			}
		}
		else {
			//set sound btn
			if(Application.loadedLevelName.Equals("HomeScene")) {
				GameObject.Find("soundBtn").GetComponent<UISprite>().spriteName="sound off";
				GameObject.Find("soundBtn").GetComponent<UIButton>().normalSprite="sound off";
			}
		}
		
		//start ads
		if(Application.loadedLevelName.Equals("HomeScene")) {
			// The first ad shows after 5 seconds, then one every 10 seconds.
			StartCoroutine(showAdAfterTime(5));
		}
	}

	IEnumerator showAdAfterTime (float time) {
		yield return new WaitForSeconds(time);
			// Each run starts the next one. The chain stops once HomeScene is left, and loading a
			// scene also destroys this object and its coroutines.
			if(Application.loadedLevelName.Equals("HomeScene")) {
				showFullscreenAd();
			StartCoroutine(showAdAfterTime(10));
		}
	}

	void Update () {
		//back press
		if (Input.GetKeyUp(KeyCode.Escape)) {    
			if(Application.loadedLevelName.Equals("GameScene")) { 
				Application.LoadLevel("HomeScene");	
			}
		}
	}

	public void showVideoAd () {
		if(GameManager.isAdsOn()) {
			ADCAdManager.ShowVideoAdByZoneKey ("Zone1", false, false);
		}
	}

	/// <summary>
	/// Shows the random full screen ad.
	/// </summary>
	public void showRandomFullscreenAd () {
		if(GameManager.isAdsOn()) {
			// Integer range 0..9, and only 6..9 pass: a 40% chance.
			if(adObj != null && Random.Range(0,10) > 5) {
				Instantiate(adObj);
			}
		}
	}

	/// <summary>
	/// Shows the full screen ad.
	/// </summary>
	public void showFullscreenAd () {
		if(GameManager.isAdsOn()) {
			// adObj must be assigned; Instantiate of null throws.
			Instantiate(adObj);
		}
	}

	/// <summary>
	/// Shares simple text
	/// </summary>
	public void shareSimple() {
		GameManager.setTotalShared(GameManager.getTotalShared()+1);
		AndroidSocialGate.StartShareIntent("Love Messenger Android","Come join me in this lovely message passing game.\n https://play.google.com/store/apps/details?id=com.beldatec.lovemessenger","");
	}

	/// <summary>
	/// Shares the screen.
	/// </summary>
	public void shareScreen()  {
		GameManager.setTotalShared(GameManager.getTotalShared()+1);
		StartCoroutine (PostScreenshot());
	}

	/// <summary>
	/// Shares an image with text
	/// </summary>
	IEnumerator PostScreenshot () {
		// ReadPixels needs the frame fully rendered. Waiting for end of frame keeps the capture
		// from being partial.
		yield return new WaitForEndOfFrame ();
		
		var width = Screen.width;
		var height = Screen.height;
		var tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		tex.Apply ();

		AndroidSocialGate.StartShareIntent("Love Messenger Android", "Come join me in this lovely message passing game.\n https://play.google.com/store/apps/details?id=com.beldatec.lovemessenger", tex, "");

		// The texture is freed right after the share call, so it is only valid during that call.
		Destroy(tex);
	}

	/// <summary>
	/// Tells whether a click landed on the NGUI interface.
	/// </summary>
	/// <returns>Always false.</returns>
	public bool isNGUIClicked () {
		return false;
	}

	/// <summary>
	/// Starts the game button
	/// </summary>
	public void startGame() {
		GameManager.isGameOver=false;
		GameManager.isGamePaused=false;
		// isGameStart stays false, so no messages spawn until playGame sets it.
		GameManager.isGameStart=false;		
		GameManager.score=0;
		StartCoroutine(playBtnClick("GameScene"));
	}

	/// <summary>
	/// Restarts the game button
	/// </summary>
	public void restartGame() {
		GameManager.isGameOver=false;
		GameManager.isGamePaused=false;
		GameManager.isGameStart=false;
		GameManager.score=0;
		StartCoroutine(playBtnClick("GameScene"));
	}

	/// <summary>
	/// Plays the game
	/// </summary>
	public void playGame()
	{
		GameManager.isGameStart=true;
		LeanTween.moveLocalY(GameObject.Find("InfoPopUp"),-800f,0.5f).setEase(LeanTweenType.easeInCirc);
	}

	/// <summary>
	/// Loads to main menu
	/// </summary>
	public void loadMainMenu() {	
		StartCoroutine(playBtnClick("HomeScene"));
	}	

	/// <summary>
	/// Game Over
	/// </summary>
	public void gameOver()
	{
		//show game over ad
		showFullscreenAd();
			
		// Setting this stops generateMsg from spawning.
		GameManager.isGameOver=true;
		//open game over pop up
		LeanTween.moveLocalY(GameObject.Find("gameOverPopUp"), 0, 0.5f).setEase(LeanTweenType.easeInCirc);
		
		//hide new record text
		if(!GameManager.isHighScore()) {
			// Find misses inactive objects, so this must run once per round.
			GameObject.Find("newRecordLbl").SetActive(false);
		}

		//update total games played
		GameManager.updateTotalGamesPlayed();
		
		//update score
		GameManager.addToTotalHeartsCollected(GameManager.heartsCollected);
		GameManager.addToTotalKissesCollected(GameManager.kissesCollected);
		GameManager.addToTotalRosesCollected(GameManager.rosesCollected);
		GameManager.addToTotalTeddyCollected(GameManager.teddysCollected);
		
		//achievement - report loser
		if(GameManager.score < 10) {
			GameManager.setTotalLoser(GameManager.getTotalLoser()+1);
			
			//report loser
			if(GameManager.getTotalLoser() == 5) {
				GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.LOSER_ACH_ID);
			}
		}

		//add score to leader board
		GameCenterManager_Android.instance.submitScore();
	}	

	/// <summary>
	/// Shows leader board
	/// </summary>
	public void showLeaderboard() {
		playBtnPressSound();
		
		GameCenterManager_Android.instance.showLeaderBoardsUI();
	}	

	/// <summary>
	/// Shows achievements.
	/// </summary>
	public void showAchievement() {
		playBtnPressSound();

		GameCenterManager_Android.instance.showAchievementsUI();
	}

	/// <summary>
	/// Buys the remove ads.
	/// </summary>
	public void buyRemoveAds() {
		playBtnPressSound();
		
		//purchase ad
		AndroidInAppManager.purchase("com.beldatec.lovemessenger.removeads");
	}

	/// <summary>
	/// Sound on/off.
	/// </summary>
	public void soundOnOff() {
		playBtnPressSound();
		if(GameManager.isSoundOn()) {
			//set false
			GameManager.setSoundOn(false);

			//set sound btn
			if(Application.loadedLevelName.Equals("HomeScene")) {
				GameObject.Find("soundBtn").GetComponent<UISprite>().spriteName="sound off";
				GameObject.Find("soundBtn").GetComponent<UIButton>().normalSprite="sound off";
			}
		}
		else {
			//set true
			GameManager.setSoundOn(true);

			//set sound btn
			if(Application.loadedLevelName.Equals("HomeScene")) {
				GameObject.Find("soundBtn").GetComponent<UISprite>().spriteName="sound on";
				GameObject.Find("soundBtn").GetComponent<UIButton>().normalSprite="sound on";
			}
		}
	}
	/// <summary>
	/// Plays the button press sound.
	/// </summary>
	public void playBtnPressSound() {
		if(GameManager.isSoundOn() && btnSound != null) {
			AudioSource.PlayClipAtPoint(btnSound, Camera.main.transform.position);
		}
	}

	/// <summary>
	/// Plays the btn click.
	/// </summary>
	public IEnumerator playBtnClick(string sceneName) {
		playBtnPressSound();
		// The half-second delay lets the click sound play before the scene loads.
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel(sceneName);
	}
}
