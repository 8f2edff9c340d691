// Stand-in for Unity's engine (UnityEngine): code handed to Java to run later.
namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();
}
