// Stand-in for Unity's coroutine yield instructions (Unity 4 engine): run by the frame loop in Runtime.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plain data records that Runtime reads when it resumes coroutines.
	/// </summary>
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;
		public bool isDone { get { return finished; } }
		/// <summary>
		/// Only 0 or 1 here, unlike Unity, which reports fractional load progress.
		/// </summary>
		public float progress { get { return finished ? 1f : 0f; } }
		public bool allowSceneActivation = true;
		public int priority;
	}
}
