// Stand-in for the Unity engine's Object (UnityEngine): destroyed objects equal null, Destroy, Instantiate, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Marks the object (and what it owns) destroyed; the lifecycle calls are made by the overrides.
		internal virtual void DestroyNow() { destroyed = true; }

		public static void Destroy(Object obj)
		{
			if (obj && !EngineHost.toDestroy.Contains(obj))
				EngineHost.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Unity applies DontDestroyOnLoad only to root objects and warns for others; this stub
			// instead marks the root of whatever hierarchy the target is in.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
				go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, false, Vector3.zero, Quaternion.identity); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
		{
			return Clone(original, parent, true, position, rotation);
		}

		// Copies the whole hierarchy of original with its components and field values; references to objects inside
		// the copied hierarchy (also inside arrays and List<T>) point to the copies, other references stay.
		static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = source.CopyTree(map, null);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					if (pair.Key is Behaviour b)
						((Behaviour)pair.Value).m_enabled = b.m_enabled;
					// All instance fields are copied, private and unserialized ones included, and
					// reference values other than arrays and List<T> are shared with the original;
					// Unity copies only serialized fields and gives each copy its own instances of
					// serializable classes.
					foreach (FieldInfo f in Fields(pair.Key.GetType()))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				}
			root.name = source.name + "(Clone)";
			Transform t = root.transform;
			t.localPosition = source.transform.position;
			t.localRotation = source.transform.rotation;
			if (parent != null)
			{
				t.localPosition = source.transform.localPosition;
				t.localRotation = source.transform.localRotation;
				t.Attach(parent);
			}
			if (place)
			{
				t.position = position;
				t.rotation = rotation;
			}
			if (!EngineHost.buildingScene)
				foreach (GameObject go in root.Subtree())
					go.Activate();
			return (T)map[original];
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		// Instance fields through the class chain below the engine's own Component/Behaviour/MonoBehaviour; delegates are not copied.
		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)));
			return fields[type] = list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
