// Engine stand-in: time, screen, input, application, preferences, log, cameras, GUI, navigation,
// animation, audio and the plain asset and renderer types. Nothing is rendered or loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeSinceLevelLoad { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape }

	/// <summary>Input as the host set it for the coming frame.</summary>
	public static class Input
	{
		internal static readonly bool[] down = new bool[3], up = new bool[3];
		internal static readonly List<KeyCode> keysDown = new List<KeyCode>();
		internal static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel;
		public static string loadedLevelName = "";
		/// <summary>The scenes in build order, for loads by index.</summary>
		public static List<string> levelNames = new List<string>();
		internal static string requested;

		/// <summary>Ends the scene after this frame; the host builds the scene of that name.</summary>
		public static void LoadLevel(string name) { requested = name; }
		public static void LoadLevel(int index) { requested = index < levelNames.Count ? levelNames[index] : index.ToString(); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory, unlike Unity, which saves them to disk across runs.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		/// <summary>What was logged since the host's last reset.</summary>
		public static readonly List<string> messages = new List<string>();
		public static void Log(object message) { messages.Add(message == null ? "Null" : message.ToString()); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Scene.Objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		public Ray ViewportPointToRay(Vector3 p)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * p.x - 1) * tan * aspect, (2 * p.y - 1) * tan, 1);
			// The ray starts at the camera's position; Unity's starts on the near clip plane.
			return new Ray(transform.position, transform.rotation * local);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0)); }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		/// <summary>What was drawn in this frame's OnGUI.</summary>
		public static readonly List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
		/// <summary>
		/// Mode, alpha blending and aspect are ignored and only the rectangle and image are
		/// recorded, where Unity uses them to draw.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		/// <summary>Its screen rectangle: the viewport position plus the pixel inset.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
		}
	}

	/// <summary>Drives straight toward its destination at its speed while enabled. No navigation mesh.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		/// <summary>
		/// Never read: the agent moves at full speed from its first frame, while Unity's
		/// accelerates up to speed.
		/// </summary>
		public float acceleration = 8;
		public Vector3 destination;
		bool hasPath;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		internal override void EngineStep(float dt)
		{
			if (!hasPath || !enabled) return;
			Vector3 to = destination - transform.position;
			if (to.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z) == Vector3.zero ? transform.forward : new Vector3(to.x, 0, to.z));
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * dt);
		}
	}

	public class AnimationClip : Object { }
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }

	/// <summary>Remembers the clip that plays.</summary>
	public class Animation : Behaviour
	{
		string playing;
		/// <summary>
		/// Returns true and records any name, even one with no clip; Unity returns false when the
		/// animation cannot be played.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation, float fadeLength = 0.3f) { playing = animation; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class Animator : Behaviour { }

	/// <summary>Remembers what it played.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>The clips started by PlayOneShot, in order.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that is not looped; in Unity it turns
		/// false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
