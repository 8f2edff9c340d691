// Stand-in for Unity's engine (UnityEngine): sorting layers, known by the names asked for ("Default" is 0).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct SortingLayer
	{
		private static readonly List<string> names = new List<string>(new string[] { "Default" });

		public static int GetLayerValueFromName(string name)
		{
			int index = names.IndexOf(name);
			if (index < 0)
			{
				names.Add(name);
				index = names.Count - 1;
			}
			return index;
		}
	}
}
