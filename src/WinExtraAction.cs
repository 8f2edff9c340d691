using UnityEngine;

/// <summary>
/// The action done on the board when a level is won (the moves left turned into special tiles).
/// </summary>
public class WinExtraAction : MonoBehaviour
{
}
