// Stand-in for Unity's MonoBehaviour: the game's scripts, with delayed calls and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableSent, started;

		public void Invoke(string methodName, float time)
		{
			World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			foreach (World.Invocation invocation in World.invokes)
			{
				if (invocation.owner == this && invocation.method == methodName)
				{
					invocation.cancelled = true;
				}
			}
		}

		/// <summary>Runs the routine at once up to its first yield; it goes on after Update of later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			World.coroutines.Add(coroutine);
			World.Step(coroutine);
			return coroutine;
		}
	}
}
