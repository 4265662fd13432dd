/*
 * Drives one message sprite: it slides across the screen, the player drags it up or down onto a
 * cable, and when it crosses the far edge it either scores or costs a life. setData must be called
 * after spawning. It sets the color, the direction and the starting cable, and picks a random
 * sprite variant. The GameObject name becomes the color index, which setPosition compares against
 * cable names. Dropping the message on the matching cable marks it fixed, speeds it up and
 * disables its collider, so CheckAndUpdateScore later takes the scoring branch. Score, counters
 * and lives live in static fields on GameManager and GameplayManager.
 */
using UnityEngine;

public class Message : MonoBehaviour {

	[HideInInspector]
	public int colorIndex;

	/// <summary>
	/// Cable row the message currently sits on; setPosition updates it, and it is passed to
	/// wrongMsgTween on a miss.
	/// </summary>
	private int currentCableIndex;

	[HideInInspector]
	public bool isFixed;

	/// <summary>
	/// Horizontal units per second; replaced by GameplayManager.msgSpeed in Start and by 10 once
	/// the message is fixed.
	/// </summary>
	private float speed=2f;

	/// <summary>
	/// Resting scale that scaleDown restores after a drag; Start overwrites it with the object's
	/// current x scale.
	/// </summary>
	private float mainScale=0.7f;

	/// <summary>
	/// Vertical gap between the pointer and the message at press time, so the drag keeps that gap
	/// instead of snapping the message's centre to the pointer.
	/// </summary>
	private float offsetY;

	public GameObject[] heartParticles;

	[HideInInspector]
	public bool isFromBoy=true;

	/// <summary>
	/// Random sprite variant from 0 to 3; it also chooses which counter rises on a score (0 hearts,
	/// 1 kisses, 2 roses, 3 teddies).
	/// </summary>
	private int msgTypeIndex;

	public AudioClip msgReceivedSound;

	public AudioClip lifeLostSound;

	// Use this for initialization
	void Start () {
		speed = GameplayManager.msgSpeed;
		mainScale = transform.localScale.x;
	}

	public void setData(int colorIndex, bool isFromBoy, int currentCableIndex) {
		this.isFromBoy = isFromBoy;
		this.colorIndex = colorIndex;
		this.currentCableIndex = currentCableIndex;
		gameObject.name = this.colorIndex + "";
		// With int bounds Random.Range excludes the upper one, so this yields 0 to 3; for
		// colorIndex 2 and type 1 the sprite loaded is "2_1".
		msgTypeIndex = Random.Range (0, 4);
		string cloneSpriteName = this.colorIndex + "_" + msgTypeIndex;
		GetComponent<SpriteRenderer>().sprite = Resources.Load <Sprite>(cloneSpriteName);
	}

	// Update is called once per frame
	void Update () {
		// Boy messages travel right and resolve past +xDistToCenter; girl messages travel left and
		// resolve past -xDistToCenter.
		if (isFromBoy) {
			transform.Translate (Vector2.right * Time.deltaTime * speed);
			if (transform.position.x > GameplayManager.xDistToCenter) {
				CheckAndUpdateScore ();
			}
		} else {
			transform.Translate (Vector2.left * Time.deltaTime * speed);
			if (transform.position.x < GameplayManager.xDistToCenter * -1) {
				CheckAndUpdateScore ();
			}
		}
	}

	/// <summary>
	/// Both branches call Destroy, which takes effect at the end of the frame, so Update stops and
	/// each message is resolved once.
	/// </summary>
	private void CheckAndUpdateScore() {
		if (isFixed) {
			if(GameManager.isSoundOn() && msgReceivedSound!=null) {
				AudioSource.PlayClipAtPoint(msgReceivedSound, Camera.main.transform.position);
			}
			// The score is raised before updateAchievements and the modulo check below, so both
			// see the new value.
			GameManager.score++;
			if(msgTypeIndex==0){

				GameManager.heartsCollected++;
			}else if(msgTypeIndex==1){

				GameManager.kissesCollected++;
			}else if(msgTypeIndex==2){

				GameManager.rosesCollected++;
			}else if(msgTypeIndex==3){

				GameManager.teddysCollected++;
			}
			updateAchievements();
			// Destroy is deferred until the end of the frame, so playParticleEffect can still read
			// this transform afterwards.
			Destroy (gameObject);
			playParticleEffect();
			GameplayManager.instance.updateSpeed();

			// Every 50th point restores health, e.g. at scores 50, 100 and 150.
			if (GameManager.score % 50 == 0) {
				GameplayManager.instance.addHealth();
			}
		} else {
			// The sound is skipped once the game is over, so messages arriving after that stay
			// silent.
			if(GameManager.isSoundOn() && lifeLostSound!=null && !GameManager.isGameOver){
				AudioSource.PlayClipAtPoint(lifeLostSound, Camera.main.transform.position);
			}
			// With no life left the miss ends the game; the isGameOver guard makes gameOver run
			// once even if several messages arrive.
			if(GameplayManager.life==0){
				if(!GameManager.isGameOver){
					GeneralFunctions.instance.gameOver();
				}
			}else{
				GameplayManager.instance.reduceHealth();
				GameplayManager.instance.wrongMsgTween(isFromBoy,currentCableIndex);
			}

			Destroy (gameObject);
		}
	}

