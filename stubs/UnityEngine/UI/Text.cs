// Stand-in for Unity's engine (UnityEngine.UI): a UI label, kept as plain state.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		[SerializeField]
		protected string m_Text = "";
		[SerializeField]
		private int m_FontSize = 14;
		[SerializeField]
		private int m_ResizeTextMinSize = 10;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value == null ? "" : value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public int resizeTextMinSize
		{
			get { return m_ResizeTextMinSize; }
			set { m_ResizeTextMinSize = value; }
		}
	}
}
