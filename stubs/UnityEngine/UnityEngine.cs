// Plain stand-in for the Unity engine (UnityEngine), not the engine itself: only the members that the
// game's scripts and the player call. Host is the engine's side that the player drives: it builds
// scenes through registered builders, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal virtual bool Alive => true;

		static bool IsNull(Object obj) => ReferenceEquals(obj, null) || !obj.Alive;

		// A destroyed object compares equal to null and tests false, as in Unity.
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object obj) => !IsNull(obj);

		// Takes the object out at once: its behaviours are disabled and never run again.
		public static void Destroy(Object obj)
		{
			// Only a GameObject can be passed. A component fails this cast with
			// InvalidCastException, where Unity would remove just that component, and no OnDestroy
			// message is sent, unlike Unity.
			var go = (GameObject) obj;
			if (go.destroyed) return;
			go.SetActive(false);
			go.destroyed = true;
			Host.objects.Remove(go);
			Host.behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, go));
		}

		/// <summary>
		/// The same cast applies here: Unity also accepts a component and keeps its GameObject,
		/// while this stub throws.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) => ((GameObject) obj).kept = true;
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		internal bool destroyed, kept;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		internal override bool Alive => !destroyed;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				Host.behaviours.Add(behaviour);
				// Awake is sent even when the object is inactive; Unity holds it back until the
				// object is first activated.
				behaviour.Send("Awake");
				if (activeSelf) behaviour.Send("OnEnable");
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			activeSelf = value;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send(value ? "OnEnable" : "OnDisable");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
		internal override bool Alive => gameObject.Alive;
	}

	public class Transform : Component
	{
		Vector3 angles;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Each angle is kept in [0, 360), so a full turn reads 0.
		public Vector3 eulerAngles {
			get => angles;
			set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}

		public void Rotate(Vector3 eulers) => eulerAngles = angles + eulers;

		static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Unity's messages are found by name, public or private.
		internal void Send(string message) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { routine = routine };
			if (coroutine.Resume(0)) coroutines.Add(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);

		// Calls a method by name, as a message, once the delay is over.
		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		float wait;

		// Runs the routine to its next yield once its wait is over; false when it has ended.
		internal bool Resume(float deltaTime)
		{
			if ((wait -= deltaTime) > 0) return true;
			if (!routine.MoveNext()) return false;
			wait = routine.Current is WaitForSeconds pause ? pause.seconds : 0;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float) Math.Sqrt(x * x + y * y);
		public Vector2 normalized => this / magnitude;
		public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
		static byte Byte(float value) => (byte) Math.Round(Math.Clamp(value, 0, 1) * 255);
	}

	public class Camera : Component
	{
		public Color backgroundColor;
		/// <summary>
		/// Camera.main returns the first active object with any Camera, in creation order; Unity
		/// picks the camera tagged MainCamera instead.
		/// </summary>
		public static Camera main => Host.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
		// Screen and world share coordinates.
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying never turns false again here, whereas Unity clears it when the clip ends or
		/// the source stops.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public class MainModule { public Color startColor; }
		public MainModule main { get; } = new MainModule();
		public void Play() { }
	}

	// A box of the given size around its object's position.
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(100, 100);
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) =>
			Host.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider2D>()).FirstOrDefault(c => c
				&& Math.Abs(point.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(point.y - c.transform.position.y) <= c.size.y / 2);
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Fed by the host; a phone's one touch also moves the mouse, as Unity does.
	public static class Input
	{
		internal static Touch? touch;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touch.HasValue ? 1 : 0;
		public static Touch GetTouch(int index) => touch.Value;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonUp(int button) => button == 0 && touch?.phase == TouchPhase.Ended;
		public static Vector3 mousePosition { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Mathf
	{
		/// <summary>
		/// Unity wraps t with Mathf.Repeat, but here a negative t goes below zero: t = -1 and
		/// length = 2 give -1 % 4 = -1, then 2 - |-3| = -1, where Unity gives 1.
		/// </summary>
		public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
		public static int RoundToInt(float f) => (int) Math.Round(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Preferences hold only ints, kept in memory for the run; Unity writes them to storage, so
		/// they outlive the process.
		/// </summary>
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English, Turkish }

	public static class Application
	{
		public static NetworkReachability internetReachability;
		/// <summary>
		/// The language is fixed to English here; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static void Quit() => Host.Quitting = true;
	}

	public class LocalUser
	{
		/// <summary>
		/// The callback gets true at once without any sign-in, unlike Unity, where authentication
		/// depends on the platform.
		/// </summary>
		public void Authenticate(Action<bool> callback) => callback(true);
	}

	// Keeps the best score reported for each leaderboard.
	public static class Social
	{
		internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static LocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : 0);
			callback(true);
		}
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

		public static IEnumerable<GameObject> Objects => objects;
		public static string Scene { get; private set; }
		public static bool Loading => SceneManager.pending != null;
		public static bool Quitting { get; internal set; }

		public static void Register(string scene, Action build) => builders[scene] = build;

		public static void Touch(Vector2 position, TouchPhase phase)
		{
			Input.touch = new Touch { position = position, phase = phase };
			Input.mousePosition = position;
		}

		public static void Press(KeyCode key) => Input.keys.Add(key);

		public static void Frame(float deltaTime)
		{
			if (Loading) {
				foreach (var go in objects.Where(o => !o.kept).ToArray()) Object.Destroy(go);
				Scene = SceneManager.pending;
				SceneManager.pending = null;
				builders[Scene]();
			}
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var live = behaviours.ToArray();
			foreach (var behaviour in live)
				if (Runs(behaviour) && !behaviour.started) {
					behaviour.started = true;
					behaviour.Send("Start");
				}
			foreach (var behaviour in live)
				if (Runs(behaviour)) behaviour.Send("Update");
			foreach (var behaviour in live)
				foreach (var coroutine in behaviour.coroutines.ToArray())
					if (Runs(behaviour) && behaviour.coroutines.Contains(coroutine) && !coroutine.Resume(deltaTime))
						behaviour.coroutines.Remove(coroutine);
			Input.touch = null;
			Input.keys.Clear();
		}

		static bool Runs(MonoBehaviour behaviour) => behaviour && behaviour.gameObject.activeSelf;

		// A fresh engine: no object, preference, score, input or pending load.
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) Object.Destroy(go);
			SceneManager.pending = Scene = null;
			Quitting = false;
			Input.touch = null;
			Input.keys.Clear();
			PlayerPrefs.values.Clear();
			Social.scores.Clear();
			Application.internetReachability = NetworkReachability.NotReachable;
			GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
		}
	}
}
