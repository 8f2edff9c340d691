// Stand-in for the FingerGestures plugin: the component that turns finger drags on its object into OnDrag messages.
using UnityEngine;

/// <summary>
/// There is no touch screen here, so it recognises nothing by itself; the scripts only require it on their object.
/// </summary>
public class DragRecognizer : MonoBehaviour
{
}
