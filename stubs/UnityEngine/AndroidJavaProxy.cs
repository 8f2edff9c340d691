// Stand-in for Unity's engine (UnityEngine): a C# object that implements a Java interface; here only the phone's own
// dialogs call it (see AndroidJavaObject).
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		/// <summary>Java calls the interface method: the C# method of that name.</summary>
		internal void Invoke(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
