using System;
using UnityEngine;

/// <summary>
/// Shuffles the board when no match is left.
/// </summary>
public class BoardShuffleController : MonoBehaviour
{
	/// <summary>
	/// Raised when the board starts to be shuffled.
	/// </summary>
	public static event Action OnBoardShuffleStarted;
}
