// Engine stand-in: objects, game objects, components and behaviours. The scene is the list of
// live game objects; EngineHost runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

		public static Object Instantiate(Object original)
		{
			// A component passed here fails the cast and throws, while Unity's Instantiate also
			// accepts a component and returns a copy of that component on a cloned object.
			return Scene.Clone((GameObject)original);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// OnEnable has already run inside the clone before the position and rotation are set
			// here, while Unity places the copy before its Awake and OnEnable run.
			Transform t = ((GameObject)Instantiate(original)).transform;
			t.position = position;
			t.rotation = rotation;
			return t.gameObject;
		}

		/// <summary>Destroys at the end of the frame, or t seconds of game time later.</summary>
		public static void Destroy(Object obj, float t = 0) { Scene.Destroy(obj, Time.time + t); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Scene.Objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				Component c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Scene.Objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active) return;
			List<Behaviour> before = Scene.LiveBehaviours(this);
			active = value;
			Scene.Switched(before, Scene.LiveBehaviours(this));
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// Awake is never called here, while Unity calls Awake on the new component at once,
			// before OnEnable.
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b && b.isActiveAndEnabled) Scene.Call(b, "OnEnable");
			return c;
		}
		internal void SetActiveQuietly(bool value) { active = value; }
		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}
		internal void Detach(Component c) { components.Remove(c); }
		internal List<Component> Components { get { return components; } }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		// The legacy shortcuts: the component of that type, or null.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			// Only an exact name matches here, while Unity's Find also accepts a slash-separated
			// path through the hierarchy.
			foreach (GameObject g in Scene.Objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Scene.Objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Scene.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) received |= Scene.Send(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessageUpwards " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInParent<T>() where T : class { return owner.GetComponentInParent<T>(); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessageUpwards(methodName, value, options);
		}

		// The legacy shortcuts: the component of that type, or null.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal Component CloneRaw() { return (Component)MemberwiseClone(); }
		/// <summary>The engine's own work for this component in a physics step.</summary>
		internal virtual void EngineStep(float dt) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				bool was = isActiveAndEnabled;
				isEnabled = value;
				if (owner == null || was == isActiveAndEnabled) return;
				Scene.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine); }
		/// <summary>Calls the named method after time seconds of game time.</summary>
		public void Invoke(string methodName, float time) { Scene.Invokes.Add(new Scene.Pending(this, methodName, Time.time + time)); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	/// <summary>The live scene: its objects, coroutines and pending invokes.</summary>
	internal static class Scene
	{
		internal class Pending
		{
			internal MonoBehaviour target; internal string method; internal float due;
			internal Pending(MonoBehaviour t, string m, float d) { target = t; method = m; due = d; }
		}

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Pending> Invokes = new List<Pending>();
		internal static readonly List<KeyValuePair<Object, float>> Doomed = new List<KeyValuePair<Object, float>>();

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) found = m;
			return methods[key] = found;
		}

		/// <summary>Calls a message method by name, any access level; false when there is none.</summary>
		internal static bool Call(Component target, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = withArg ? Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0) : Find(target.GetType(), name, 0);
			if (m == null) return false;
			object result;
			try
			{
				// An exception thrown by the message method is rethrown to the caller here, while
				// Unity logs such exceptions and goes on with the frame.
				result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
			return true;
		}

		internal static bool Send(GameObject g, string name, object value)
		{
			bool received = false;
			foreach (Component c in g.Components.ToArray()) received |= Call(c, name, value, true);
			return received;
		}

		internal static List<Behaviour> LiveBehaviours(GameObject root)
		{
			List<Behaviour> list = new List<Behaviour>();
			Collect(root, list);
			return list;
		}
		static void Collect(GameObject g, List<Behaviour> list)
		{
			foreach (Component c in g.Components) if (c is Behaviour b && b.isActiveAndEnabled) list.Add(b);
			for (int i = 0; i < g.transform.childCount; i++) Collect(g.transform.GetChild(i).gameObject, list);
		}

		/// <summary>Sends OnDisable to behaviours that stopped being live, OnEnable to new ones.</summary>
		internal static void Switched(List<Behaviour> before, List<Behaviour> after)
		{
			foreach (Behaviour b in before)
				if (!after.Contains(b))
				{
					Call(b, "OnDisable");
					Coroutines.RemoveAll(c => c.owner == b);
				}
			foreach (Behaviour b in after) if (!before.Contains(b)) Call(b, "OnEnable");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Advance(c)) Coroutines.Add(c);
			return c;
		}

		/// <summary>Runs a coroutine to its next yield; false when it has ended.</summary>
		internal static bool Advance(Coroutine c)
		{
			c.frame = EngineHost.frame;
			if (!c.routine.MoveNext()) return false;
			// Any yielded value other than WaitForSeconds, including a Coroutine from
			// StartCoroutine, only waits one frame here, while Unity waits until a yielded
			// Coroutine has finished.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
			return true;
		}

		internal static void Destroy(Object obj, float when)
		{
			if (obj is not null) Doomed.Add(new KeyValuePair<Object, float>(obj, when));
		}

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in Doomed.ToArray())
			{
				if (d.Value > Time.time) continue;
				Doomed.Remove(d);
				if (d.Key is GameObject g) DestroyNow(g);
				else if (d.Key is Component c && c.gameObject != null)
				{
					// Only OnDisable is sent here, while Unity also calls OnDestroy on a destroyed
					// component.
					if (c is Behaviour b && b.isActiveAndEnabled) Call(b, "OnDisable");
					c.gameObject.Detach(c);
					c.destroyed = true;
					Forget(c);
				}
			}
		}

		internal static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			// OnDestroy is never sent to the objects being destroyed, unlike Unity.
			foreach (Behaviour b in LiveBehaviours(g)) Call(b, "OnDisable");
			g.transform.SetParent(null, true);
			Bury(g);
		}
		static void Bury(GameObject g)
		{
			g.destroyed = true;
			Objects.Remove(g);
			foreach (Component c in g.Components) { c.destroyed = true; Forget(c); }
			for (int i = 0; i < g.transform.childCount; i++) Bury(g.transform.GetChild(i).gameObject);
		}
		static void Forget(Component c)
		{
			Coroutines.RemoveAll(r => r.owner == c);
			Invokes.RemoveAll(p => p.target == c);
		}

		/// <summary>Copies a game object with its components and children, as Instantiate does.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
							if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.ContainsKey(v))
								f.SetValue(c, map[v]);
			// No Awake is sent to the copies here, unlike Unity.
			foreach (Object o in map.Values)
				if (o is Behaviour b && b.isActiveAndEnabled) Call(b, "OnEnable");
			return copy;
		}
		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(g.name) { tag = g.tag, layer = g.layer };
			copy.SetActiveQuietly(g.activeSelf);
			map[g] = copy;
			Transform t = copy.transform;
			map[g.transform] = t;
			t.SetParent(parent, false);
			t.localPosition = g.transform.localPosition;
			t.localRotation = g.transform.localRotation;
			t.localScale = g.transform.localScale;
			foreach (Component c in g.Components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private and non-serialized ones too, and the
				// copy shares any lists or arrays with the original, while Unity's Instantiate
				// copies only serialized fields and gives the copy its own lists.
				Component cc = c.CloneRaw();
				if (cc is MonoBehaviour mb) mb.started = false;
				copy.Attach(cc);
				map[c] = cc;
			}
			for (int i = 0; i < g.transform.childCount; i++) CloneTree(g.transform.GetChild(i).gameObject, t, map);
			return copy;
		}
	}
}
