// Stand-in for the Unity engine, the host program that runs these scripts; it is not rebuilt here.
// It holds only the members that the scripts in src/ and the example call, and a small player loop
// (Player) that plays a scene as the engine would: frames of 1/50 s that call Awake, Start, Update
// and OnApplicationQuit by name, and coroutines that resume on game time. The sound device's
// stand-in prints what plays and what stops; PlayerPrefs is a plain file in the working folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones a GameObject with copies of its components at the given place; the clone's
		// behaviours are woken at once.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
			clone.SetActive(source.activeSelf);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var component in source.components)
				clone.components.Add(component.CopyTo(clone));
			foreach (var behaviour in clone.components.OfType<MonoBehaviour>())
				behaviour.Wake();
			return clone;
		}

		public static void Destroy(Object obj)
		{
			GameObject.scene.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform = new Transform();
		public string tag = "Untagged";
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			active = value;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(g => g.active && g.tag == tag).ToArray();
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public static void print(object message)
		{
			Player.Say(message);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Player.Resume(routine);
		}

		internal void Wake()
		{
			awake = true;
			Call("Awake");
		}

		// The scripts declare their messages themselves, so they are found by name.
		internal object Call(string message)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The player loop: the host calls Play or Frame; a frame wakes new behaviours, starts them,
	/// resumes the coroutines that are due and updates every active behaviour.
	/// </summary>
	public static class Player
	{
		public const int FrameRate = 50;
		private static int next;
		private static readonly List<(IEnumerator routine, int frame)> routines = new List<(IEnumerator, int)>();

		// Keeps a template (a prefab) out of the scene: it is neither played nor found.
		public static GameObject Prefab(GameObject template)
		{
			GameObject.scene.Remove(template);
			return template;
		}

		// Plays the given game time; the level's first frame, at 0 s, comes on top.
		public static void Play(float seconds)
		{
			int last = Math.Max(next - 1, Time.levelFrame) + (int)Math.Round(seconds * FrameRate);
			while (next <= last)
				Frame();
		}

		public static void Frame()
		{
			Time.frame = next++;
			foreach (var behaviour in Behaviours().Where(b => !b.awake))
				behaviour.Wake();
			foreach (var behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				if (behaviour.Call("Start") is IEnumerator routine)
					behaviour.StartCoroutine(routine);
			}
			foreach (var due in routines.Where(r => r.frame <= Time.frame).ToList())
				if (routines.Remove(due))
					Resume(due.routine);
			foreach (var behaviour in Behaviours().Where(b => b.started))
				behaviour.Call("Update");
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Resume(IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			var wait = routine.Current as WaitForSeconds;
			routines.Add((routine, Time.frame + (wait == null ? 1 : (int)Math.Ceiling(wait.seconds * FrameRate))));
		}

		internal static void Unload()
		{
			GameObject.scene.Clear();
			routines.Clear();
			Time.levelFrame = next;
		}

		internal static void Say(object message)
		{
			Console.WriteLine("[{0,6:0.00} s] {1}", Time.time, message);
		}
	}

	public static class Time
	{
		internal static int frame, levelFrame;

		public static float time { get { return frame / (float)Player.FrameRate; } }

		public static float timeSinceLevelLoad { get { return Math.Max(frame - levelFrame, 0) / (float)Player.FrameRate; } }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName;

		// No scene is written, so loading one empties the scene and records and prints its name.
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Player.Say("Loading level " + name);
			Player.Unload();
		}

		public static void Quit()
		{
			Player.Say("Quit");
			foreach (var behaviour in Player.Behaviours())
				behaviour.Call("OnApplicationQuit");
		}
	}

	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, int> values;

		private static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FileName)
						? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// The maximum is left out.
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString()
		{
			return string.Format("({0:0.000}, {1:0.000})", x, y);
		}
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
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public class AudioClip : Object
	{
	}

	// The sound device's stand-in: it prints what plays and what stops.
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			Player.Say(gameObject.name + " plays " + clip.name);
		}

		public void Stop()
		{
			Player.Say(gameObject.name + " stops");
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Renderer : Component
	{
		private Material instance;

		// Each renderer has its own material instance.
		public Material material { get { return instance ?? (instance = new Material()); } }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 offset;
			offsets.TryGetValue(name, out offset);
			return offset;
		}
	}
}
