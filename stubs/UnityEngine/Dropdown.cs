// Stand-in for Unity UI's Dropdown (UnityEngine.UI) and the events it raises (UnityEngine.Events UnityEvent<T>, UnityAction<T>).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEvent<T0>
	{
		/// <summary>
		/// Holds only listeners added from code; Unity's UnityEvent also calls the persistent
		/// listeners set in the inspector.
		/// </summary>
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	public class Dropdown : MonoBehaviour
	{
		public class OptionData
		{
			public OptionData(string text)
			{
				this.text = text;
			}

			public string text { get; set; }
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		int m_Value;

		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();

		// As in Unity: clamped to the options, and a change raises onValueChanged.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (options.Count == 0 || Mathf.Clamp(value, 0, options.Count - 1) == m_Value)
					return;
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				onValueChanged.Invoke(m_Value);
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
		}

		public void AddOptions(List<string> options)
		{
			foreach (string text in options)
				this.options.Add(new OptionData(text));
		}
	}
}
