// Stand-in for Unity's engine (UnityEngine.UI): an on/off switch; a change of isOn invokes onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[System.Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField]
		private ToggleGroup m_Group;
		[SerializeField]
		private bool m_IsOn;

		private void OnEnable()
		{
			if (m_Group != null)
			{
				m_Group.RegisterToggle(this);
			}
		}

		private void OnDisable()
		{
			if (m_Group != null)
			{
				m_Group.UnregisterToggle(this);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
				{
					m_Group.UnregisterToggle(this);
				}
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn)
					{
						m_Group.NotifyToggleOn(this);
					}
				}
			}
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				if (value && m_Group != null)
				{
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(value);
			}
		}
	}
}
