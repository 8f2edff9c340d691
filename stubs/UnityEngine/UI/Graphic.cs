// Stand-in for Unity's engine (UnityEngine.UI): the base of what the UI draws, kept as plain state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		protected Color m_Color = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
