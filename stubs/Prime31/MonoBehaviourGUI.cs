// Stand-in for Prime31's demo-screen helper (Prime31): a MonoBehaviour that lays out its OnGUI buttons in columns.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
		protected void beginColumn()
		{
			GUILayout.BeginVertical();
		}

		protected void endColumn()
		{
			GUILayout.EndVertical();
		}
	}
}
