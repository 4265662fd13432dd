using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds four boys on the left, four girls on the right and four cables between them, then spawns
/// messages on a timer. Row i of each array shares one Y position.
/// </summary>
public class GameplayManager : MonoBehaviour {

	public static GameplayManager instance;
	public static float xDistToCenter = 7;
	public static float msgSpeed = 1f;
	public static float msgGenerateGap = 2f;
	
	public GameObject[] healthHearts;
	public static int life=3;
	public static int maxLife=3;

	[HideInInspector] public GameObject[] boys = new GameObject[4]; 
	[HideInInspector] public GameObject[] girls = new GameObject[4]; 
	[HideInInspector] public GameObject[] cables = new GameObject[4]; 

	private float yPosGap = 2.1f;
	private float startY = 2.8f;

	public Sprite[] boysSprites = new Sprite[4];
	public Sprite[] girlsSprites = new Sprite[4];
	public Sprite[] cableSprites = new Sprite[4];

	/// <summary>
	/// The statics keep their values across scene loads, so every fresh GameScene resets them here.
	/// Without this, a restart would keep the last round's speed and lives.
	/// </summary>
	void Start () {
		instance=this;

		//reset values
		GameManager.heartsCollected=0;
		GameManager.kissesCollected=0;
		GameManager.rosesCollected=0;
		GameManager.teddysCollected=0;
		msgSpeed=1f;
		msgGenerateGap=2f;
		life=3;	
		maxLife=3;
		//add all data in array
		addAllData();

		//start generating msgs
		StartCoroutine(generateMsg());
	}

	/// <summary>
	/// Adds boys, girls and passing cables from sprite array.
	/// </summary>
	void addAllData() {
		
		//add boys on left side
		float yPos = startY;
		float xPos = -xDistToCenter;
		// The sprite arrays must be at least as long as these arrays, or the indexing below
		// throws.
		for(int i=0;i<boys.Length;i++)  {  
			boys[i] = Instantiate(Resources.Load("person")) as GameObject;
			boys[i].GetComponent<Person>().setData(boysSprites[i], i, true);
			boys[i].transform.position = new Vector2(xPos, yPos);
			// Rows fall from startY by yPosGap: 2.8, 0.7, -1.4, -3.5. The cable loop uses the same
			// steps, so a message moved to a cable's Y lines up with that row.
			yPos -= yPosGap;
		}
		  
		//add girls
		yPos = startY;
		xPos = xDistToCenter;
		for(int i=0;i<girls.Length;i++) {  
			girls[i] = Instantiate(Resources.Load("person")) as GameObject;
			girls[i].GetComponent<Person>().setData(girlsSprites[i], i, false);
			girls[i].transform.position = new Vector2(xPos, yPos);
			yPos -= yPosGap;
		}
		 
		//add lines
		yPos = startY;
		for(int i=0;i<cables.Length;i++) {  
			cables[i] = Instantiate(Resources.Load("line")) as GameObject;
			cables[i].GetComponent<SpriteRenderer>().sprite = cableSprites[i];
			cables[i].transform.position = new Vector2(0, yPos);
			cables[i].name = i+"";
			yPos -= yPosGap;
		}
	}

