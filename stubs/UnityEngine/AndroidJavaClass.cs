// Stand-in for Unity's engine (UnityEngine): a handle on a Java class (see AndroidJavaObject: no Java here).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
