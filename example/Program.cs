// The engine's part, for a start without Unity: builds one scene, calls Start and Update as the engine
// does, and passes each typed command "<DBManager|LevelLoader|LevelSelector|Database> <method> [args]"
// to that script's method, as a UI event would. An empty line runs one frame only.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the scene's scripts in static fields, so Run and the tests act on the same instances;
/// BuildScene must run first.
/// </summary>
public static class Program
{
	public static DBManager dbManager;
	public static LevelLoader levelLoader;
	public static LevelSelector levelSelector;
	/// <summary>
	/// Kept only for the status line: whether the lens is enabled, and which material the road
	/// holds.
	/// </summary>
	static LensDirtiness lens;
	static Renderer road;

	public static void Main ()
	{
		BuildScene ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	public static void BuildScene ()
	{
		lens = new GameObject ("Camera").AddComponent<LensDirtiness> ();
		road = new GameObject ("Road").AddComponent<Renderer> ();
		// Six materials, so LODMaterial.Check has one for each quality level from 0 to 5.
		road.gameObject.AddComponent<LODMaterial> ().materials = Enumerable.Range (0, 6).Select (i => new Material ("road quality " + i)).ToArray ();
		dbManager = new GameObject ("DBManager").AddComponent<DBManager> ();
		// A known gift amount, so the tests can expect 2000 + 100 + 500 = 2600 gold.
		dbManager.fg_anotherGame = 500;
		levelLoader = new GameObject ("LevelLoader").AddComponent<LevelLoader> ();
		levelLoader.LoadingScreen = new GameObject ("LoadingScreen");
		levelLoader.LoadingScreen.SetActive (false);
		levelLoader.percent = new GameObject ("Percent").AddComponent<Text> ();
		levelLoader.loadingBar = new GameObject ("LoadingBar").AddComponent<Image> ();
		levelSelector = new GameObject ("LevelSelector").AddComponent<LevelSelector> ();
		// Children whose comma names hold the saved level stay shown with it; the tests expect
		// this for FunMap2.
		foreach (string name in new[] { "FunMap1", "FunMap2", "FreeMap1", "FunMap1,FunMap2", "FunMap2,FreeMap1" }) {
			GameObject child = new GameObject (name);
			child.tag = name.Contains (",") ? "mekan" : "Untagged";
			child.transform.SetParent (levelSelector.transform);
		}
		CallAll ("Start");
	}

	static void CallAll (string name)
	{
		// FindObjectsOfType skips objects that are inactive in the hierarchy, and the Where drops
		// disabled scripts, so neither gets Start or Update.
		foreach (MonoBehaviour behaviour in GameObject.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled)) {
			behaviour.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke (behaviour, null);
		}
	}

	/// <summary>
	/// Calls the command's method, then runs one frame and prints the status line.
	/// </summary>
	public static void Run (string line)
	{
		// Empty entries are dropped, so extra spaces do no harm, and an empty line gives no words
		// and runs only the frame.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 0) {
			// A missing method name becomes empty, which matches no method and prints the error
			// line.
			Command (words [0], words.Length > 1 ? words [1] : "", words.Skip (2).ToArray ());
		}
		Time.deltaTime = 0.5f;
		CallAll ("Update");
		// The scene let through is this one again: its loading screen starts hidden and its scripts start.
		if (levelLoader.LoadingScreen.active && levelLoader.sceneLoadingOperation.allowSceneActivation) {
			levelLoader.LoadingScreen.SetActive (false);
			CallAll ("Start");
		}
		// The tests match pieces of this line, such as "[loading on, percent 89, level FunMap2,";
		// the shown list gives the selector's active children in the order they were parented.
		Console.WriteLine ("[loading " + (levelLoader.LoadingScreen.active ? "on" : "off") + ", percent " + levelLoader.percent.text
			+ ", level " + PlayerPrefs.GetString ("LoadingLevel") + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume
			+ ", shown " + string.Join (" ", levelSelector.transform.Cast<Transform> ().Where (t => t.gameObject.active).Select (t => t.gameObject.name))
			+ ", lens " + (lens.enabled ? "on" : "off") + ", " + road.material?.name + "]");
	}

	static void Command (string targetName, string methodName, string[] args)
	{
		object target = targetName == "DBManager" ? dbManager : targetName == "LevelLoader" ? levelLoader
			: targetName == "LevelSelector" ? levelSelector : targetName == "Database" ? Database.Instance : null;
		// The first method found with that name and as many parameters as arguments is used,
		// whether public or not.
		MethodInfo method = target?.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length == args.Length);
		if (method == null) {
			Console.WriteLine ("error: no " + targetName + " " + methodName + " with " + args.Length + " argument(s)");
			return;
		}
		try {
			// Invariant culture makes "0.5" parse with a dot on any machine; a failed conversion
			// is caught below.
			object[] values = method.GetParameters ().Select ((p, i) => Convert.ChangeType (args [i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ();
			object result = method.Invoke (target, values);
			if (method.ReturnType != typeof (void)) {
				// A string array prints as {a,b}; any other result prints through ToString.
				Console.WriteLine (result is string[] array ? "{" + string.Join (",", array) + "}" : result);
			}
		} catch (Exception e) {
			// Invoke wraps the method's own exception, so the inner message is shown; a conversion
			// error has no inner exception and shows its own message.
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}
}
