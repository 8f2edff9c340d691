using System;
using System.Collections.Generic;

/// <summary>
/// The continue packs offered from a level on.
/// </summary>
[Serializable]
public class MLPContinuePacksTier
{
	public int MinLevel;
	public List<MLPContinuePack> Packs;
}
