// Stand-in for the Unity engine's objects and frame loop, not the engine itself: no renderer and
// no physics. It keeps the rules that the scripts in src/ rest on: the messages in the engine's
// order, Destroy and DontDestroyOnLoad (a destroyed object equals null), Invoke by name after
// scaled seconds, coroutines, scenes loaded by index and quitting. Engine, not part of Unity's API,
// is what the start and the tests drive: one Frame call runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
				Engine.Remove(gameObject);
			else
				obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keep = true;
		}

		static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeSelf && !Engine.building)
				Engine.Wake(behaviour);
			return component;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			activeSelf = value;
			if (Engine.building)
				return;
			if (value)
				Engine.Wake(this);
			else
				Engine.Disable(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, enabledNow, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, time = time });
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(this, routine);
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keyDown == key;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		// The scene of that index is loaded at the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open URL: " + url);
		}
	}

	public static class Engine
	{
		internal class Call
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Call> invokes = new List<Call>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine)> nextFrame = new List<(MonoBehaviour, IEnumerator)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine)> endOfFrame = new List<(MonoBehaviour, IEnumerator)>();
		static readonly List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static bool building;
		internal static KeyCode? keyDown;
		internal static int levelToLoad = -1;

		public static int Scene { get; private set; }
		public static bool HasQuit { get; private set; }

		public static IEnumerable<Component> Components
		{
			get { return objects.SelectMany(o => o.components); }
		}

		// How scene index is built: the objects that its builder creates wake once it returns.
		public static void Register(int index, Action build)
		{
			scenes[index] = build;
		}

		// A new run: whatever an earlier run left is dropped without messages.
		public static void Start(int scene)
		{
			foreach (GameObject gameObject in objects.ToList())
				Drop(gameObject);
			invokes.Clear();
			nextFrame.Clear();
			endOfFrame.Clear();
			contacts.Clear();
			HasQuit = false;
			Time.timeScale = 1f;
			keyDown = null;
			Load(scene);
		}

		// The back key or another key down for the next frame.
		public static void PressKey(KeyCode key)
		{
			keyDown = key;
		}

		// Physics is not rebuilt: the caller says when two trigger colliders meet or part. A
		// contact also ends when either object is deactivated, destroyed or unloaded.
		public static void Contact(Collider2D a, Collider2D b, bool touching)
		{
			if (touching == contacts.Contains((a, b)))
				return;
			if (touching)
				contacts.Add((a, b));
			else
				contacts.Remove((a, b));
			string message = touching ? "OnTriggerEnter2D" : "OnTriggerExit2D";
			foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>())
				Send(behaviour, message, b);
			foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>())
				Send(behaviour, message, a);
		}

		// What the editor does for a selected object.
		public static void DrawGizmos(MonoBehaviour selected)
		{
			Send(selected, "OnDrawGizmosSelected");
		}

		// One frame of the given length; true when a scene was loaded at its end.
		public static bool Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour behaviour in Live())
			{
				if (behaviour.enabledNow && !behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			if (Time.deltaTime > 0)
				Each("FixedUpdate");
			Each("Update");
			foreach (Call call in invokes.ToList())
			{
				call.time -= Time.deltaTime;
				if (call.time > 0)
					continue;
				invokes.Remove(call);
				if (call.owner != null)
					Send(call.owner, call.method);
			}
			Resume(nextFrame);
			Resume(endOfFrame);
			keyDown = null;
			if (levelToLoad < 0 || HasQuit)
				return false;
			Load(levelToLoad);
			return true;
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (behaviour.destroyed || behaviour.enabledNow)
				return;
			if (!behaviour.awake)
			{
				behaviour.awake = true;
				Send(behaviour, "Awake");
				if (behaviour.destroyed)
					return;
			}
			behaviour.enabledNow = true;
			Send(behaviour, "OnEnable");
		}

		internal static void Wake(GameObject gameObject)
		{
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
				Wake(behaviour);
		}

		internal static void Disable(GameObject gameObject)
		{
			foreach (var (a, b) in contacts.ToList())
				if (a.gameObject == gameObject || b.gameObject == gameObject)
					Contact(a, b, false);
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
			{
				if (behaviour.enabledNow)
				{
					behaviour.enabledNow = false;
					Send(behaviour, "OnDisable");
				}
			}
		}

		internal static void Remove(GameObject gameObject)
		{
			if (gameObject.destroyed)
				return;
			if (gameObject.activeSelf)
				Disable(gameObject);
			Drop(gameObject);
		}

		// Every live object is disabled, without physics messages, and the run ends.
		internal static void Quit()
		{
			contacts.Clear();
			foreach (GameObject gameObject in objects.ToList())
				Remove(gameObject);
			HasQuit = true;
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				(routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add((owner, routine));
		}

		static void Resume(List<(MonoBehaviour owner, IEnumerator routine)> waiting)
		{
			var due = waiting.ToList();
			waiting.Clear();
			foreach (var (owner, routine) in due)
				if (owner.enabledNow)
					Step(owner, routine);
		}

		static void Drop(GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components)
				component.destroyed = true;
			objects.Remove(gameObject);
		}

		// Every object not kept by DontDestroyOnLoad goes, then the scene is built again.
		static void Load(int index)
		{
			levelToLoad = -1;
			foreach (GameObject gameObject in objects.Where(o => !o.keep).ToList())
				Remove(gameObject);
			int first = objects.Count;
			Scene = index;
			building = true;
			scenes[index]();
			building = false;
			foreach (GameObject gameObject in objects.Skip(first).ToList())
				if (gameObject.activeSelf)
					Wake(gameObject);
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour behaviour in Live())
				if (behaviour.enabledNow && behaviour.started)
					Send(behaviour, message);
		}

		static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.GetParameters().Length == args.Length)
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
