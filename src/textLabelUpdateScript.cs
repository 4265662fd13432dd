/*
 * Fills a UILabel with text chosen by the name of the GameObject it sits on.
 */
using UnityEngine;

public class textLabelUpdateScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Lifetime totals from the GameManager getters are built once, at start.
		if (gameObject.name.Equals ("statText")) {
			gameObject.GetComponent<UILabel>().text ="Best Score: " +GameManager.getHighScore()+"\n"
				+ " Hearts Collected: "+GameManager.getTotalHeartsCollected()+"\n"
					+ " Kisses Collected: "+GameManager.getTotalKissesCollected()+"\n"
					+ " Roses Collected: "+GameManager.getTotalRosesCollected()+"\n"
					+ " Teddies Collected: "+GameManager.getTotalTeddyCollected();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// These labels refresh every frame; statisticsText reads the counters that Message raises,
		// and objects with other names are left unchanged.
		if (gameObject.name.Equals ("scoreLbl")) {
			gameObject.GetComponent<UILabel>().text ="Score : "+GameManager.score;
		}else if(gameObject.name.Equals("bestScoreLbl")){
			gameObject.GetComponent<UILabel>().text = "Best Score:"+GameManager.getHighScore();
		}
		else if(gameObject.name.Equals("statisticsText")){
			gameObject.GetComponent<UILabel>().text = 
			             "Hearts Collected: "+GameManager.heartsCollected+"\n"
					+ " Kisses Collected: "+GameManager.kissesCollected+"\n"
					+ " Roses Collected: "+GameManager.rosesCollected+"\n"
					+ " Teddies Collected: "+GameManager.teddysCollected;
		}
	}
}
