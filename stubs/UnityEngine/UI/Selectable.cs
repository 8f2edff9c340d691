// Stand-in for Unity's engine (UnityEngine.UI): the base of the UI controls a player can press.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private Graphic m_TargetGraphic;

		/// <summary>As a control made in Unity's editor, it shows the graphic on its object; a button made bare gets a blank Image, as Unity's default button carries one.</summary>
		private void Awake()
		{
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
			if (m_TargetGraphic == null && this is Button)
			{
				m_TargetGraphic = gameObject.AddComponent<Image>();
			}
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}
	}
}
