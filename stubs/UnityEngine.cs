// Stand-in for the Unity engine, not the real one: only the members that the scripts in src/ and
// the example call, so that they build and run on plain .NET without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		protected static readonly List<GameObject> all = new List<GameObject> ();

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>
	/// foreach gives the children, in the order they were parented.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }

		public void SetParent (Transform value)
		{
			parent?.children.Remove (this);
			parent = value;
			value?.children.Add (this);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.GetEnumerator ();
		}
	}

	public class Material : Object
	{
		public Material (string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	/// <summary>
	/// Keys live in memory; Save writes them all to the file at Path, which is read back on first
	/// use, as the next start would.
	/// </summary>
	public static class PlayerPrefs
	{
		static string path = "PlayerPrefs.json";
		static Dictionary<string, string> prefs;

		// Where the prefs are kept; setting it drops what is in memory, so the next use reads that file.
		public static string Path {
			get { return path; }
			set { path = value; prefs = null; }
		}

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null)
					prefs = File.Exists (path) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (path)) : new Dictionary<string, string> ();
				return prefs;
			}
		}

		public static int GetInt (string key)
		{
			return int.TryParse (GetString (key), out int value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value.ToString ();
		}

		public static string GetString (string key)
		{
			return Prefs.TryGetValue (key, out string value) ? value : "";
		}

		public static void SetString (string key, string value)
		{
			Prefs [key] = value;
		}

		public static void Save ()
		{
			File.WriteAllText (path, JsonSerializer.Serialize (Prefs));
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Application
	{
		public static string version { get { return "1.0"; } }
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel (int index)
		{
			level = index;
		}

		public static int GetQualityLevel ()
		{
			return level;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		// Set by the host before each frame.
		public static float deltaTime;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// There is no scene to load: progress stays at 0.9 while activation is held, as in the engine,
	/// and the activation only logs.
	/// </summary>
	public class AsyncOperation
	{
		readonly string scene;
		bool activation = true;

		public AsyncOperation (string scene)
		{
			this.scene = scene;
		}

		public float progress { get { return activation ? 1 : 0.9f; } }

		public bool allowSceneActivation {
			get { return activation; }
			set {
				if (value && !activation)
					Debug.Log ("Scene activated: " + scene);
				activation = value;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			Debug.Log ("Loading scene: " + sceneName);
			return new AsyncOperation (sceneName);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		float fill = 1;

		// Clamped to 0..1, as in the engine.
		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0, 1); }
		}
	}
}

// The billing plug-in: Database.cs only names the namespace.
namespace UnityEngine.Purchasing
{
}
