using System;

/// <summary>
/// Base of the data shown by one element of a scroll list. Lists of it are sorted with CompareTo.
/// </summary>
public class MLPUIScrollElementData : IComparable
{
	/// <summary>
	/// Position of the element in the list.
	/// </summary>
	public int ElementIndex;

	public virtual int CompareTo(object other)
	{
		int result = -1;

		if (other != null && other is MLPUIScrollElementData)
		{
			result = ElementIndex.CompareTo(((MLPUIScrollElementData)other).ElementIndex);
		}

		return result;
	}
}
