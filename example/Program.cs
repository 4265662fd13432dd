/*
 * Builds the game's two scenes in code over the engine classes and drives them from text commands.
 * boot registers the art and prefabs with Resources first, because bothScenes loads the ad prefab
 * from there and the scenes' scripts clone the others. It then registers the scene builders, which
 * Engine.step runs once a LoadLevel is pending. command turns each input line into input state and
 * frame steps, and show prints the live objects. All of it shares Engine's static lists, so boot
 * starts from an empty object list.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start. It does the engine's part: registers the prefabs and blank art, builds HomeScene and
/// GameScene in code as the Unity scenes hold them, loads HomeScene, then reads the commands that the
/// README lists, one a line, stepping frames until its input ends.
/// </summary>
public static class Program {

	public static void Main() {
		boot();
		string line;
		while((line = Console.ReadLine()) != null) {
			command(line);
		}
	}

	/// <summary>
	/// A fresh start: no objects, the prefabs and art, the scenes, then HomeScene loaded and started.
	/// </summary>
	public static void boot() {
		Engine.objects.Clear();
		for(int c = 0; c < 4; c++) {
			for(int t = 0; t < 4; t++) {
				// Sixteen sprites named colour_index, from 0_0 to 3_3. Only the name is set, and
				// look and the tests read it back.
				Resources.add(c + "_" + t, art<Sprite>(c + "_" + t));
			}
		}
		// Resources.add has already taken the prefab out of Engine.objects before its components
		// are added. So it is never stepped or found, only cloned.
		GameObject person = prefab("person");
		person.AddComponent<SpriteRenderer>();
		person.AddComponent<Person>();
		prefab("line").AddComponent<SpriteRenderer>();
		GameObject msg = prefab("Msg");
		msg.AddComponent<SpriteRenderer>();
		msg.AddComponent<BoxCollider2D>();
		Message message = msg.AddComponent<Message>();
		message.heartParticles = new GameObject[4];
		for(int i = 0; i < 4; i++) {
			message.heartParticles[i] = prefab("HeartParticles" + i);
		}
		message.msgReceivedSound = art<AudioClip>("msgReceivedSound");
		message.lifeLostSound = art<AudioClip>("lifeLostSound");
		// With the engine's 1x1 collider, this gives each clone a 0.7 by 0.7 hit box around its
		// position.
		msg.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		prefab("FullscreenAd");

		Engine.scenes["HomeScene"] = homeScene;
		Engine.scenes["GameScene"] = gameScene;
		Application.LoadLevel("HomeScene");
		// One frame loads the scene, the next starts it.
		Engine.step();
		Engine.step();
	}

	static void homeScene() {
		bothScenes();
		GameObject soundBtn = place("soundBtn", 6, 4);
		soundBtn.AddComponent<UISprite>();
		soundBtn.AddComponent<UIButton>();
		GameObject music = place("MusicPlayer", 0, 0);
		music.AddComponent<AudioSource>();
		// The clips are listed home first, then game. The tests expect homeMusic on boot and
		// gameMusic once GameScene loads.
		music.AddComponent<MUSIC_PLAYER>().musicList = new AudioClip[] { art<AudioClip>("homeMusic"), art<AudioClip>("gameMusic") };
		label("bestScoreLbl", 0, 2);
		label("statText", 0, -1);
		for(int i = 0; i < 2; i++) {
			GameObject balloon = place("balloon" + i, 0, -7.5f);
			TweenPosition tween = balloon.AddComponent<TweenPosition>();
			balloonFly fly = balloon.AddComponent<balloonFly>();
			fly.tween = tween;
			// TweenPosition calls onFinished when it reaches its end, so each finished flight goes
			// back to balloonFly to start another.
			tween.onFinished = fly.startNewTween;
		}
	}

	static void gameScene() {
		bothScenes();
		GameplayManager manager = place("GameplayManager", 0, 0).AddComponent<GameplayManager>();
		manager.healthHearts = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			// The hearts sit at x -7, -6 and -5 along the top. In the tests, index 2 is the one a
			// first miss hides.
			manager.healthHearts[i] = place("heart" + i, -7 + i, 4.5f);
		}
		for(int i = 0; i < 4; i++) {
			manager.boysSprites[i] = art<Sprite>("boy" + i);
			manager.girlsSprites[i] = art<Sprite>("girl" + i);
			manager.cableSprites[i] = art<Sprite>("cable" + i);
		}
		place("InfoPopUp", 0, 0);
		// It starts at y 800, away from the play area; the tests expect it at 0 after a game over.
		place("gameOverPopUp", 0, 800);
		place("newRecordLbl", 0, 1);
		label("scoreLbl", 5, 4.5f);
		label("statisticsText", 0, -1);
	}

	static void bothScenes() {
		place("Main Camera", 0, 0).AddComponent<Camera>();
		GeneralFunctions functions = place("GeneralFunctions", 0, 0).AddComponent<GeneralFunctions>();
		functions.btnSound = art<AudioClip>("btnSound");
		// This needs boot to have registered FullscreenAd already, since Load gives null for an
		// unknown path.
		functions.adObj = Resources.Load("FullscreenAd") as GameObject;
	}

	public static void command(string line) {
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return;
		switch(words[0]) {
		case "wait":
			// Seconds become frames at 60 a second, rounded: wait 0.6 steps 36 frames, and wait
			// 0.02 steps 1.
			for(int i = (int)Math.Round(number(words[1]) * 60); i > 0; i--) {
				Engine.step();
			}
			break;
		case "click":
			// The word must name a public parameterless method of GeneralFunctions. It is called
			// on the scene's instance, as its button would call it.
			typeof(GeneralFunctions).GetMethod(words[1]).Invoke(GeneralFunctions.instance, null);
			break;
		case "key":
			Input.keyUp = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
			// step clears keyUp after the frame, so GetKeyUp sees the key for exactly one frame.
			Engine.step();
			break;
		case "drag":
			// This takes three frames. The press at (x, y) sends OnMouseDown to the object hit
			// there, moving only y sends OnMouseDrag, and the release sends OnMouseUp. Camera maps
			// the screen one to one, so these are world units.
			Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0);
			Input.mouseDown = true;
			Engine.step();
			Input.mousePosition.y = number(words[3]);
			Engine.step();
			Input.mouseDown = false;
			Engine.step();
			break;
		case "show":
			Console.WriteLine(Application.loadedLevelName);
			foreach(GameObject o in Engine.objects) {
				if(o.activeSelf) Console.WriteLine("  " + o.name + " " + o.transform.position + " " + look(o));
			}
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	/// <summary>
	/// A label's text or a sprite's name, on one line.
	/// </summary>
	static string look(GameObject o) {
		UILabel label = o.GetComponent<UILabel>();
		UISprite uiSprite = o.GetComponent<UISprite>();
		SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
		string text = label != null ? label.text : uiSprite != null ? uiSprite.spriteName
			: renderer != null && renderer.sprite != null ? renderer.sprite.name : "";
		// Label text wins over a UI sprite name, which wins over a renderer's sprite name.
		// Newlines become " |" so each object stays on one line, and null text prints empty.
		return (text ?? "").Replace("\n", " |");
	}

	static float number(string word) {
		// Invariant culture makes 0.6 parse with a dot in any locale, matching how the tests
		// format their numbers.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static T art<T>(string name) where T : UnityEngine.Object, new() {
		return new T { name = name };
	}

	static GameObject prefab(string name) {
		GameObject o = new GameObject(name);
		Resources.add(name, o);
		return o;
	}

	static GameObject place(string name, float x, float y) {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static void label(string name, float x, float y) {
		GameObject o = place(name, x, y);
		o.AddComponent<UILabel>();
		// The tests read the text this script fills in, such as Best Score:0 in bestScoreLbl.
		o.AddComponent<textLabelUpdateScript>();
	}
}
