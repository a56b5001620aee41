// Stand-in for the Unity engine: only the members the game's scripts call, and those the example
// needs to build a scene, doing their work for real. Host is no Unity API: it is the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Not a Unity API: the host's scene and loop, which Unity's player runs.
	public static class Host
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(float at, Action run)> due = new List<(float, Action)>();
		static float time;

		public static void Clear()
		{
			objects.Clear();
			due.Clear();
			time = 0;
		}

		// No Unity API: one frame of the host. Awake then Start for new behaviours, Update on those of active objects, then what is due.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			var fresh = behaviours.Where(b => !b.started).ToList();
			fresh.ForEach(b => Call(b, "Awake"));
			fresh.ForEach(b => { b.started = true; Call(b, "Start"); });
			behaviours.Where(b => b.gameObject.activeSelf).ToList().ForEach(b => Call(b, "Update"));
			foreach (var task in due.FindAll(t => t.at <= time))
			{
				due.Remove(task);
				task.run();
			}
		}

		internal static void After(float delay, Action run) => due.Add((time + delay, run));

		// Like Unity, an exception in a script's message is logged and the game goes on.
		internal static void Call(object target, string method, params object[] args)
		{
			try
			{
				target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Unity copies the original's components and transform; this clone has none and sits at
		/// the origin.
		/// </summary>
		public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)");

		/// <summary>
		/// Unity destroys after the current frame's updates; this removes the object at once.
		/// </summary>
		public static void Destroy(Object obj) => Host.objects.Remove(obj as GameObject);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag;
		public Transform transform { get; } = new Transform();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			if (inScene)
				Host.objects.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName, object value) =>
			components.OfType<MonoBehaviour>().ToList().ForEach(b => Host.Call(b, methodName, value));

		public static GameObject Find(string name) => Host.objects.Find(o => o.activeSelf && o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Host.After(time, () => Host.Call(this, methodName));

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Host.After((routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString() => FormattableString.Invariant($"({x}, {y}, {z})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	// Loads the prefabs whose placeholder files ship beside the program in Resources/.
	public static class Resources
	{
		public static Object Load(string path) =>
			File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")) ? new GameObject(path, false) : null;
	}

	// Keeps its values in PlayerPrefs.txt beside the program.
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static void SetInt(string key, int value) => values[key] = value;

		public static void Save() => File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
