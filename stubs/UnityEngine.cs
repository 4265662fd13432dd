// Stand-in for the Unity engine, which can't be had here: not Unity, only the members that the
// game's scripts and the other stand-ins call, doing the engine's part in plain C#. Engine, at the
// bottom, is what the example drives: a frame step, the scene builders and the live objects.
// There is no parenting, so a position is also the local position, and no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Clones a prefab's object with copies of its components into the loaded scene.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.components = source.components.ConvertAll(c => c.copy(copy));
			copy.activeSelf = source.activeSelf;
			return copy as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = Instantiate(original);
			(copy as GameObject).transform.position = position;
			(copy as GameObject).transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Takes effect at the frame's end, or after the delay; only objects are kept by the engine.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) {
			if(obj is GameObject) {
				(obj as GameObject).dieAt = Engine.frames + (int)Math.Round(t / Time.deltaTime);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject).kept = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		internal int dieAt = -1;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;

		public Transform transform { get { return (Transform)components[0]; } }

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				if(c is T) return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Active objects of the loaded scene only, as in Unity.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component copy(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public void Translate(Vector3 translation) {
			position = position + translation;
		}
	}

	/// <summary>
	/// Start, Update and the OnMouse messages are called by name, private ones too.
	/// </summary>
	public class MonoBehaviour : Component {
		internal bool started;

		internal override Component copy(GameObject owner) {
			MonoBehaviour b = (MonoBehaviour)base.copy(owner);
			b.started = false;
			return b;
		}

		public void StartCoroutine(IEnumerator routine) {
			Engine.resume(this, routine);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public void Set(float x, float y, float z) {
			this = new Vector3(x, y, z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString() {
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 left { get { return new Vector2(-1, 0); } }

		public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	/// <summary>
	/// Only the alpha: nothing is drawn.
	/// </summary>
	public struct Color {
		public float a;
	}

	/// <summary>
	/// Nothing reads a rectangle: there are no pixels.
	/// </summary>
	public struct Rect {
		public Rect(float x, float y, float width, float height) {}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>
		/// The upper bound is left out.
		/// </summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Time {
		public static float deltaTime = 1f / 60;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>
	/// Kept in memory.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Not Unity: the example registers the prefabs and art. An object put here is a prefab and
		/// leaves the scene.
		/// </summary>
		public static void add(string path, Object asset) {
			assets[path] = asset;
			Engine.objects.Remove(asset as GameObject);
		}

		public static Object Load(string path) {
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Application {
		public static string loadedLevelName = "";

		public static void LoadLevel(string name) { Engine.nextLevel = name; }
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static Vector3 mousePosition;
		/// <summary>Not Unity: the example holds the mouse button down or lets it go.</summary>
		public static bool mouseDown;
		/// <summary>Not Unity: the key that the example releases in the next frame.</summary>
		public static KeyCode? keyUp;

		public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public class Sprite : Object {}

	public class AudioClip : Object {}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color { a = 1 };
	}

	public class BoxCollider2D : Component {
		public bool enabled = true;
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = clip != null;
			if(isPlaying) Debug.Log("music: " + clip.name);
		}

		public void Pause() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Debug.Log("sound: " + clip.name);
		}
	}

	/// <summary>
	/// Screen units are world units here.
	/// </summary>
	public class Camera : Component {
		public static Camera main {
			get {
				GameObject o = Engine.objects.Find(g => g.activeSelf && g.GetComponent<Camera>() != null);
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public enum TextureFormat { RGB24 }

	/// <summary>
	/// No pixels are read: there is no renderer.
	/// </summary>
	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) {}
		public void Apply() {}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {}

	public class HideInInspector : Attribute {}

	/// <summary>
	/// Not Unity: the frame loop that the example drives, 60 frames a second.
	/// </summary>
	public static class Engine {
		/// <summary>The loaded scene's objects and those kept across loads; prefabs stay out.</summary>
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int frames;
		internal static string nextLevel;
		static List<Routine> routines = new List<Routine>();
		static GameObject pressed;
		static bool wasDown;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public bool endOfFrame;
		}

		/// <summary>
		/// Runs a coroutine up to its next yield and keeps it until its wait is over.
		/// </summary>
		internal static void resume(MonoBehaviour owner, IEnumerator body) {
			if(!body.MoveNext()) return;
			WaitForSeconds wait = body.Current as WaitForSeconds;
			routines.Add(new Routine { owner = owner, body = body, endOfFrame = body.Current is WaitForEndOfFrame,
				frame = frames + (wait == null ? 1 : (int)Math.Round(wait.seconds / Time.deltaTime)) });
		}

		public static void step() {
			if(Input.mouseDown && !wasDown) {
				pressed = hit(Input.mousePosition);
				send(pressed, "OnMouseDown");
			}
			else if(Input.mouseDown) send(pressed, "OnMouseDrag");
			else if(wasDown) send(pressed, "OnMouseUp");
			wasDown = Input.mouseDown;

			foreach(MonoBehaviour b in behaviours()) {
				if(!b.started) {
					b.started = true;
					call(b, "Start");
				}
			}
			foreach(MonoBehaviour b in behaviours()) {
				if(b.started) call(b, "Update");
			}
			runRoutines(false);
			runRoutines(true);

			objects.RemoveAll(o => o.dieAt >= 0 && o.dieAt <= frames);
			frames++;
			Input.keyUp = null;
			if(nextLevel != null) {
				Application.loadedLevelName = nextLevel;
				nextLevel = null;
				objects.RemoveAll(o => !o.kept);
				scenes[Application.loadedLevelName]();
			}
		}

		/// <summary>
		/// Behaviours of active objects that are not being destroyed this frame.
		/// </summary>
		static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject o in objects) {
				if(o.activeSelf && (o.dieAt < 0 || o.dieAt > frames)) {
					foreach(Component c in o.components) {
						if(c is MonoBehaviour) list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		static void runRoutines(bool endOfFrame) {
			foreach(Routine r in routines.ToArray()) {
				if(r.endOfFrame == endOfFrame && (endOfFrame || r.frame <= frames)) {
					routines.Remove(r);
					if(objects.Contains(r.owner.gameObject)) resume(r.owner, r.body);
				}
			}
		}

		/// <summary>
		/// The topmost active object whose enabled 1x1 collider, scaled, holds the point.
		/// </summary>
		static GameObject hit(Vector3 point) {
			for(int i = objects.Count - 1; i >= 0; i--) {
				GameObject o = objects[i];
				BoxCollider2D box = o.GetComponent<BoxCollider2D>();
				Vector3 p = o.transform.position, size = o.transform.localScale;
				if(o.activeSelf && box != null && box.enabled
					&& Math.Abs(point.x - p.x) <= size.x / 2 && Math.Abs(point.y - p.y) <= size.y / 2) return o;
			}
			return null;
		}

		static void send(GameObject o, string method) {
			if(o == null || !objects.Contains(o)) return;
			foreach(Component c in o.components.ToArray()) {
				if(c is MonoBehaviour) call((MonoBehaviour)c, method);
			}
		}

		static void call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
