using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message prefabs, one for each message type (Resources "Messages/MLPMessageSet").
/// </summary>
[Serializable]
public class MLPMessageSet : ScriptableObject
{
	public List<MLPMessage> Items;
}
