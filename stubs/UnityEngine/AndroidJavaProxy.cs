// Stand-in for Unity's engine (UnityEngine): a C# object that implements a Java interface (never called, as there is no Java here).
namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}
	}
}
