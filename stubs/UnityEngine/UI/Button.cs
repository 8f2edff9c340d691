// Stand-in for Unity's engine (UnityEngine.UI): a push button whose onClick a press invokes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}
	}
}
