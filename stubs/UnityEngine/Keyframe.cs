// Stand-in for Unity's engine (UnityEngine): one key of an AnimationCurve.
namespace UnityEngine
{
	[System.Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
	}
}
