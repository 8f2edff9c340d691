// Stand-in for Unity's engine (UnityEngine): marks a public field that the inspector hides.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute
	{
	}
}
