/*
 * Animates a decorative balloon rising from y -7.5 to 7.5, with a random x position, size, delay
 * and facing.
 */
using UnityEngine;

public class balloonFly : MonoBehaviour {

	public TweenPosition tween;
	private float startY = -7.5f;
	private float endY = 7.5f;

	private float minX = -6f;
	private float maxX = 6f;


	// Use this for initialization
	void Start () {
		startNewTween ();
	}

	public void startNewTween(){
		
		// Random.Range(0, 10) returns 0 to 9, so only 6 to 9 flip it: about 40% of balloons face
		// the other way.
		if (Random.Range (0, 10) > 5) {
			transform.rotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
		} else {
			transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
		}


		tween.ResetToBeginning ();
		float randSize = Random.Range (0.5f, 1f);
		transform.localScale = new Vector3 (randSize, randSize, randSize);
		float randX = Random.Range (minX, maxX);
		tween.from.Set (randX, startY, 0f);
		tween.to.Set (randX, endY, 0f);
		tween.delay = Random.Range (0f, 3f);
		// Integer bounds give a whole-second duration from 8 to 15.
		tween.duration = Random.Range (8, 16);
		tween.PlayForward ();
	}
	
}