	/// <summary>
	/// Generates the message after every msgGenerateGap time.
	/// </summary>
	IEnumerator generateMsg () {
		while(true) {
			// The loop never ends. Before start or after game over it only skips spawning.
			// msgGenerateGap is read again on every pass, so speed changes apply from the next wait.
			if(GameManager.isGameStart && !GameManager.isGameOver) {
				//msg from boy or girl randomly
				bool isFromBoy=Random.Range(1, 11) < 5;
				
				//random index to fetch from boys or girls array
				int index = Random.Range(0, boys.Length);
				
				//instantiate msg object
				GameObject msg = Instantiate(Resources.Load("Msg")) as GameObject;
				
				//big boy/girl
				if(isFromBoy) {
					// Skipping people already tweening keeps shakes from stacking on one person.
					if(!LeanTween.isTweening(boys[index])) {
						LeanTween.scale(boys[index], new Vector3(0.1f, 0.1f, 0.1f), 0.8f).setEase(LeanTweenType.easeShake);
					}
					
					//set msg position same as boy position
					msg.transform.position = boys[index].transform.position;
				}
				else {
					if(!LeanTween.isTweening(girls[index])) {
						LeanTween.scale(girls[index], new Vector3(0.1f, 0.1f, 0.1f), 0.8f).setEase(LeanTweenType.easeShake);
					}
					
					//set msg position same as girl position
					msg.transform.position = girls[index].transform.position;
				}
				
				//set msg data
				int currentCableIndex = getMsgPassingIndex(index);
				msg.GetComponent<Message>().setData(index, isFromBoy, currentCableIndex);
				
				//move the msg from person to target cable 
				LeanTween.moveLocalY(msg, cables[currentCableIndex].transform.position.y, 0.5f).setDelay(0.2f).setEase(LeanTweenType.easeOutBack);
			}
			//wait
			yield return new WaitForSeconds(msgGenerateGap);
		}
	}

	/// <summary>
	/// Gets the index of the cable(target) where the messsage will go. Index will never be equal to msgIndex (i.e source index)
	/// </summary>
	int getMsgPassingIndex(int msgIndex) {
		// This retries until the cable differs from the source row. It needs at least two cables,
		// or the recursion never ends. With four cables it takes 4/3 draws on average.
		int index = Random.Range(0, cables.Length);
		if(index == msgIndex) {
			//recall function
			return getMsgPassingIndex(msgIndex);
		}
		else 		
			return index;
	}

	/// <summary>
	/// Reduces the health of player.
	/// </summary>	
	public void reduceHealth() {
		// Life drops before indexing, so life 3 hides heart 2. Callers must stop at zero, since
		// index -1 would throw.
		life--;
		healthHearts[life].SetActive(false);
	}
	
	/// <summary>
	/// Make a person in front of wrongly cable positioned (from right too)
	/// </summary>
	/// <param name="isFromBoy">If set to <c>true</c> is from boy.</param>	
	/// <param name="index">Index.</param>
	public void wrongMsgTween(bool isFromBoy, int index) {
		if(isFromBoy)
		{
			if(!LeanTween.isTweening(girls[index])) {
				LeanTween.scale(girls[index], new Vector3(1,1,1), 0.8f).setEase(LeanTweenType.easeShake);
			}
		}
		else {
			if(!LeanTween.isTweening(boys[index])) {
				LeanTween.scale(boys[index], new Vector3(1,1,1), 0.8f).setEase(LeanTweenType.easeShake);
			}
		}
	}	

	/// <summary>
	/// Gives one life back and shows its heart again, never above maxLife.
	/// </summary>
	public void addHealth() {
		if(life < maxLife) {
			healthHearts[life].SetActive(true);
			life++;
		}
	}

	/// <summary>
	/// Updates the speed based on score.
	/// </summary>
	public void updateSpeed() {
		// Each check matches the exact score only, and the values stay until the next step. Score
		// 20 sets speed 2 and gap 1.5, which hold until 40. A score that jumps past a value misses
		// that step.
		if(GameManager.score == 80) {
			msgGenerateGap = 0.5f;
		}
		
		if(GameManager.score == 70) {
			msgGenerateGap = 0.6f;
			msgSpeed = 3.8f;
		}
		
		if(GameManager.score == 60) {
			msgGenerateGap = 0.8f;
		}
		
		if(GameManager.score == 50) {
			msgSpeed = 3.5f;
		}
		
		if(GameManager.score == 40) {
			msgSpeed = 3f;
			msgGenerateGap = 1f;
		}
	
		if(GameManager.score == 20) {
			msgSpeed = 2f;
			msgGenerateGap = 1.5f;
		}
		
		if(GameManager.score == 10) {
			msgSpeed = 1.5f;
		}
	}
}
