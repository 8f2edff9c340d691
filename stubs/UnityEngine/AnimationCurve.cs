// Stand-in for Unity's engine (UnityEngine): a curve through keys; Evaluate interpolates linearly between them.
namespace UnityEngine
{
	[System.Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		/// <summary>Before the first key the first value, after the last key the last value, 0 with no keys.</summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			Keyframe[] sorted = (Keyframe[])keys.Clone();
			System.Array.Sort(sorted, delegate (Keyframe a, Keyframe b) { return a.time.CompareTo(b.time); });
			if (time <= sorted[0].time)
			{
				return sorted[0].value;
			}
			for (int i = 1; i < sorted.Length; i++)
			{
				if (time <= sorted[i].time)
				{
					Keyframe a = sorted[i - 1];
					Keyframe b = sorted[i];
					float span = b.time - a.time;
					float t = span > 0f ? (time - a.time) / span : 1f;
					return a.value + (b.value - a.value) * t;
				}
			}
			return sorted[sorted.Length - 1].value;
		}
	}
}
