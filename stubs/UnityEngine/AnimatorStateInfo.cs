// Stand-in for Unity's engine (UnityEngine): what an Animator tells about the state it is in.
namespace UnityEngine
{
	/// <summary>
	/// A state here is named after the trigger or Play call that entered it ("Idle" when none).
	/// IsName also accepts the name with "State" appended (the popups' "In" trigger enters "InState");
	/// a state's tag is its name without trailing digits ("prize7" is tagged "prize").
	/// </summary>
	public struct AnimatorStateInfo
	{
		private string m_Name;

		internal AnimatorStateInfo(string name)
		{
			m_Name = name;
		}

		internal string name
		{
			get { return m_Name == null ? "" : m_Name; }
		}

		public bool IsName(string name)
		{
			return name == this.name || name == this.name + "State";
		}

		public bool IsTag(string tag)
		{
			return tag == this.name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
		}
	}
}
