// Stand-in for the Unity engine's GameObject (UnityEngine): components, activation with OnEnable/OnDisable, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;		// DontDestroyOnLoad
		internal bool prefab;	// an asset: never active in the scene

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddRaw(typeof(Transform));
			EngineHost.objects.Add(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// The name is compared as a whole, so a path with '/' only matches an object literally
		/// named that way, while Unity's Find walks such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return EngineHost.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			if (value != activeSelf)
				ChangeActive(() => activeSelf = value);
		}

		// Runs change, then raises Awake/OnEnable or OnDisable on every object below this one whose activeInHierarchy changed.
		internal void ChangeActive(Action change)
		{
			List<GameObject> subtree = Subtree();
			bool[] before = subtree.Select(go => go.activeInHierarchy).ToArray();
			change();
			if (EngineHost.buildingScene)
				return;
			for (int i = 0; i < subtree.Count; i++)
				if (subtree[i].activeInHierarchy != before[i])
				{
					if (before[i])
						subtree[i].Deactivate();
					else
						subtree[i].Activate();
				}
		}

		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject> { this };
			foreach (Transform child in transform.children)
				list.AddRange(child.gameObject.Subtree());
			return list;
		}

		internal void Activate()
		{
			foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
				if (b && activeInHierarchy)
					b.Wake();
		}

		internal void Deactivate()
		{
			foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
				b.Sleep();
			foreach (Coroutine c in EngineHost.coroutines)
				if (ReferenceEquals(c.owner.gameObject, this))
					c.done = true;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			List<GameObject> subtree = Subtree();
			foreach (GameObject go in subtree.Where(go => go.activeInHierarchy).ToList())
				go.Deactivate();
			foreach (GameObject go in subtree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b && b.awoken)
						EngineHost.Call(b, "OnDestroy");
					c.destroyed = true;
				}
				go.destroyed = true;
				EngineHost.objects.Remove(go);
			}
			transform.Attach(null);
		}

		internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.Attach(parent);
			foreach (Component c in components)
				if (!(c is Transform))
					map[c] = copy.AddRaw(c.GetType());
			foreach (Transform child in transform.children)
				child.gameObject.CopyTree(map, copy.transform);
			return copy;
		}

		Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddRaw(componentType);
			if (c is Behaviour b && activeInHierarchy && !EngineHost.buildingScene)
				b.Wake();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeSelf)
				return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		// Calls methodName on every MonoBehaviour of this object that has it.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && c)
					received |= EngineHost.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
	}
}
