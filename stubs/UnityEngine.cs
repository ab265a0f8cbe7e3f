// Stand-in for the Unity engine, which can't be had here: the objects, components, maths and
// player loop that the HUD calls. PlayerLoop.Step runs one frame; PlayerLoop.Unload ends the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, an object of an unloaded scene compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				Send(value ? "OnEnable" : "OnDisable");
			}
		}

		void Send(string message)
		{
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.enabled)
				{
					behaviour.Call(message);
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Send(message);
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				PlayerLoop.behaviours.Add(behaviour);
				// Awake runs at once here, even on an inactive object such as a hidden module;
				// Unity waits to call Awake until the object first becomes active.
				behaviour.Call("Awake");
				if (activeInHierarchy)
				{
					behaviour.Call("OnEnable");
				}
			}
			return component;
		}

		public T GetComponent<T>() where T : class { return components.Find(c => c is T) as T; }

		public T GetComponentInChildren<T>() where T : class
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				// Inactive objects are searched too; by default, Unity's GetComponentInChildren
				// skips components on inactive objects.
				found = found ?? child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public static GameObject Find(string name) { return all.Find(o => o.name == name && o.activeInHierarchy); }

		/// <summary>
		/// Prints on or off, whereas Unity prints the object's name and type.
		/// </summary>
		public override string ToString() { return activeSelf ? "on" : "off"; }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Only a direct child with exactly this name matches; Unity also accepts a path such as
		/// a/b to search deeper.
		/// </summary>
		public Transform Find(string childName) { return children.Find(c => c.gameObject.name == childName); }

		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }

		public override string ToString() { return localPosition.ToString(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Unity finds its messages (Awake, OnEnable, Update ...) by name, private ones included.
		internal object Call(string method) { return GetType().GetMethod(method, Any)?.Invoke(this, null); }

		public void Invoke(string methodName, float time) { PlayerLoop.Schedule(this, methodName, null, time); }

		public void CancelInvoke(string methodName) { PlayerLoop.Cancel(this, methodName, false); }

		public void StartCoroutine(string methodName)
		{
			PlayerLoop.Resume(new PlayerLoop.Pending { owner = this, name = methodName, routine = (IEnumerator)Call(methodName) });
		}

		public void StopCoroutine(string methodName) { PlayerLoop.Cancel(this, methodName, true); }
	}

	public class BoxCollider : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		// The UI camera's screen and world coordinates are the same here.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public override string ToString() { return isPlaying ? "playing" : "stopped"; }
	}

	public static class PlayerLoop
	{
		internal class Pending
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator routine;
			public float time;
		}

		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Pending> pending = new List<Pending>();

		// One frame of Time.fixedDeltaTime: FixedUpdate, Update, then the invokes and coroutines due.
		public static void Step()
		{
			Time.time += Time.fixedDeltaTime;
			Send("FixedUpdate");
			Send("Update");
			foreach (Pending due in pending.ToArray())
			{
				if (due.time <= Time.time && pending.Remove(due))
				{
					if (due.routine == null)
					{
						due.owner.Call(due.name);
					}
					else
					{
						Resume(due);
					}
				}
			}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.Call(message);
				}
			}
		}

		// Disables and forgets every object, invoke and coroutine of the scene.
		public static void Unload()
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.Call("OnDisable");
				}
			}
			// Objects are only marked as destroyed, and OnDestroy is never sent; on unload, Unity
			// sends OnDestroy after OnDisable.
			foreach (GameObject gameObject in GameObject.all)
			{
				gameObject.destroyed = true;
				gameObject.components.ForEach(c => c.destroyed = true);
			}
			GameObject.all.Clear();
			behaviours.Clear();
			pending.Clear();
		}

		internal static void Schedule(MonoBehaviour owner, string name, IEnumerator routine, float delay)
		{
			pending.Add(new Pending { owner = owner, name = name, routine = routine, time = Time.time + delay });
		}

		internal static void Cancel(MonoBehaviour owner, string name, bool routine)
		{
			pending.RemoveAll(p => p.owner == owner && p.name == name && (p.routine != null) == routine);
		}

		// Runs a coroutine to its next yield and waits for the frame or the seconds it yields.
		internal static void Resume(Pending coroutine)
		{
			if (coroutine.routine.MoveNext())
			{
				WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
				Schedule(coroutine.owner, coroutine.name, coroutine.routine, wait == null ? Time.fixedDeltaTime : wait.seconds);
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Every frame lasts exactly fixedDeltaTime here, whereas Unity measures deltaTime for each
		/// frame; it also stays at 0.02 even if fixedDeltaTime is changed later.
		/// </summary>
		public static float deltaTime = fixedDeltaTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }

		public static float Floor(float f) { return (float)Math.Floor(f); }

		/// <summary>
		/// Math.Clamp throws when min is greater than max; Unity's Mathf.Clamp returns a value
		/// instead.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

		public override string ToString() { return "(" + Text(x) + ", " + Text(y) + ")"; }

		internal static string Text(float value) { return value.ToString("0.###", CultureInfo.InvariantCulture); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>
		/// Prints only x and y, with up to three decimals; Unity's format also shows z.
		/// </summary>
		public override string ToString() { return new Vector2(x, y).ToString(); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }

		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }

		public static Color operator *(Color x, float d) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }

		public override string ToString()
		{
			return "RGBA(" + Vector2.Text(r) + ", " + Vector2.Text(g) + ", " + Vector2.Text(b) + ", " + Vector2.Text(a) + ")";
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}
}
