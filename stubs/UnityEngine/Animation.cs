// Stand-in for the Unity engine's animation types (UnityEngine.Animator, AnimationCurve, Keyframe). Animation clips are
// assets the project cannot hold, so the host attaches to an Animator the events of its clips (AddClipEvent): started by a
// trigger, or by an int parameter taking a value, each sends its method to the object after its time, run at `speed`.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		struct Parameter
		{
			public string name;
			public float value;
		}

		struct ClipEvent
		{
			public string trigger, intParameter, method;
			public int value;
			public float time;
		}

		// An event of a clip that is playing: slot "" for the clip a trigger started, else the int parameter's name.
		struct Pending
		{
			public string slot, method;
			public float time, elapsed;
		}

		readonly List<Parameter> parameters = new List<Parameter>();
		readonly List<ClipEvent> clipEvents = new List<ClipEvent>();
		readonly List<Pending> pending = new List<Pending>();

		public float speed = 1f;
		// Stub-only: the float parameter (if any) that multiplies the clips' speed, as a state's speed multiplier; 1 until set.
		public string speedParameter;

		public void AddClipEvent(string trigger, string method, float time)
		{
			clipEvents.Add(new ClipEvent { trigger = trigger, method = method, time = time });
		}

		public void AddClipEvent(string intParameter, int value, string method, float time)
		{
			clipEvents.Add(new ClipEvent { intParameter = intParameter, value = value, method = method, time = time });
		}

		// A trigger starts its clip, which replaces the clip an earlier trigger started (its events left are dropped).
		public void SetTrigger(string name)
		{
			Play("", e => e.trigger == name);
		}

		// An int parameter taking a new value starts that state's clip in place of the one its former value started.
		public void SetInteger(string name, int value)
		{
			if (GetInteger(name) == value)
				return;
			SetFloat(name, value);
			Play(name, e => e.intParameter == name && e.value == value);
		}

		public void SetFloat(string name, float value)
		{
			parameters.RemoveAll(p => p.name == name);
			parameters.Add(new Parameter { name = name, value = value });
		}

		public float GetFloat(string name)
		{
			return parameters.Find(p => p.name == name).value;
		}

		public int GetInteger(string name)
		{
			return (int)GetFloat(name);
		}

		void Play(string slot, Predicate<ClipEvent> starts)
		{
			pending.RemoveAll(p => p.slot == slot);
			foreach (ClipEvent e in clipEvents)
				if (starts(e))
					pending.Add(new Pending { slot = slot, method = e.method, time = e.time });
		}

		void Update()
		{
			float rate = speed * (speedParameter != null && parameters.Exists(p => p.name == speedParameter) ? GetFloat(speedParameter) : 1f);
			for (int i = 0; i < pending.Count; i++)
			{
				Pending p = pending[i];
				p.elapsed += Time.deltaTime * rate;
				pending[i] = p;
			}
			// Due events one at a time, earliest first: a receiver may start or drop clips.
			while (true)
			{
				int due = -1;
				for (int i = 0; i < pending.Count; i++)
					if (pending[i].elapsed >= pending[i].time && (due < 0 || pending[i].time < pending[due].time))
						due = i;
				if (due < 0 || !this)
					return;
				string method = pending[due].method;
				pending.RemoveAt(due);
				gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	// Evaluated by linear interpolation between keys, clamped to the first and last key.
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time < keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}
}
