/*
 * Carries the atlas, sprite name and count for one win condition shown in the UI.
 */
using System;
using UnityEngine;

[Serializable]
public class MLPUILevelWinCondition
{
    public SpriteAtlas atlas;
    public string spriteName;
    public int Count;
}
