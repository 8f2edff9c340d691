using UnityEngine;

/// <summary>
/// Marks the camera that draws the popups' canvases.
/// </summary>
public class MLPUICamera : MonoBehaviour
{
}
