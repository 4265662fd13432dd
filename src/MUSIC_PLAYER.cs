/*
 * Keeps one music object alive across scene loads, using a shared GameManager flag so later copies
 * destroy themselves, and each frame plays musicList[0] on HomeScene or musicList[1] on GameScene
 * while sound is on, pausing otherwise.
 */
using UnityEngine;

public class MUSIC_PLAYER : MonoBehaviour {

	public AudioClip[] musicList;

	void Start () {
		//check for dulicate
		if(GameManager.isMusicObjectCreated) {
			Destroy(this.gameObject);
		}
		else {
			GameManager.isMusicObjectCreated=true;
			DontDestroyOnLoad(this.gameObject);

			if(GameManager.isSoundOn()) {
				playMusic(0);
			}
		}
	}	

	void Update () {
		if(GameManager.isSoundOn()) {
			if(!GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Play();
			}

			//menu screen
			if(Application.loadedLevelName.Equals("HomeScene")) {
				// Checking the current clip first stops the track from restarting every frame.
				if(GetComponent<AudioSource>().clip != musicList[0]) {
					playMusic(0);
				}
			}
			//gameplay screen
			if(Application.loadedLevelName.Equals("GameScene")) {
				if(GetComponent<AudioSource>().clip != musicList[1]) {
					playMusic(1);
				}
			}
		}
		else {
			//pause music if its playing
			if(GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Pause();
			}
		}
	}

	void playMusic(int index) {
		GetComponent<AudioSource>().clip = musicList[index];
		GetComponent<AudioSource>().Play();
	}
}
