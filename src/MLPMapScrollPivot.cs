/*
 * Holds camera settings for a range of level ids; ConfigCamera sets the field of view and moves
 * the camera to this pivot's position plus an offset.
 */
using UnityEngine;

public class MLPMapScrollPivot : MonoBehaviour 
{
    public int              MinLevelId;
    public int              MaxLevelId;

    public float            CameraFOV = 60.0f;
    public Vector3          CameraOffset = Vector3.zero;

    //--------------------------------

    public void ConfigCamera(Camera camera)
    {
        if (camera != null)
        {
            camera.fieldOfView = CameraFOV;
            // The offset is added in world space and is not rotated by the pivot.
            camera.transform.position = transform.position + CameraOffset;
        }
    }
}
