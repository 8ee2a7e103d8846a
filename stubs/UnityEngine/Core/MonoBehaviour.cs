// Stand-in for UnityEngine.MonoBehaviour (Unity 4 engine): the game's scripts, with coroutines and Invoke run by the frame loop.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Coroutine and Invoke calls are all handed to Runtime's frame loop.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = Runtime.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : Runtime.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Runtime.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Runtime.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the instance; Unity also calls its Awake and OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(System.Type type) { return (ScriptableObject)System.Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
