// Stand-in for the Unity engine's player loop (not Unity API): scenes, frames, lifecycle messages by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float frameTime = 1f / 30f;
		public static bool quitRequested;
		public static bool buildingScene;

		internal static readonly List<GameObject> objects = new List<GameObject>();	// creation order, prefabs too
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static int pendingScene = -1;
		static double now;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void Reset()
		{
			while (objects.Count > 0)	// OnDestroy may make new objects
				foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList())
					go.DestroyNow();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			scenes.Clear();
			pendingScene = -1;
			quitRequested = buildingScene = false;
			now = 0;
			Time.time = Time.deltaTime = Time.frameCount = 0;
			Input.Reset();
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			PlayerPrefs.Load();
		}

		public static void MarkPrefab(GameObject go) { go.ChangeActive(() => go.prefab = true); }

		public static void LoadFirstScene()
		{
			Application.LoadLevel(0);
			Step();
		}

		public static void Step()
		{
			// Time advances by the fixed frameTime on each Step, whatever the wall clock, whereas
			// Unity measures the real time between frames.
			now += frameTime;
			Time.deltaTime = frameTime;
			Time.time = (float)now;
			Time.frameCount++;
			Input.NextFrame();
			foreach (Behaviour b in LiveBehaviours())
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			// No FixedUpdate or physics step runs in this loop, unlike Unity, which runs them
			// before Update.
			Broadcast("Update", true);
			RunCoroutines(false);
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToList())
				if (invokes.Remove(i) && i.owner)
					Call(i.owner, i.methodName);
			Broadcast("LateUpdate", true);
			// Called once per frame here, while Unity calls OnGUI several times a frame, once per
			// GUI event such as layout and repaint.
			Broadcast("OnGUI", true);
			RunCoroutines(true);
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				o.DestroyNow();
			}
			if (pendingScene >= 0)
				LoadScene();
		}

		// Tells every behaviour of the live objects that the application is paused or resumed.
		public static void PauseApplication(bool paused) { Broadcast("OnApplicationPause", false, paused); }

		internal static void Broadcast(string message, bool enabledOnly, object arg = null)
		{
			foreach (Behaviour b in LiveBehaviours())
				if (b && b.gameObject.activeInHierarchy && (!enabledOnly || (b.isActiveAndEnabled && b.started)))
					Call(b, message, arg);
		}

		static List<Behaviour> LiveBehaviours()
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).ToList();
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.owner)
					c.done = true;
				else if (!c.done && c.Ready(endOfFrame))
					c.Advance();
			coroutines.RemoveAll(c => c.done);
		}

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }
		internal static void RequestScene(int index) { pendingScene = index; }

		// Destroys what DontDestroyOnLoad did not keep, builds the scene, then Awake for all and OnEnable as Unity does on load.
		static void LoadScene()
		{
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList())
				go.DestroyNow();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			buildingScene = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				buildingScene = false;
			}
			List<Behaviour> built = LiveBehaviours();
			foreach (Behaviour b in built)
				if (!b.awoken && b && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			foreach (Behaviour b in built)
				if (b.awoken)
					b.Wake();
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The most derived declaration of a message method (public or not, none or one parameter), cached per type.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static object Invoke(Object target, MethodInfo method, object arg)
		{
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// Calls the message method if the target's class has one; tells whether it had.
		internal static bool Call(Object target, string message, object arg = null)
		{
			MethodInfo method = FindMethod(target.GetType(), message);
			if (method != null)
				Invoke(target, method, arg);
			return method != null;
		}
	}
}
