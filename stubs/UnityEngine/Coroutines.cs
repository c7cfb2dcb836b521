// Stand-in for the Unity engine's coroutine types (UnityEngine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running enumerator; what it yielded (wait) says when it goes on: null next frame, WaitForSeconds, WaitForEndOfFrame,
	// a Coroutine (or nested enumerator) until it ends, any other object with a bool isDone until that is true.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		object wait;
		float until;
		int frame;

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame || endOfFrame)
				return wait is WaitForEndOfFrame && endOfFrame;
			if (wait is Coroutine c)
				return c.done;
			PropertyInfo isDone = IsDone(wait);
			if (isDone != null)
				return (bool)isDone.GetValue(wait);
			return Time.frameCount > frame && (!(wait is WaitForSeconds) || Time.time >= until);
		}

		static PropertyInfo IsDone(object o)
		{
			PropertyInfo p = o?.GetType().GetProperty("isDone");
			return p != null && p.PropertyType == typeof(bool) ? p : null;
		}

		internal void Advance()
		{
			while (true)
			{
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (!more || done)
				{
					done = true;
					foreach (Coroutine waiting in EngineHost.coroutines.ToArray())
						if (waiting.wait == this && !waiting.done)
							waiting.Advance();
					return;
				}
				wait = routine.Current;
				frame = Time.frameCount;
				if (wait is IEnumerator nested && IsDone(wait) == null)
					wait = owner.StartCoroutine(nested);
				if (wait is WaitForSeconds w)
					until = Time.time + w.seconds;
				if (!(wait is Coroutine c && c.done))
					return;
			}
		}
	}
}
