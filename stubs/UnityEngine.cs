// Stand-in for the Unity engine: not the engine, only the UnityEngine members that the scripts in
// src/ call, plus the host's side (Engine: step one frame, empty the scene; Input.Press: a key for
// the next frame). There is no renderer and no sound: positions, timers and volumes are all it keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		internal bool destroyed;

		// A destroyed object equals null, as in the engine.
		internal virtual bool alive => !destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || !a.alive, bNull = (object)b == null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => base.Equals(other);
		public override int GetHashCode() => base.GetHashCode();

		// Only game objects are destroyed by the scripts: at the frame's end, or after t seconds.
		public static void Destroy(Object obj, float t = 0f) => Engine.pending.Add(((GameObject)obj, Time.now + t));

		// Clones the object and copies of its components into the scene; a prefab is not itself in it.
		public static GameObject Instantiate(GameObject original)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = original.transform.position;
			copy.transform.angleZ = original.transform.angleZ;
			foreach (var c in original.components.Where(c => !(c is Transform)))
				copy.Attach(c.Copy());
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.Active().SelectMany(o => o.components).OfType<T>().FirstOrDefault();

		// The stand-in never loads another scene.
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.scene.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() => Attach(new T());

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool alive => gameObject.alive && gameObject.components.Contains(this);

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public bool CompareTag(string tag) => gameObject.tag == tag;

		// Calls the method on every script of this object and of all its children.
		public void BroadcastMessage(string methodName)
		{
			Send(methodName);
			foreach (var child in transform.children.ToList())
				child.BroadcastMessage(methodName);
		}

		// Calls the method on every script of this object.
		internal void Send(string methodName, params object[] args)
		{
			foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList())
				if (script.alive) script.Call(methodName, args);
		}

		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		// Engine callbacks and messages are found by name, private ones too.
		internal void Call(string methodName, params object[] args) =>
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	// Positions are world positions; nothing in the scene moves a parent, so children are not carried.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		internal float angleZ;

		public Vector3 position { get; set; }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// The scripts turn about z only.
		public Quaternion rotation => new Quaternion { z = (float)Math.Sin(angleZ * Math.PI / 360) };
		public void Rotate(Vector3 eulers) => angleZ += eulers.z;
	}

	// The scripts read z only: the sine of half the turn about z.
	public struct Quaternion
	{
		public float z;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public static class Mathf
	{
		public static float Repeat(float t, float length) => Math.Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
	}

	public static class Time
	{
		internal static double now;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
	}

	// Values are the keys' lower-case letters, so that the host can press any letter.
	public enum KeyCode { M = 'm', Z = 'z' }

	public static class Input
	{
		private static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();

		public static bool anyKeyDown => down.Count > 0;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		// Host: the key goes down in the next frame.
		public static void Press(KeyCode key) => next.Add(key);

		internal static void NextFrame()
		{
			down = next;
			next = new HashSet<KeyCode>();
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		internal float velocityY;
	}

	// A circle: its radius is all the scripts' collisions need.
	public class Collider2D : Component
	{
		public float radius;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	// Keeps time only: it plays until the clip's length has passed.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		private AudioClip playing;
		private double startTime;

		public bool isPlaying => playing != null && Time.now - startTime < playing.length;

		public void Play() => PlayOneShot(clip);

		public void PlayOneShot(AudioClip audioClip)
		{
			playing = audioClip;
			startTime = Time.now;
		}
	}

	// The host's side of the engine.
	public static class Engine
	{
		private const float Gravity = -9.81f;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<(GameObject obj, double due)> pending = new List<(GameObject, double)>();
		private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// A prefab is an asset: it neither updates nor collides; only its clones do.
		public static void MakeAsset(GameObject prefab) => scene.Remove(prefab);

		// Destroys every object of the scene and sets the clock back to 0.
		public static void Clear()
		{
			foreach (var obj in scene) obj.destroyed = true;
			scene.Clear();
			pending.Clear();
			started.Clear();
			touching.Clear();
			Time.now = 0;
			// Twice: forgets both the keys down and the keys pressed for the next frame.
			Input.NextFrame();
			Input.NextFrame();
		}

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			Input.NextFrame();

			var scripts = Active().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var script in scripts)
				if (script.alive && started.Add(script)) script.Call("Start");
			foreach (var script in scripts)
				if (script.alive && script.gameObject.activeSelf) script.Call("Update");

			foreach (var body in Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
			{
				body.velocityY = body.isKinematic ? 0f : body.velocityY + Gravity * deltaTime;
				body.transform.position += new Vector3(0, body.velocityY * deltaTime, 0);
			}

			// Two colliders that start to overlap call OnTriggerEnter2D on both objects' scripts.
			var colliders = Active().SelectMany(o => o.components).OfType<Collider2D>().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Vector3 a = colliders[i].transform.position, b = colliders[j].transform.position;
					float dx = a.x - b.x, dy = a.y - b.y, reach = colliders[i].radius + colliders[j].radius;
					if (colliders[i].gameObject != colliders[j].gameObject && dx * dx + dy * dy < reach * reach)
						now.Add((colliders[i], colliders[j]));
				}
			foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
			{
				a.Send("OnTriggerEnter2D", b);
				b.Send("OnTriggerEnter2D", a);
			}
			touching = now;

			foreach (var (obj, _) in pending.Where(p => p.due <= Time.now + 1e-6).ToList())
				DestroyNow(obj);
			pending.RemoveAll(p => p.obj.destroyed);
		}

		internal static List<GameObject> Active() => scene.Where(o => o.alive && o.activeSelf).ToList();

		private static void DestroyNow(GameObject obj)
		{
			obj.destroyed = true;
			scene.Remove(obj);
			obj.transform.parent = null;
			foreach (var child in obj.transform.children.ToList())
				DestroyNow(child.gameObject);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