	private void updateAchievements(){
		// Each milestone (25, 50, 75, 100, 200) is reported only on the call where its counter
		// equals it exactly; that happens once, since this class raises each counter by one at a
		// time.
		if(GameManager.score==200){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.SCORE200_ACH_ID);
		}else if(GameManager.score==100){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.SCORE100_ACH_ID);
		}else if(GameManager.score==75){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.SCORE75_ACH_ID);
		}else if(GameManager.score==50){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.SCORE50_ACH_ID);
		}else if(GameManager.score==25){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.SCORE25_ACH_ID);
		}


		if(GameManager.heartsCollected==200){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.HEARTS200_ACH_ID);
		}else if(GameManager.heartsCollected==100){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.HEARTS100_ACH_ID);
		}else if(GameManager.heartsCollected==75){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.HEARTS75_ACH_ID);
		}else if(GameManager.heartsCollected==50){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.HEARTS50_ACH_ID);
		}else if(GameManager.heartsCollected==25){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.HEARTS25_ACH_ID);
		}


		if(GameManager.kissesCollected==200){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.KISS200_ACH_ID);
		}else if(GameManager.kissesCollected==100){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.KISS100_ACH_ID);
		}else if(GameManager.kissesCollected==75){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.KISS75_ACH_ID);
		}else if(GameManager.kissesCollected==50){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.KISS50_ACH_ID);
		}else if(GameManager.kissesCollected==25){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.KISS25_ACH_ID);
		}

		if(GameManager.rosesCollected==200){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.ROSE200_ACH_ID);
		}else if(GameManager.rosesCollected==100){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.ROSE100_ACH_ID);
		}else if(GameManager.rosesCollected==75){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.ROSE75_ACH_ID);
		}else if(GameManager.rosesCollected==50){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.ROSE50_ACH_ID);
		}else if(GameManager.rosesCollected==25){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.ROSE25_ACH_ID);
		}

		if(GameManager.teddysCollected==200){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.TEDDY200_ACH_ID);
		}else if(GameManager.teddysCollected==100){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.TEDDY100_ACH_ID);
		}else if(GameManager.teddysCollected==75){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.TEDDY75_ACH_ID);
		}else if(GameManager.teddysCollected==50){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.TEDDY50_ACH_ID);
		}else if(GameManager.teddysCollected==25){
			GameCenterManager_Android.instance.reportAchievement(GameCenterManager_Android.TEDDY25_ACH_ID);
		}
	}

	private void OnMouseDown() {
		Vector3 v3 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		offsetY = v3.y - gameObject.transform.position.y;
		scaleUp ();
	}

	private void OnMouseDrag() {
		// A fixed message also has its collider disabled and keeps its lane.
		if (isFixed) {
			return;
		}

		//@make sure it doesn't go out of view
		Vector3 v3 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		// cables[0] is treated as the top bound and cables[3] as the bottom; a pointer outside
		// that band leaves the message where it is rather than clamping it.
		if((v3.y - offsetY)<=GameplayManager.instance.cables[0].transform.position.y){
			if((v3.y - offsetY)>=GameplayManager.instance.cables[3].transform.position.y){
				transform.position = new Vector3(transform.position.x, v3.y - offsetY, transform.position.z);
			}
		}
	}

	private void OnMouseUp() {
		// Snapping happens on release, then the scale tween returns to mainScale.
		setPosition ();
		scaleDown ();
	}

	private void setPosition() {
		// Walks adjacent cable pairs, taking cables as ordered by falling y, to find the pair
		// whose band holds the message, then snaps to the nearer cable. With cables at y 3 and 1
		// and the message at 2.2, dist1 is 0.8 and dist2 is 1.2, so it snaps to y 3; an exact tie
		// goes to the lower cable i+1.
		for (int i = 0; i < GameplayManager.instance.cables.Length-1; i++) {
			if(transform.position.y<=GameplayManager.instance.cables[i].transform.position.y){
				if(transform.position.y>=GameplayManager.instance.cables[i+1].transform.position.y){
					//found it
					float dist1 = Mathf.Abs(GameplayManager.instance.cables[i].transform.position.y-transform.position.y);
					float dist2 = Mathf.Abs(GameplayManager.instance.cables[i+1].transform.position.y-transform.position.y);
					if(dist1<dist2){
					    transform.position = new Vector3(transform.position.x,GameplayManager.instance.cables[i].transform.position.y, transform.position.z); 
						currentCableIndex = i;
						// The match works because setData named this object after its color index,
						// so the cable's name must be that same number string.
						if(gameObject.name.Equals(GameplayManager.instance.cables[i].name)){
							moveToTarget();
						}
					}else{
						transform.position = new Vector3(transform.position.x,GameplayManager.instance.cables[i+1].transform.position.y, transform.position.z);
						currentCableIndex = i+1;
						if(gameObject.name.Equals(GameplayManager.instance.cables[i+1].name)){
							moveToTarget();
						}
					}
					break;
				} 
			}
		}
	}

	private void moveToTarget(){
		// Disabling the collider ends mouse input on this message, and speed 10 hurries it to the
		// edge.
		isFixed = true;
		speed = 10f;
		GetComponent<BoxCollider2D> ().enabled = false;
		LeanTween.scale (gameObject, new Vector3 (0.6f, 0.6f, 0.5f), 0.5f).setEase (LeanTweenType.easeOutBack);
		LeanTween.alpha(gameObject, 0.6f, 0.5f);
	}

	private void scaleUp(){
		LeanTween.scale (gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.2f);
	}

	private void scaleDown(){
		LeanTween.scale (gameObject, new Vector3 (mainScale, mainScale, mainScale), 0.2f);
	}

	private void playParticleEffect(){
		// heartParticles is indexed by color, so it needs an entry for every colorIndex used; each
		// effect is removed after 2 seconds.
		GameObject newMessageEffect = Instantiate(heartParticles[colorIndex], gameObject.transform.position, gameObject.transform.rotation);
		Destroy (newMessageEffect, 2f);
	}


}
