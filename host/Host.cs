/*
 * The host: plays the engine's part for the game's scripts. It applies the settings, registers the
 * prefabs, loads the first scene, runs frames of a fixed time step and carries out the typed
 * commands (see README.md). Tests drive the same class in-process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Defaults for one run; Parse replaces the ones given by an option or by an environment variable.
/// </summary>
public class Settings
{
	public int Game;
	public string Scene = Scenes.Splash;
	public float ClipLength = 4f;
	public string PrefsFile = "playerprefs.json";
	public string StoreFolder;
	public string BaseUrl;
	public int? Seed;
	/// <summary>
	/// Computed for each instance when a Settings is created.
	/// </summary>
	public string SrcDir = FindSrc();

	static string FindSrc()
	{
		// Walks up from the program's folder to the first ancestor that holds src/Resources. From
		// /a/b/bin it tries /a/b/bin/src, then /a/b/src, then /a/src, and stops when
		// GetDirectoryName returns null at the root. If none matches, it falls back to "src"
		// relative to the working folder.
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (Directory.Exists(Path.Combine(dir, "src", "Resources"))) return Path.Combine(dir, "src");
		return "src";
	}

	/// <summary>Reads `game [scene]` and the options; an option's environment variable is its default.</summary>
	public static Settings Parse(string[] args)
	{
		var s = new Settings();
		Func<string, string> env = Environment.GetEnvironmentVariable;
		// Each option starts from its environment variable, which is null when unset. A
		// command-line value replaces it, and a repeated option keeps its last value.
		var values = new Dictionary<string, string>
		{
			["--clip-length"] = env("HOST_CLIP_LENGTH"), ["--prefs"] = env("HOST_PREFS"), ["--store"] = env("HOST_STORE"),
			["--base-url"] = env("HOST_BASE_URL"), ["--seed"] = env("HOST_SEED"), ["--src"] = env("HOST_SRC"),
		};
		var positional = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			// A known option takes a value only when another argument follows it. So a known
			// option given last falls to the next branch and is reported as unknown, like any
			// other --word.
			if (values.ContainsKey(args[i]) && i + 1 < args.Length) values[args[i]] = args[++i];
			else if (args[i].StartsWith("--")) throw new ArgumentException("unknown option " + args[i]);
			else positional.Add(args[i]);
		}
		// A game that is not a number throws FormatException, which Main reports with the usage
		// text just like the ArgumentExceptions.
		if (positional.Count > 0) s.Game = int.Parse(positional[0]);
		if (s.Game < 0 || s.Game > 2) throw new ArgumentException("the game is 0, 1 or 2");
		// A number picks that entry of the build list, so "Host 1 3" starts on its fourth scene.
		// Any other text is taken as a scene name, which is checked only in Host.Start.
		if (positional.Count > 1) s.Scene = int.TryParse(positional[1], out int index) ? Scenes.BuildList[index] : positional[1];
		// Parsed with the invariant culture, so 0.5 reads the same whatever the machine's locale.
		if (values["--clip-length"] != null) s.ClipLength = float.Parse(values["--clip-length"], CultureInfo.InvariantCulture);
		if (values["--prefs"] != null) s.PrefsFile = values["--prefs"];
		// The store folder and the base URL stay null unless one of them is given.
		s.StoreFolder = values["--store"];
		s.BaseUrl = values["--base-url"];
		if (values["--seed"] != null) s.Seed = int.Parse(values["--seed"]);
		if (values["--src"] != null) s.SrcDir = values["--src"];
		return s;
	}
}

public class Host
{
	readonly TextWriter output;

	public Host(TextWriter output) { this.output = output; }

	public void Start(Settings s)
	{
		// Engine state is reset first, so several hosts can start one after another in one
		// process, each from fresh state.
		Engine.Reset();
		Engine.Out = output;
		// The build list and the scene builder must be in place before the LoadScene call at the
		// end.
		Engine.BuildList = Scenes.BuildList;
		Engine.SceneBuilder = Scenes.Build;
		Resources.Root = Path.Combine(s.SrcDir, "Resources");
		Application.dataPath = s.SrcDir;
		Application.streamingAssetsPath = Path.Combine(s.SrcDir, "StreamingAssets");
		PlayerPrefs.UseFile(s.PrefsFile);
		MediaPlayerCtrl.ClipLength = s.ClipLength;
		WWW.BaseUrl = s.BaseUrl;
		GooglePlayDownloader.StorageRoot = Define.androidSDCardPath;
		GooglePlayDownloader.ExpansionFolder = Define.androidObbPath;
		GooglePlayDownloader.MainFileName = Define.android_obb + ".obb";
		GooglePlayDownloader.StoreFolder = s.StoreFolder;
		// Random is seeded only when a seed was given.
		if (s.Seed.HasValue) UnityEngine.Random.InitState(s.Seed.Value);
		Define.CurrentGame = (Define.CurrentGameType)s.Game;
		// LoadSceneOnStart is pointed at the chosen game's main menu.
		LoadSceneOnStart.newScene = Scenes.MainMenu(s.Game);
		// Scene builders look prefabs up by key, so the prefabs are registered before the first
		// load.
		Scenes.RegisterPrefabs();
		// This check runs after every setting is applied. A name missing from the build list makes
		// Main return exit code 2.
		if (!Scenes.BuildList.Contains(s.Scene)) throw new ArgumentException("no scene " + s.Scene);
		Engine.LoadScene(s.Scene);
	}

	/// <summary>Runs frames for that much game time, or until the application quits.</summary>
	public void Wait(float seconds)
	{
		// The frame count is the time divided by the step, rounded up. The 1e-3 slack keeps a
		// quotient that float division leaves just over a whole number, such as 25.0000002, from
		// adding an extra frame. Zero or negative seconds run no frames, and a quit during the
		// wait stops the loop.
		for (int frames = (int)Math.Ceiling(seconds / Engine.StepSeconds - 1e-3); frames > 0 && !Engine.QuitRequested; frames--) Engine.Step();
	}

	public void Run(string line)
	{
		// Blank lines and lines starting with # are skipped without being echoed.
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		output.WriteLine("> " + line);
		// A trimmed non-empty line always gives at least one word, so words[0] exists. A missing
		// later argument throws an index exception, which is caught and printed.
		string[] words = Split(line);
		try
		{
			switch (words[0])
			{
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				// The key press is followed by exactly one frame.
				case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.Step(); break;
				// SendMessage reaches the components of the named object itself, not those of its
				// children.
				case "click": Find(words, 1, out _).SendMessage("OnClick"); break;
				case "call": Call(words); break;
				case "set": Set(words); break;
				case "show": Show(words.Length > 1 ? Find(words, 1, out _) : null); break;
				// Main's read loop stops once Engine.QuitRequested is set.
				case "quit": Application.Quit(); break;
				default: output.WriteLine("[error] unknown command " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			// Methods run through reflection, as in Call and OnGUI, throw
			// TargetInvocationException, so the inner exception is printed instead. The script
			// then carries on with its next line.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			output.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
		}
	}

	/// <summary>
	/// Splits on spaces and skips runs of them. A word that opens with a quote runs to the next
	/// quote and loses both quotes, so `click "Play All"` gives click and Play All. An unclosed
	/// quote runs to the end of the line, and quotes inside a word are kept.
	/// </summary>
	static string[] Split(string line)
	{
		var words = new List<string>();
		for (int i = 0; i < line.Length;)
		{
			if (line[i] == ' ') { i++; continue; }
			int end = line[i] == '"' ? line.IndexOf('"', i + 1) : line.IndexOf(' ', i);
			if (end < 0) end = line.Length;
			words.Add(line[i] == '"' ? line.Substring(i + 1, end - i - 1) : line.Substring(i, end - i));
			i = end + 1;
		}
		return words.ToArray();
	}

	/// <summary>Finds the object named by the words from `from` on (the longest name that exists), active objects first.</summary>
	public static GameObject Find(string[] words, int from, out int next)
	{
		List<GameObject> all = Engine.Objects;
		// Tries the longest run of words first. For `set Sound FX 1` it tries "Sound FX 1", then
		// "Sound FX", then "Sound", and next points at the first word after the name it found.
		for (int to = words.Length; to > from; to--)
		{
			string name = string.Join(" ", words, from, to - from);
			// An active match wins over an inactive one; among equal matches, the first in
			// Engine.Objects wins.
			GameObject go = all.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? all.FirstOrDefault(o => o.name == name);
			if (go != null) { next = to; return go; }
		}
		// Only the first word of the name is reported.
		throw new ArgumentException("no object " + (words.Length > from ? words[from] : ""));
	}

	/// <summary>What a button wired to the method does; an IEnumerator result runs as a coroutine.</summary>
	void Call(string[] words)
	{
		GameObject go = Find(words, 1, out int next);
		// The method name is the word right after the object's name, and every word after it
		// becomes an argument.
		string method = words[next];
		string[] args = words.Skip(next + 1).ToArray();
		foreach (Component c in go.GetComponents<Component>())
		{
			// Goes through the components in order. On the first component that has one, it takes
			// the first method of that name whose parameters cover the given arguments and whose
			// remaining parameters are all optional.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
			if (m == null) continue;
			// Given arguments are converted to each parameter's type; omitted ones take their
			// declared defaults.
			object[] values = m.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			// Static methods are invoked without a target.
			object result = m.Invoke(m.IsStatic ? null : c, values);
			// Only a MonoBehaviour can run the coroutine; for any other component the returned
			// enumerator is dropped.
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return;
		}
		throw new ArgumentException(go.name + " has no method " + method + " taking " + args.Length + " arguments");
	}

	static object Convert(string text, Type type)
	{
		// Enum values parse the way Enum.Parse reads them. A Vector2 is written as "x,y", so
		// "1.5,-2" gives (1.5, -2). Everything else goes through ChangeType with the invariant
		// culture, which covers numbers, bools and strings.
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(Vector2)) { float[] f = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray(); return new Vector2(f[0], f[1]); }
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Types into the object's UIInput, sets its UIToggle, or chooses in its UIPopupList.</summary>
	void Set(string[] words)
	{
		GameObject go = Find(words, 1, out int next);
		// The value is the rest of the line joined with single spaces, so "set Name a  b" stores
		// "a b".
		string value = string.Join(" ", words.Skip(next));
		// A UIInput takes precedence over a toggle, and a toggle over a popup. Only exactly true,
		// on or 1 turn a toggle on; any other text, such as True or yes, turns it off.
		if (go.GetComponent<UIInput>() is UIInput input) input.value = value;
		else if (go.GetComponent<UIToggle>() is UIToggle toggle) toggle.value = value == "true" || value == "on" || value == "1";
		else if (go.GetComponent<UIPopupList>() is UIPopupList popup) popup.value = value;
		else throw new ArgumentException(go.name + " takes no value");
	}

	void Show(GameObject only)
	{
		// Prints the scene name, then either the one object asked for or every root object with
		// its subtree.
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject root in only != null ? new List<GameObject> { only } : Engine.Objects.Where(o => o.transform.parent == null).ToList())
			Show(root, 1);
	}

	void Show(GameObject go, int depth)
	{
		// An inactive object is left out together with all its children.
		if (!go.activeInHierarchy) return;
		var parts = new List<string>();
		foreach (Component c in go.GetComponents<Component>())
		{
			// Each component adds at most one part. A texture is listed only when it is partly
			// transparent, and component types not named here add nothing.
			switch (c)
			{
				case UILabel l: parts.Add("label \"" + l.text.Replace("\n", "\\n") + "\"" + (l.alpha < 1 ? " alpha " + F(l.alpha) : "")); break;
				case UISprite s: parts.Add("sprite " + s.spriteName + " " + C(s.color) + (s.enabled ? "" : " (off)")); break;
				case UITexture t when t.alpha < 1: parts.Add("texture alpha " + F(t.alpha)); break;
				case UIPanel p: parts.Add("panel alpha " + F(p.alpha)); break;
				case UIToggle t: parts.Add("toggle " + (t.value ? "on" : "off")); break;
				case UIPopupList p: parts.Add("popup " + p.value); break;
				case UIInput i: parts.Add("input \"" + i.value + "\""); break;
				case UIScrollBar s: parts.Add("scroll " + F(s.value)); break;
				case MediaPlayerCtrl m: parts.Add("clip " + m.m_strFileName + " " + m.GetCurrentState() + " " + F(m.Position) + "s"); break;
			}
			// Each enabled MonoBehaviour that has an OnGUI is called so its drawn text can be
			// captured. GUI.Drawn is cleared before every call, so the text belongs to that
			// component alone.
			MethodInfo onGUI = c is MonoBehaviour b && b.enabled ? c.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			if (onGUI == null) continue;
			GUI.Drawn.Clear();
			onGUI.Invoke(c, null);
			if (GUI.Drawn.Count > 0) parts.Add("gui \"" + string.Join(" ", GUI.Drawn).Replace("\n", "\\n") + "\"");
		}
		// The position appears only when it is away from the origin.
		if (go.transform.localPosition != Vector3.zero) parts.Add("at " + go.transform.localPosition);
		// Indentation is two spaces per level, so a root prints with two spaces and its child with
		// four.
		output.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
	}

	/// <summary>
	/// Up to two decimals in the invariant culture: 0.5 gives "0.5", 1 gives "1" and 0.333 gives
	/// "0.33".
	/// </summary>
	static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string C(Color c) { return "(" + F(c.r) + "," + F(c.g) + "," + F(c.b) + "," + F(c.a) + ")"; }
}

public static class Program
{
	public static int Main(string[] args)
	{
		var host = new Host(Console.Out);
		// Only bad arguments and bad numbers are caught here and return exit code 2; any other
		// failure at startup escapes Main.
		try { host.Start(Settings.Parse(args)); }
		catch (Exception e) when (e is ArgumentException || e is FormatException)
		{
			Console.Error.WriteLine(e.Message + "\nusage: Host <game 0|1|2> [<scene name or build index>] [--clip-length s] [--prefs file] [--store folder] [--base-url url] [--seed n] [--src folder]");
			return 2;
		}
		// Commands are read until end of input or a quit. A failing command prints an error and
		// does not stop the loop.
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) host.Run(line);
		// At end of input the host quits by itself, so quitting goes the same way as after a quit
		// command.
		if (!Engine.QuitRequested) Application.Quit();
		// Returns 0 even when commands printed errors.
		return 0;
	}
}
