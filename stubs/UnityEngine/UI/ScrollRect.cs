// Stand-in for Unity's engine (UnityEngine.UI): a scroll view, kept as plain state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		private RectTransform m_Content;
		private Vector2 m_NormalizedPosition = Vector2.zero;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		/// <summary>Scroll position from 0 (left) to 1 (right).</summary>
		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { m_NormalizedPosition.x = Mathf.Clamp01(value); }
		}

		/// <summary>Scroll position from 0 (bottom) to 1 (top).</summary>
		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { m_NormalizedPosition.y = Mathf.Clamp01(value); }
		}
	}
}
