// Stand-in for Unity's engine (UnityEngine.UI): keeps at most one of its toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> toggles = new List<Toggle>();

		internal void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
			{
				toggles.Add(toggle);
			}
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		internal void NotifyToggleOn(Toggle toggle)
		{
			RegisterToggle(toggle);
			foreach (Toggle other in toggles.ToArray())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}
	}
}
