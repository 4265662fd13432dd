/*
 * Keeps one music player alive across scenes, guarded by a static flag, and picks a track by scene
 * each frame.
 */
using UnityEngine;

public class musicPlayerScript : MonoBehaviour {

	public GameObject[] musicList;

	private void Start()
	{

		// A second copy, created when a scene loads again, destroys itself so tracks don't
		// overlap.
		if (GameManager.isMusicObjectCreated) {
			Destroy(gameObject);
		} else {
			GameManager.isMusicObjectCreated=true;
			DontDestroyOnLoad(gameObject);
			for(int i=0;i<musicList.Length;i++)
				musicList[i].SetActive(false);
			if(GameManager.isSoundOn())
				musicList[0].SetActive(true);
		}
	}

	void Update () {
		if (!GameManager.isSoundOn()) {
			for(int i=0;i<musicList.Length;i++)
				musicList[i].SetActive(false);
		} else {
			if (Application.loadedLevelName.Equals ("HomeScene") 
								|| Application.loadedLevelName.Equals ("LevelSelectScene")) {
					// Activating a track only while it is inactive avoids restarting it every
					// frame; scenes not listed keep whatever is playing.
					if (!musicList [0].activeSelf) {
						activeMusicOnIndex (0);
					}
			}

			if (Application.loadedLevelName.Equals ("GameScene")) {
				if (!musicList [1].activeSelf) {
						activeMusicOnIndex (1);
				}
			}
		}
	}

	private void activeMusicOnIndex(int index){
		for(int i=0;i<musicList.Length;i++)
			musicList[i].SetActive(false);
		musicList [index].SetActive (true);
	}
}
