// Not an engine API: the stand-in's host. It runs the frames of the scene that a caller built in
// code (the engine would load it), sets the input for a frame, and records the levels loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Real seconds of one frame.</summary>
		public static float frameTime = 0.02f;
		/// <summary>The level names requested by Application.LoadLevel, in order.</summary>
		public static readonly List<string> loads = new List<string>();
		internal static int frame;

		/// <summary>A new, empty world: no objects, clock at 0, no input, no saved preferences.</summary>
		public static void Reset()
		{
			Unload();
			Time.timeScale = 1;
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = Time.unscaledTime = 0;
			Screen.SetResolution(960, 640, true);
			SetMouse(Vector3.zero, false, false);
			SetTouches();
			Input.keysDown.Clear();
			PlayerPrefs.DeleteAll();
			Debug.messages.Clear();
			GUI.drawn.Clear();
			loads.Clear();
			Application.requested = null;
			Application.levelNames.Clear();
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>The mouse for the next frame: position, pressed this frame, released this frame.</summary>
		public static void SetMouse(Vector3 position, bool pressed, bool released)
		{
			Input.mousePosition = position;
			Input.down[0] = pressed;
			Input.up[0] = released;
		}

		/// <summary>The touches on the screen until set again.</summary>
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		/// <summary>Hands a contact to both objects' scripts, as the physics engine does.</summary>
		public static void Collide(GameObject a, GameObject b, string message = "OnCollisionEnter")
		{
			a.SendMessage(message, new Collision(b.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
			b.SendMessage(message, new Collision(a.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Hands a trigger entry to both objects' scripts.</summary>
		public static void Trigger(GameObject a, GameObject b)
		{
			a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Runs frames until the given seconds of game time have passed (or time stands still).</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds - 1e-4f;
			for (int i = 0; Time.time < end && i < 200000; i++)
			{
				if (Time.timeScale <= 0) { Step(); break; }
				Step();
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Step();
		}

		/// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, invokes,
		/// LateUpdate, OnGUI, destroys, then a requested level load.</summary>
		public static void Step()
		{
			frame++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.unscaledTime += frameTime;

			Each("Start", true);
			Each("FixedUpdate", false);
			foreach (GameObject g in Scene.Objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.Components.ToArray()) if (!(c is Behaviour b) || b.enabled) c.EngineStep(Time.deltaTime);
			Each("Update", true);

			foreach (Coroutine c in Scene.Coroutines.ToArray())
			{
				if (c.frame == frame || c.resumeAt > Time.time || !Scene.Coroutines.Contains(c)) continue;
				if (!Scene.Advance(c)) Scene.Coroutines.Remove(c);
			}
			foreach (Scene.Pending p in Scene.Invokes.ToArray())
			{
				if (p.due > Time.time || !Scene.Invokes.Remove(p)) continue;
				if (!Scene.Call(p.target, p.method)) Debug.Log("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
			}

			Each("LateUpdate", false);
			GUI.drawn.Clear();
			Each("OnGUI", false);
			Scene.RunDestroys();
			Input.down[0] = Input.up[0] = false;
			Input.keysDown.Clear();

			string level = Application.requested;
			if (level == null) return;
			Application.requested = null;
			Unload();
			loads.Add(level);
			Application.loadedLevelName = level;
			if (Application.levelNames.Contains(level)) Application.loadedLevel = Application.levelNames.IndexOf(level);
			Time.timeSinceLevelLoad = 0;
		}

		/// <summary>Destroys the scene. A script that fails while going is logged, as the engine does.</summary>
		static void Unload()
		{
			foreach (GameObject g in Scene.Objects.ToArray())
			{
				try { Scene.DestroyNow(g); }
				catch (Exception e) { Debug.Log(e.Message); }
			}
			Scene.Objects.Clear();
			Scene.Coroutines.Clear();
			Scene.Invokes.Clear();
			Scene.Doomed.Clear();
		}

		static void Each(string method, bool starting)
		{
			foreach (GameObject g in Scene.Objects.ToArray())
				foreach (Component c in g.Components.ToArray())
				{
					if (!(c is MonoBehaviour b) || !b.isActiveAndEnabled || b.destroyed) continue;
					if (!b.started)
					{
						if (!starting) continue;
						b.started = true;
						Scene.Call(b, "Start");
						if (!b.isActiveAndEnabled) continue;
					}
					if (method != "Start") Scene.Call(b, method);
				}
		}
	}
}
