// Stand-in for Unity's coroutine types: YieldInstruction, Coroutine and AsyncOperation.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;
	}

	/// <summary>A scene load: it waits at progress 0.9 until allowSceneActivation, then switches at the end of the frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;

		public bool isDone { get; internal set; }

		public float progress { get; internal set; }
	}
}
