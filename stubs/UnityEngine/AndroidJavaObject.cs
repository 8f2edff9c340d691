// Stand-in for Unity's engine (UnityEngine): a handle on a Java object. There is no Java here: each call is logged and
// answers the default value, or, where a Java object is asked for, another handle standing for it.
namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		private string description;

		private AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			description = className;
			Debug.Log("AndroidJavaObject: new " + className + " (no Java runtime)");
		}

		private static T Answer<T>(string what)
		{
			Debug.Log("AndroidJavaObject: " + what + " (no Java runtime)");
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				AndroidJavaObject handle = new AndroidJavaObject();
				handle.description = what;
				return (T)(object)handle;
			}
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Answer<object>(description + "." + methodName + "()");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Answer<T>(description + "." + methodName + "()");
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Answer<object>(description + "." + methodName + "()");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>(description + "." + methodName + "()");
		}

		public T Get<T>(string fieldName)
		{
			return Answer<T>(description + "." + fieldName);
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>(description + "." + fieldName);
		}

		public void Dispose()
		{
		}
	}
}
