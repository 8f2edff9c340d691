// Stand-in for Unity's engine (UnityEngine): the base of every game script (coroutines, delayed calls).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		#region Coroutines

		/// <summary>Runs the routine at once up to its first yield, then on later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			IEnumerator routine = Messages.Find(GetType(), methodName, args.Length) != null ? Messages.Call(this, methodName, args) as IEnumerator : null;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			PlayerLoop.StopCoroutines(this, routine, null, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			PlayerLoop.StopCoroutines(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			PlayerLoop.StopCoroutines(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, null, null, null);
		}

		#endregion

		#region Invoke

		/// <summary>Calls the named method after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			PlayerLoop.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return PlayerLoop.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return PlayerLoop.IsInvoking(this, methodName);
		}

		#endregion

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
