// Stand-in for the Unity engine: the members that the scripts call, plainly, and a host loop
// (Engine) that loads a level's objects and runs its frames as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string	name;

		/// <summary>
		/// Only GameObjects can be destroyed in this stub: a component passed in throws
		/// InvalidCastException, unlike Unity, which removes that component.
		/// </summary>
		public static void Destroy (Object obj)
		{
			Engine.doomed.Add ((GameObject)obj);
		}

		/// <summary>
		/// Copies only the components, each shallowly, and no children, unlike Unity, which clones
		/// the whole hierarchy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original;
			GameObject go = new GameObject (from.name + "(Clone)");
			go.tag = from.tag;
			foreach (Component c in from.components)
			{
				Component copy = (Component)c.MemberwiseClone ();
				copy.gameObject = go;
				go.components.Add (copy);
			}
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		public string			tag = "Untagged";
		public Transform		transform;
		public bool				activeSelf = true;
		public bool				destroyed;
		public List<Component>	components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		/// <summary>
		/// The Transform is not in components, so GetComponent&lt;Transform&gt; gives null in this
		/// stub, unlike Unity.
		/// </summary>
		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject	gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool		enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool	awake;
		internal bool	started;

		public void Invoke (string method, float time)
		{
			InvokeRepeating (method, time, 0);
		}

		public void InvokeRepeating (string method, float time, float rate)
		{
			Engine.timers.Add (new Engine.Timer { by = this, due = Time.time + time, rate = rate, method = method });
		}

		public void CancelInvoke (string method)
		{
			Engine.timers.RemoveAll (t => t.by == this && t.method == method);
		}

		public bool IsInvoking (string method)
		{
			return Engine.timers.Exists (t => t.by == this && t.method == method);
		}

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Step (this, routine);
		}
	}

	public class Transform : Component
	{
		public Transform	parent;
		public Quaternion	rotation = Quaternion.identity;
		Vector3				local;

		/// <summary>
		/// The local position is a plain offset from the parent's position: the parent's rotation
		/// is ignored, and setting parent keeps that offset rather than the world position, unlike
		/// Unity.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}

		public void LookAt (Transform target)
		{
			Vector3 to = target.position - position;
			if (to.magnitude > 0)
				rotation = Quaternion.LookRotation (to);
		}

		public void Translate (Vector3 move)
		{
			position += rotation * move;
		}
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material
	{
		public Texture	mainTexture;
	}

	public class Renderer : Component
	{
		public Material	material = new Material ();
	}

	public class Camera : Behaviour
	{
	}

	// Remembers the last clip played and how many were.
	public class Animation : Behaviour
	{
		public string	clip;
		public int		plays;

		public void Play (string animation)
		{
			clip = animation;
			plays++;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip	clip;

		public void PlayOneShot (AudioClip sound)
		{
			clip = sound;
		}
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints	constraints;
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	// A sphere of this radius, as a trigger.
	public class Collider : Component
	{
		public float	radius = 0.5f;
	}

	public struct Vector3
	{
		public float	x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 to = target - current;
			float d = to.magnitude;
			return d <= maxDistanceDelta ? target : current + to * (maxDistanceDelta / d);
		}

		public override string ToString ()
		{
			return string.Format ("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float	x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		// Turns +z to the direction, with no roll: the yaw about y, then the pitch about x.
		public static Quaternion LookRotation (Vector3 forward)
		{
			double yaw = Math.Atan2 (forward.x, forward.z) / 2, pitch = -Math.Asin (forward.y / forward.magnitude) / 2;
			double sy = Math.Sin (yaw), cy = Math.Cos (yaw), sp = Math.Sin (pitch), cp = Math.Cos (pitch);
			return new Quaternion { x = (float)(cy * sp), y = (float)(sy * cp), z = (float)(-sy * sp), w = (float)(cy * cp) };
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public static class Mathf
	{
		public static int FloorToInt (float f)
		{
			return (int)Math.Floor (f);
		}
	}

	public static class Time
	{
		public static float	deltaTime;
		public static float	time;
		public static float	timeScale = 1;
	}

	public static class Screen
	{
		public static int	sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int	NeverSleep = -1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Holds ints only and in memory, so nothing persists after the process ends, unlike Unity,
		/// which saves them.
		/// </summary>
		static Dictionary<string, int>	ints = new Dictionary<string, int> ();

		public static int GetInt (string key)
		{
			int value;
			ints.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}

		public static void DeleteAll ()
		{
			ints.Clear ();
		}
	}

	public static class Application
	{
		public static string	loadedLevelName;
		public static int		loadedLevel;
		static List<string>		levels = new List<string> ();

		/// <summary>
		/// Destroys and rebuilds the level at once, where Unity loads it in the next frame; the
		/// level index is the order of first load, not the build settings.
		/// </summary>
		public static void LoadLevel (string name)
		{
			foreach (GameObject go in Engine.objects)
				go.destroyed = true;
			Engine.objects.Clear ();
			if (!levels.Contains (name))
				levels.Add (name);
			loadedLevelName = name;
			loadedLevel = levels.IndexOf (name);
			Action build;
			if (Engine.scenes.TryGetValue (name, out build))
				build ();
		}

		public static void LoadLevel (int index)
		{
			LoadLevel (levels [index]);
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("open url: '" + url + "'");
		}
	}

	public class WaitForSeconds
	{
		public float	seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	// The host's part: the level's objects, the scenes that build them, and the frame loop.
	public static class Engine
	{
		public class Timer
		{
			public MonoBehaviour	by;
			public float			due;
			public float			rate;
			public string			method;
			public IEnumerator		routine;
		}

		public static List<GameObject>					objects = new List<GameObject> ();
		public static Dictionary<string, Action>		scenes = new Dictionary<string, Action> ();
		internal static List<GameObject>				doomed = new List<GameObject> ();
		internal static List<Timer>						timers = new List<Timer> ();
		static HashSet<Tuple<Collider, Collider>>		touching = new HashSet<Tuple<Collider, Collider>> ();

		// Takes an object out of the level, to be Instantiated.
		public static GameObject Prefab (GameObject go)
		{
			objects.Remove (go);
			return go;
		}

		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live ().Where (b => !b.awake))
			{
				b.awake = true;
				Send (b, "Awake");
			}
			foreach (MonoBehaviour b in Live ().Where (b => !b.started && b.enabled))
			{
				b.started = true;
				Send (b, "Start");
			}
			// Colliders are spheres and only OnTriggerEnter is sent, once per start of an overlap,
			// with no Rigidbody needed, unlike Unity.
			Collider[] colliders = objects.Where (go => go.activeInHierarchy).Select (go => go.GetComponent<Collider> ()).Where (c => c != null).ToArray ();
			foreach (Collider a in colliders)
				foreach (Collider c in colliders)
					if (a.gameObject != c.gameObject && Touch (a, c))
						foreach (MonoBehaviour b in a.gameObject.components.OfType<MonoBehaviour> ())
							Send (b, "OnTriggerEnter", c);
			foreach (MonoBehaviour b in Live ().Where (b => b.started && b.enabled))
				Send (b, "Update");
			foreach (Timer t in timers.ToArray ())
			{
				if (t.by.gameObject.destroyed)
					timers.Remove (t);
				else if (t.due > Time.time || !timers.Contains (t))
					continue;
				else if (t.routine != null)
				{
					timers.Remove (t);
					Step (t.by, t.routine);
				}
				else
				{
					if (t.rate > 0)
						t.due += t.rate;
					else
						timers.Remove (t);
					Send (t.by, t.method);
				}
			}
			foreach (GameObject go in doomed)
			{
				go.destroyed = true;
				objects.Remove (go);
			}
			doomed.Clear ();
		}

		// Each script of an active object, looked at only when its turn comes.
		static IEnumerable<MonoBehaviour> Live ()
		{
			foreach (GameObject go in objects.ToArray ())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ())
					if (go.activeInHierarchy)
						yield return b;
		}

		static bool Touch (Collider a, Collider c)
		{
			Tuple<Collider, Collider> pair = Tuple.Create (a, c);
			if (Vector3.Distance (a.transform.position, c.transform.position) < a.radius + c.radius)
				return touching.Add (pair);
			touching.Remove (pair);
			return false;
		}

		internal static void Step (MonoBehaviour by, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext ())
				{
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					timers.Add (new Timer { by = by, due = Time.time + (wait == null ? 0 : wait.seconds), routine = routine });
				}
			}
			catch (Exception e)
			{
				Log (by, e);
			}
		}

		// Calls a message by name, as Unity does, and logs what it throws.
		static void Send (MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || b.gameObject.destroyed)
				return;
			try
			{
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Log (b, e.InnerException);
			}
		}

		static void Log (MonoBehaviour b, Exception e)
		{
			Console.Error.WriteLine (b.GetType ().Name + ": " + e.GetType ().Name + ": " + e.Message);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string	text;
	}
}
