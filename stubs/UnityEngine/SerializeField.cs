// Stand-in for Unity's engine (UnityEngine): marks a non-public field that the inspector shows and saves.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
