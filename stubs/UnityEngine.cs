// Stand-in for the Unity engine, which no registry serves: only the parts of its API that the
// game's scripts call, and Engine, the frame loop that Unity runs and that a host program or a
// test drives here. Nothing is drawn: sounds, opened addresses and logs print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine
{
	public class HideInInspector : Attribute { }
	public enum AudioRolloffMode { Logarithmic, Linear }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float) Math.Sqrt(Dot(this, this)); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion AngleAxis (float degrees, Vector3 axis)
		{
			double half = degrees * Math.PI / 360;
			axis = axis * (float) (Math.Sin(half) / axis.magnitude);
			return new Quaternion(axis.x, axis.y, axis.z, (float) Math.Cos(half));
		}
		// Turns about the vertical axis toward the direction, then tilts up or down to it.
		public static Quaternion LookRotation (Vector3 forward)
		{
			double yaw = Math.Atan2(forward.x, forward.z) * 180 / Math.PI;
			double pitch = -Math.Atan2(forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180 / Math.PI;
			return AngleAxis((float) yaw, Vector3.up) * AngleAxis((float) pitch, new Vector3(1, 0, 0));
		}
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		// A missing or destroyed object tests false.
		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }
		public static void Destroy (Object o, float delay = 0) { Engine.destroys.Add((o, Engine.now + delay)); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		private bool active = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = (Transform) AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { active = value; }
		public Component GetComponent (Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component AddComponent (Type type)
		{
			Component component = (Component) Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			if (component is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour) component);
			return component;
		}
		public Rigidbody rigidbody { get { return (Rigidbody) GetComponent(typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider) GetComponent(typeof(Collider)); } }
		public Animation animation { get { return (Animation) GetComponent(typeof(Animation)); } }
		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		// Calls the method on every script of this object, as Unity finds it: by name.
		public void SendMessage (string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(behaviour, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
	}

	// Children ride on their parent: their place and turn are kept relative to it.
	public class Transform : Component
	{
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public void LookAt (Transform target) { LookAt(target.position); }
		public void LookAt (Vector3 point) { rotation = Quaternion.LookRotation(point - position); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke (string method, float time) { Engine.invokes.Add((this, method, Engine.now + time)); }
		public void CancelInvoke (string method) { Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == method); }
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Engine.Frame moves the body in a straight line with no gravity, mass or collisions.
		/// Unity's Rigidbody, by contrast, falls under gravity by default and is pushed apart from
		/// other colliders.
		/// </summary>
		public Vector3 velocity;
	}

	// A box of the given size around its object.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// The boxes are compared along the world axes and ignore rotation, unlike Unity, where a
		/// box collider turns with its object.
		/// </summary>
		internal bool Overlaps (Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y && Math.Abs(d.z) * 2 < size.z + other.size.z;
		}
	}

	public class Camera : Behaviour { }

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class Animation : Behaviour
	{
		private string playing;
		/// <summary>
		/// Play always returns true and plays nothing, unlike Unity, which returns false when the
		/// Animation has no clip of that name.
		/// </summary>
		public bool Play (string animation) { playing = animation; return true; }
		public bool IsPlaying (string animation) { return playing == animation; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// isPlaying is a plain field that stays true until Stop. In Unity it is read-only and
		/// turns false when a clip that does not loop ends.
		/// </summary>
		public bool playOnAwake = true, loop, isPlaying;
		public AudioRolloffMode rolloffMode;
		public float volume = 1;
		public void Play () { isPlaying = true; Debug.Log("[sound] play " + clip.name + (loop ? " (looping)" : string.Empty)); }
		public void Stop ()
		{
			if (isPlaying)
				Debug.Log("[sound] stop " + clip.name);
			isPlaying = false;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the life of the process, unlike Unity, which keeps them
		/// on disk between runs.
		/// </summary>
		private static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt (string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
	}

	public static class Random
	{
		private static System.Random random = new System.Random();
		// The upper bound is left out; equal bounds give the lower one.
		public static int Range (int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range (float min, float max) { return min + (float) random.NextDouble() * (max - min); }
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel (string name) { Engine.pending = name; }
		public static void OpenURL (string url) { Debug.Log("[open] " + url); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Every frame is exactly Step of game time, scaled by timeScale. In Unity, frame length
		/// varies and FixedUpdate uses its own fixed step.
		/// </summary>
		public static float deltaTime { get { return Engine.Step * timeScale; } }
	}

	// The frame loop. A scene is a builder registered by name; loading one replaces every object.
	// Each frame is Step seconds of game time, run at Time.timeScale.
	public static class Engine
	{
		public const float Step = 0.02f;
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<(MonoBehaviour behaviour, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static List<(Object target, double time)> destroys = new List<(Object, double)>();
		internal static double now;
		internal static string pending;
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Load (string scene)
		{
			if (!Scenes.ContainsKey(scene))
				throw new ArgumentException("no scene named " + scene);
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			destroys.Clear();
			pending = null;
			Application.loadedLevelName = scene;
			Scenes[scene]();
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				if (behaviour.isActiveAndEnabled)
					Awake(behaviour);
		}

		public static void Run (float seconds)
		{
			for (int n = (int) Math.Round(seconds / Step); n > 0; n--)
				Frame();
		}

		public static void Frame ()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour behaviour = behaviours[i];
				if (!behaviour.started && behaviour.isActiveAndEnabled)
				{
					Awake(behaviour);
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs exactly once a frame, unlike Unity, where it may run several
				// times in a frame or not at all.
				Each("FixedUpdate");
				List<Collider> colliders = Active<Collider>();
				foreach (Rigidbody body in Active<Rigidbody>())
				{
					body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
					Collider own = body.collider;
					// OnTriggerStay is sent only to the trigger's object, whereas Unity also sends
					// it to the object of the collider inside the trigger.
					foreach (Collider trigger in colliders)
						if (own && trigger.isTrigger && trigger != own && own.Overlaps(trigger))
							trigger.gameObject.SendMessage("OnTriggerStay", own, SendMessageOptions.DontRequireReceiver);
				}
			}
			Each("Update");
			now += Time.deltaTime;
			for (int i; (i = invokes.FindIndex(v => v.time <= now + 1e-6)) >= 0; )
			{
				var due = invokes[i];
				invokes.RemoveAt(i);
				Call(due.behaviour, due.method);
			}
			foreach (var due in destroys.Where(d => d.time <= now + 1e-6).ToList())
			{
				destroys.Remove(due);
				due.target.destroyed = true;
				Component component = due.target as Component;
				if (component != null)
					component.gameObject.components.Remove(component);
				behaviours.Remove(component as MonoBehaviour);
			}
			if (pending != null)
				Load(pending);
		}

		// Calls a script's method by name, as Unity does; false where the script has none.
		internal static bool Call (MonoBehaviour behaviour, string method, object value = null)
		{
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo info))
				methods[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				return false;
			Type parameter = info.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
			object[] args = parameter == null ? null : new object[] { parameter.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameter, CultureInfo.InvariantCulture) };
			info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		private static void Awake (MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
		}

		private static void Each (string method)
		{
			for (int i = 0; i < behaviours.Count; i++)
				if (behaviours[i].started && behaviours[i].isActiveAndEnabled)
					Call(behaviours[i], method);
		}

		private static List<T> Active<T> ()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}
	}
}
