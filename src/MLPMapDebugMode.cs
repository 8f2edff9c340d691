using UnityEngine;

/// <summary>
/// The map's debug controls; the map HUD shows them only in debug mode.
/// </summary>
public class MLPMapDebugMode : MonoBehaviour
{
}
