/*
 * Holds a character's color and side; setData sets its sprite and names the object "Boy" or "Girl"
 * plus the color index, e.g. "Girl2".
 */
using UnityEngine;

public class Person : MonoBehaviour {

	[HideInInspector]
	public int colorIndex;

	[HideInInspector]
	public bool isSelected;

	[HideInInspector]
	public bool isBoy=true;

	// Use this for initialization
	void Start () {
	
	}

	public void setData(Sprite mainSprite,  int colorIndex, bool isBoy){
		GetComponent<SpriteRenderer> ().sprite = mainSprite;
		this.colorIndex = colorIndex;
		this.isBoy = isBoy;
		if (isBoy) {
			gameObject.name = "Boy" + this.colorIndex;
		} else {
			gameObject.name = "Girl" + this.colorIndex;
		}
	}

}
