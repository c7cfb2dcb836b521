// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): coroutines and Invoke by method name.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Begin((IEnumerator)EngineHost.Invoke(this, EngineHost.FindMethod(GetType(), methodName), value), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine, methodName = methodName };
			EngineHost.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
		public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }

		void Stop(System.Predicate<Coroutine> match)
		{
			foreach (Coroutine c in EngineHost.coroutines)
				if (ReferenceEquals(c.owner, this) && match(c))
					c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, methodName = methodName, time = Time.time + time });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
	}
}
