// Stand-in for the Unity engine's Component and Behaviour (UnityEngine): access to the object, enabled with OnEnable/OnDisable.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>
		/// A Transform is silently left alone here; Unity refuses to destroy a Transform and logs
		/// an error.
		/// </summary>
		internal override void DestroyNow()
		{
			if (destroyed || this is Transform)
				return;
			if (this is Behaviour b)
			{
				b.Sleep();
				if (b.awoken)
					EngineHost.Call(b, "OnDestroy");
			}
			gameObject.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true, awoken, started, onEnabled;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (EngineHost.buildingScene || !gameObject.activeInHierarchy)
					return;
				if (value)
					Wake();
				else
					Sleep();
			}
		}

		public bool isActiveAndEnabled { get { return !destroyed && m_enabled && gameObject.activeInHierarchy; } }

		// Awake once, then OnEnable if enabled; called when the behaviour becomes live.
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				EngineHost.Call(this, "Awake");
			}
			if (!onEnabled && isActiveAndEnabled)
			{
				onEnabled = true;
				EngineHost.Call(this, "OnEnable");
			}
		}

		internal void Sleep()
		{
			if (!onEnabled)
				return;
			onEnabled = false;
			EngineHost.Call(this, "OnDisable");
		}
	}

	public class MissingComponentException : SystemException
	{
		public MissingComponentException(string message) : base(message) { }
	}
}
