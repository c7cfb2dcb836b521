// The command interpreter of the start: feeds input to the engine stand-in, runs frames and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
	public static bool finished;
	// Frames keep pace with the clock (the start sets it; tests may run frames as fast as they can).
	public static bool realTime;

	const string Help = "commands: wait SECONDS | tap NAME | swipe left|right|up|down | type TEXT | key escape | pick NAME INDEX | show | quit\n";

	// Builds the four scenes and loads the first one (Init), as the engine does when the game starts.
	public static void Start(bool demo)
	{
		EngineHost.Reset();
		finished = false;
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		cam.transform.position = new Vector3(0, 0, -10);
		UnityEngine.Object.DontDestroyOnLoad(cam);
		Scenes.Register(demo);
		EngineHost.LoadFirstScene();
	}

	// Runs one command line; returns what it prints.
	public static string Execute(string command)
	{
		string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		string arg = words.Length > 1 ? words[1].Trim() : "";
		string output = "";
		switch (words[0])
		{
			case "wait":
				float seconds;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return Help;
				Frames((int)Math.Round(seconds / EngineHost.frameTime));
				break;
			case "tap":
				output = Tap(arg);
				break;
			case "swipe":
				output = Swipe(arg);
				break;
			case "type":
				Input.TypeText(arg);
				Frames(2);
				break;
			case "key":
				if (arg != "escape")
					return Help;
				Input.PressKey(KeyCode.Escape);
				Frames(3);
				break;
			case "pick":
				output = Pick(arg);
				break;
			case "show":
				output = Show();
				break;
			case "quit":
				// The player closes the game: the engine sends OnApplicationQuit and saves PlayerPrefs.
				if (!EngineHost.quitRequested)
					Application.Quit();
				finished = true;
				return "";
			default:
				return Help;
		}
		finished = EngineHost.quitRequested;
		return output + (finished ? "[quit]\n" : "");
	}

	// Runs frames; in real time, no faster than the clock (web requests and players need it).
	static void Frames(int count)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 1; i <= count && !EngineHost.quitRequested; i++)
		{
			EngineHost.Step();
			int ahead = (int)(i * EngineHost.frameTime * 1000 - clock.ElapsedMilliseconds);
			if (realTime && ahead > 0)
				Thread.Sleep(ahead);
		}
	}

	static void Touch(Vector2 position, TouchPhase phase)
	{
		Input.SetTouches(new Touch { position = position, phase = phase });
		Frames(1);
	}

	// A touch on the collider of the active object of that name (or path end "Parent/Name").
	static string Tap(string name)
	{
		GameObject go = FindTappable(name);
		if (go == null)
			return "no active object with a collider named " + name + "\n";
		Collider2D box = go.GetComponent<Collider2D>();
		Vector3 centre = box.bounds.center;
		// As TouchButtonLogic: the touch goes to the front collider (lowest z) there.
		Collider2D front = box;
		foreach (Collider2D c in Physics2D.OverlapPointAll(centre))
			if (c.transform.position.z < front.transform.position.z)
				front = c;
		Vector2 screen = Camera.main.WorldToScreenPoint(centre);
		Touch(screen, TouchPhase.Began);
		Touch(screen, TouchPhase.Ended);
		Frames(3);
		return front == box ? "" : name + " is behind " + front.name + "\n";
	}

	static string Swipe(string direction)
	{
		Vector2 step;
		switch (direction)
		{
			case "left": step = new Vector2(-100, 0); break;
			case "right": step = new Vector2(100, 0); break;
			case "up": step = new Vector2(0, 100); break;
			case "down": step = new Vector2(0, -100); break;
			default: return Help;
		}
		Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Touch(position, TouchPhase.Began);
		for (int i = 0; i < 2; i++)
		{
			position += step;
			Touch(position, TouchPhase.Moved);
		}
		position += step;
		Touch(position, TouchPhase.Ended);
		Frames(3);
		return "";
	}

	// A choice in a UI drop-down list (the engine's UI system sets its value).
	static string Pick(string arg)
	{
		int space = arg.LastIndexOf(' ');
		int index;
		GameObject go = space > 0 ? Find(arg.Substring(0, space), g => g.GetComponent<UnityEngine.UI.Dropdown>() != null) : null;
		if (go == null || !int.TryParse(arg.Substring(space + 1), out index))
			return "no active drop-down list " + arg + "\n";
		go.GetComponent<UnityEngine.UI.Dropdown>().value = index;
		Frames(2);
		return "";
	}

	// A touch reaches an enabled collider; a disabled one is touched in vain.
	static GameObject FindTappable(string name)
	{
		return Find(name, g => g.GetComponent<Collider2D>() != null && g.GetComponent<Collider2D>().enabled)
			?? Find(name, g => g.GetComponent<Collider2D>() != null);
	}

	static GameObject Find(string name, Func<GameObject, bool> fits)
	{
		foreach (GameObject go in ActiveObjects())
			if ((go.name == name || Path(go).EndsWith("/" + name)) && fits(go))
				return go;
		return null;
	}

	static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	// Active objects of the loaded scenes, parents before their children.
	static List<GameObject> ActiveObjects()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (Transform root in Roots())
			Collect(root, list);
		return list;
	}

	static void Collect(Transform t, List<GameObject> list)
	{
		if (!t.gameObject.activeSelf)
			return;
		list.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			Collect(t.GetChild(i), list);
	}

	static List<Transform> Roots()
	{
		List<Transform> roots = new List<Transform>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null)
				roots.Add(t);
		return roots;
	}

	// What the screen shows: the active objects that have a text, a sprite, a collider ("*": a tap reaches it) or
	// playing music, under their parents; "(hidden)" marks a disabled renderer.
	public static string Show()
	{
		StringBuilder text = new StringBuilder("[screen] " + Application.loadedLevelName + "\n");
		foreach (Transform root in Roots())
			text.Append(Show(root, 1));
		return text.ToString();
	}

	static string Show(Transform t, int depth)
	{
		GameObject go = t.gameObject;
		if (!go.activeSelf)
			return "";
		StringBuilder line = new StringBuilder();
		Collider2D box = go.GetComponent<Collider2D>();
		if (box != null && box.enabled)
			line.Append(" *");
		tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
		if (mesh != null)
			line.Append(" \"").Append((mesh.text ?? "").Replace("\n", "\\n")).Append('"');
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if (sprite != null && sprite.CurrentSprite != null)
			line.Append(" [").Append(sprite.CurrentSprite.name).Append(']');
		SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
		if (spriteRenderer != null && spriteRenderer.sprite != null)
			line.Append(" [").Append(spriteRenderer.sprite.name != "" ? spriteRenderer.sprite.name
				: "image " + spriteRenderer.sprite.texture.width + "x" + spriteRenderer.sprite.texture.height).Append(']');
		if (spriteRenderer != null && spriteRenderer.color.a < 1)
			line.Append(" (alpha ").Append(spriteRenderer.color.a.ToString("0.##", CultureInfo.InvariantCulture)).Append(')');
		UnityEngine.UI.Dropdown dropdown = go.GetComponent<UnityEngine.UI.Dropdown>();
		if (dropdown != null && dropdown.options.Count > 0)
			line.Append(" <").Append(dropdown.options[dropdown.value].text).Append('>');
		AudioSource music = go.GetComponent<AudioSource>();
		if (music != null && music.isPlaying && music.clip != null)
			line.Append(" (music ").Append(music.clip.name).Append(')');
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && !renderer.enabled)
			line.Append(" (hidden)");
		StringBuilder children = new StringBuilder();
		for (int i = 0; i < t.childCount; i++)
			children.Append(Show(t.GetChild(i), depth + 1));
		if (line.Length == 0 && children.Length == 0)
			return "";
		return new string(' ', depth * 2) + go.name + line + "\n" + children;
	}
}
