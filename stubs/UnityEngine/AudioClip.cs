// Stand-in for Unity's engine (UnityEngine): a sound asset (no samples are kept).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_Length;

		/// <summary>Length in seconds (0 for a blank clip).</summary>
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}
	}
}
