/*
 * Asset type that holds the list of tutorial event data that MLPTutorialManager loads from
 * Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MLPTutorialsSet : ScriptableObject 
{
    /// <summary>
    /// Read by MLPTutorialManager.LoadData after it copies the asset.
    /// </summary>
    public List<MLPTutorialEventData> content;
    public MLPTutorialsSet(List<MLPTutorialEventData> content)
    {
        this.content = content;
    }
}
