// Stand-in for Unity's engine (UnityEngine.UI): a UI picture, kept as plain state.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		[SerializeField]
		private Sprite m_Sprite;
		private Sprite m_OverrideSprite;
		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		/// <summary>The sprite shown: the override when one is set, else the sprite.</summary>
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
			set { m_OverrideSprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}
}
