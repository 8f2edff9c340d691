/*
 * Wraps a social request for the inbox list and sorts requests newest first by timestamp.
 */
using UnityEngine;

public class MLPInboxElementData : MLPUIScrollElementData
{
	public long TimeStamp;
	public MLPSocialRequest Request;

	public MLPInboxElementData(MLPSocialRequest request)
	{
		Request = request;
		TimeStamp = request.TimeStamp;
	}

	public override int CompareTo (object other)
	{
		var returnValue = 0;

		if (other != null && other is MLPInboxElementData)
		{
			var otherToComp = (MLPInboxElementData)other;

			// Comparing other to this reverses the order: timestamps 100 and 200 sort as 200, then
			// 100.
			returnValue = otherToComp.TimeStamp.CompareTo(this.TimeStamp);
		}
		else
		{
			returnValue = -1;
		}
		
		return returnValue;
	}
}
