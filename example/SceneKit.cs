// Helpers for the scene builders of the start: they make the objects a scene would hold, with Unity's field defaults.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
	// A new object under parent at local position (x, y, z); a lower z is in front (touches reach it first).
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// The direct child of that name.
	public static Transform Child(Transform parent, string name)
	{
		foreach (Transform child in parent)
			if (child.name == name)
				return child;
		return null;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return Serialized(go.AddComponent<T>());
	}

	// Unity's scene loading leaves no serialized field null: strings are empty, arrays and lists empty;
	// curves, which a scene sets, are linear here.
	static T Serialized<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null)
					continue;
				Type ft = f.FieldType;
				if (ft == typeof(string))
					f.SetValue(c, "");
				else if (ft.IsArray)
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(ft));
				else if (ft == typeof(AnimationCurve))
					f.SetValue(c, AnimationCurve.Linear(0, 0, 1, 1));
			}
		return c;
	}

	// A new object holding a component of type T.
	public static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		return Add<T>(Make(name, parent, x, y));
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		tk2dTextMesh mesh = Make<tk2dTextMesh>(name, parent, x, y);
		mesh.text = text;
		return mesh;
	}

	// A text showing a player data value (format "{0}" style), for the current profile.
	public static PlayerDataDisplay Display(string name, Transform parent, string group, string property, string format, float x = 0, float y = 0)
	{
		return Shows(Text(name, parent, "", x, y), group, property, format);
	}

	// Makes the text show that player data value.
	public static PlayerDataDisplay Shows(Component text, string group, string property, string format)
	{
		PlayerDataDisplay display = Add<PlayerDataDisplay>(text.gameObject);
		display.groupID = group;
		display.propertyID = property;
		display.format = format;
		return display;
	}

	// A touch button of type T with a label and a collider of w x h.
	public static T Button<T>(string name, Transform parent, string label, float x, float y, float w = 1.2f, float h = 0.6f) where T : TouchButtonLogic
	{
		GameObject go = Text(name, parent, label, x, y).gameObject;
		Collider(go, w, h);
		return Add<T>(go);
	}

	public static tk2dSprite Sprite(string name, Transform parent, string spriteName, float x = 0, float y = 0)
	{
		tk2dSprite sprite = Make<tk2dSprite>(name, parent, x, y);
		sprite.SetSprite(spriteName);
		return sprite;
	}

	public static SpriteRenderer Renderer(GameObject go, string spriteName = null)
	{
		SpriteRenderer r = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
		if (spriteName != null)
			r.sprite = BlankSprite(spriteName);
		return r;
	}

	public static BoxCollider2D Collider(GameObject go, float w = 1, float h = 1)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		return box;
	}

	public static Animator Anim(GameObject go)
	{
		return go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
	}

	// Clip events: (trigger, method, time) per line.
	public static Animator Anim(GameObject go, params object[] events)
	{
		Animator a = Anim(go);
		for (int i = 0; i + 2 < events.Length; i += 3)
			a.AddClipEvent((string)events[i], (string)events[i + 1], Convert.ToSingle(events[i + 2]));
		return a;
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return AudioClip.Create(name, (int)(44100 * length), 1, 44100, false);
	}

	public static List<AudioClip> Clips(params string[] names)
	{
		List<AudioClip> list = new List<AudioClip>();
		foreach (string n in names)
			list.Add(Clip(n));
		return list;
	}

	// Missing art: a blank 4x4 placeholder with the art's name.
	public static Sprite BlankSprite(string name)
	{
		Texture2D tex = new Texture2D(4, 4);
		Sprite s = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	// An asset object (outside the scene), for Instantiate.
	public static GameObject Prefab(GameObject go)
	{
		EngineHost.MarkPrefab(go);
		return go;
	}

	// An object that survives scene loads once it exists (as the Init scene's managers).
	public static GameObject Keep(GameObject go)
	{
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}
}

// The four scenes in build order. Every scene holds the player data object (Game, Best... listen to changes);
// Init also makes the managers kept for the whole run: SoundManager and LeaderboardsManager.
static class Scenes
{
	public static void Register(bool demo)
	{
		EngineHost.RegisterScene("Init", () => Build(InitScene.Build));
		EngineHost.RegisterScene("TitleScene", () => Build(TitleScene.Build));
		EngineHost.RegisterScene("GameScene", () => Build(() => GameScene.Build(demo)));
		EngineHost.RegisterScene("EndScene", () => Build(EndScene.Build));
	}

	static void Build(Action build)
	{
		GameObject data = SceneKit.Make("PlayerData");
		SceneKit.Add<Game>(data);
		SceneKit.Add<Best>(data);
		SceneKit.Add<Profile>(data);
		SceneKit.Add<Options>(data);
		SceneKit.Add<Stats>(data);
		SceneKit.Add<Presets>(data);
		build();
	}
}
