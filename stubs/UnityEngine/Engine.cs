// Stand-in for the Unity engine, not Unity's code: the objects, components and messages that the game's scripts
// call, and the scene that the stand-in player (stubs/Player) loads and runs a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public enum KeyCode { None, UpArrow, DownArrow, Return, R }

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => Scene.objects.Find(o => o.activeSelf && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Scene.objects.Find(o => o.activeSelf && o.tag == tag);
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * new Vector3(1, 0, 0);
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Scene.Run(this, routine);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Play only sets isPlaying: no clip is heard and the flag stays true until Stop, unlike Unity,
	/// where a clip that is not looping stops playing at its end.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1;
		public void SetAlpha(float alpha) => this.alpha = alpha;
		public float GetAlpha() => alpha;
	}

	// Plain physics: a push gives velocity and spin at once; each frame they move and turn the body and slow down,
	// and once both are small the body rests flat, turned by whole quarter turns. Gravity is only a flag.
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;
		Vector3 spin;

		/// <summary>
		/// The force becomes velocity at once, scaled by a fixed 0.0001 with mass and frame time
		/// ignored, unlike Unity, which adds force times the fixed step over the mass at the next
		/// physics step.
		/// </summary>
		public void AddForce(Vector3 force) => velocity = velocity + force * 0.0001f;
		public void AddTorque(Vector3 torque) => spin = spin + torque;

		internal void Step()
		{
			if (velocity == Vector3.zero && spin == Vector3.zero)
			{
				return;
			}
			transform.position = transform.position + velocity * Time.deltaTime;
			transform.rotation = Quaternion.AngleAxis(spin.magnitude * Time.deltaTime, spin) * transform.rotation;
			velocity = velocity * 0.94f;
			spin = spin * 0.94f;
			if (velocity.magnitude < 0.05f && spin.magnitude < 1)
			{
				velocity = spin = Vector3.zero;
				transform.rotation = Quaternion.Snap(transform.rotation);
			}
		}
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Every frame lasts a fixed 0.02 seconds here, unlike Unity, where deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time => frameCount * deltaTime;
	}

	public static class Input
	{
		internal static KeyCode pressed;

		public static bool GetKeyDown(KeyCode key) => key == pressed;
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Scene.next = name;
		/// <summary>
		/// Only writes the address to the console, unlike Unity, which hands it to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	// The loaded scene: the player registers a builder for each scene name, loads one and runs its frames.
	public static class Scene
	{
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static string name;
		public static List<GameObject> objects = new List<GameObject>();
		internal static string next;
		static List<Routine> routines = new List<Routine>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resume;
		}

		public static void Load(string sceneName)
		{
			name = sceneName;
			next = null;
			objects = new List<GameObject>();
			routines = new List<Routine>();
			builders[sceneName]();
			Send("Awake");
			Send("Start");
		}

		// One frame of Time.deltaTime, with a key pressed or an object clicked in it.
		public static void Frame(KeyCode key, GameObject clicked)
		{
			Time.frameCount++;
			Send("Start");
			Input.pressed = key;
			if (clicked != null)
			{
				Click(clicked);
			}
			Send("FixedUpdate");
			Active<Rigidbody>(null).ForEach(body => body.Step());
			Send("Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.owner.gameObject.activeSelf && Time.time >= routine.resume - 0.001f)
				{
					Step(routine);
				}
			}
			Input.pressed = KeyCode.None;
			if (next != null)
			{
				Load(next);
			}
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resume = Time.time + (wait == null ? 0 : wait.seconds);
		}

		// A Button runs its onClick while it is enabled; any other object gets OnMouseDown.
		static void Click(GameObject target)
		{
			Button button = target.GetComponent<Button>();
			if (button == null)
			{
				Send("OnMouseDown", target);
			}
			else if (button.enabled)
			{
				button.onClick.Invoke();
			}
		}

		static void Send(string message, GameObject only = null)
		{
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>(only))
			{
				if (message == "Start")
				{
					if (behaviour.started)
					{
						continue;
					}
					behaviour.started = true;
				}
				behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			}
		}

		static List<T> Active<T>(GameObject only)
		{
			return objects.Where(o => o.activeSelf && (only == null || o == only)).SelectMany(o => o.components.OfType<T>()).ToList();
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() => listeners.ForEach(call => call());
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
