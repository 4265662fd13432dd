// Stand-in for the NGUI plug-in, which can't be had here: only the widget fields the game sets and
// the position tween that moves the balloons. Nothing is drawn.
using System;
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UIButton : MonoBehaviour {
	public string normalSprite;
}

public class UILabel : MonoBehaviour {
	public string text;
}

/// <summary>
/// After delay, moves the local position from "from" to "to" over duration, then calls onFinished,
/// which the scene wires.
/// </summary>
public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public float delay, duration = 1;
	public Action onFinished;
	float elapsed;
	bool playing;

	public void ResetToBeginning() {
		elapsed = 0;
	}

	public void PlayForward() {
		playing = true;
	}

	void Update() {
		if(!playing || (elapsed += Time.deltaTime) < delay) return;
		float t = Math.Min(1, (elapsed - delay) / duration);
		transform.position = from + (to - from) * t;
		if(t >= 1) {
			playing = false;
			if(onFinished != null) onFinished();
		}
	}
}
