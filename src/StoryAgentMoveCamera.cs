/*
 * Moves the main camera along curves as a special story action. It disables the TouchCamera2
 * component, then after delayTime seconds calls MoveCamera every updateTime seconds. Each call
 * sets the camera's x position and field of view from portrait or landscape curves sampled at
 * timePassed. Once timePassed exceeds maxTime, touch control is re-enabled and the repeating call
 * stops. Each destroyed-object event pushes timePassed forward by restoreTime. The normal action
 * only logs.
 */
using UnityEngine;

public class StoryAgentMoveCamera : StoryAgent
{
    public bool positionChangeEnabled = true;
    public AnimationCurve positionXCurvePortrait;
    public AnimationCurve positionXCurveLandscape;
    public bool fillOfViewChangeEnabled = true;
    public AnimationCurve fieldOfViewPortrait;
    public AnimationCurve fieldOfViewLandscape;
    private float timePassed = 0;
    private Transform cameraMainTransform;
    private Camera cameraMain;
    private TouchCamera2 touchCameraToDisable;
    public float maxTime = 1.0f;
    public float delayTime = 1.0f;
    public float restoreTime = 1.0f;
    public float updateTime = 0.01f;
    public override void SpecialAction()
    {
        // The static event is shared by every interactable element, so a destroyed element
        // anywhere in the scene advances this animation.
        MLPMapInteractableElementGeneric.OnDestroyedObject += MLPMapInteractableElementGeneric_OnDestroyedObject;
        Debug.Log(this.name + " SpecialAction");
        timePassed = 0;

        cameraMain = Camera.main;
        if (cameraMain != null)
        {

            touchCameraToDisable = cameraMain.GetComponent<TouchCamera2>();

            if (touchCameraToDisable != null)
            {
                touchCameraToDisable.enabled = false;
            }

            cameraMainTransform = cameraMain.transform;            

            // The camera, its transform and the touch component are stored before scheduling,
            // because MoveCamera reads them on every tick.
            this.InvokeRepeating("MoveCamera", this.delayTime, this.updateTime);
        }
    }

    private void MLPMapInteractableElementGeneric_OnDestroyedObject(MLPMapInteractableElementGeneric obj)
    {
        // With restoreTime 1 and maxTime 1, the next MoveCamera samples the curves past their end
        // and finishes.
        timePassed += restoreTime;
    }

    void OnDestroy()
    {
        MLPMapInteractableElementGeneric.OnDestroyedObject -= MLPMapInteractableElementGeneric_OnDestroyedObject;

        if (touchCameraToDisable != null)
        {
            touchCameraToDisable.enabled = true;
        }

        // CancelInvoke with no arguments stops every pending Invoke on this behaviour, including a
        // MoveCamera that has not started yet.
        this.CancelInvoke();        
    }

    public override void NormalAction()
    {
        Debug.Log(this.name + " NormalAction");    
    }

    public void MoveCamera()
    {
        if (positionChangeEnabled)
        {
            float positionX = 0;

            // Orientation is checked on every tick, so rotating the screen mid-animation switches
            // curves from the next step.
            if (Singleton<GM3OrientationManager>.Instance.CurrentOrientation == GM3ScreenOrientation.Portrait)
            {
                positionX = positionXCurvePortrait.Evaluate(timePassed);
            }
            else
            {
                positionX = positionXCurveLandscape.Evaluate(timePassed);
            }
            cameraMainTransform.position = new Vector3(positionX, cameraMainTransform.position.y, cameraMainTransform.position.z);
        }

        if (fillOfViewChangeEnabled)
        {
            float fieldOfView = 0;
            if (Singleton<GM3OrientationManager>.Instance.CurrentOrientation == GM3ScreenOrientation.Portrait)
            {
                fieldOfView =  fieldOfViewPortrait.Evaluate(timePassed);
            }
            else
            {
                fieldOfView = fieldOfViewLandscape.Evaluate(timePassed);
            }
            // Field of view affects only perspective cameras.
            cameraMain.fieldOfView = fieldOfView;
        }

        // The check comes before the increment, so the last sample is taken just past maxTime;
        // with maxTime 1 and a 0.01 step, about 102 samples are drawn.
        if (timePassed > maxTime)
        {
            if (touchCameraToDisable != null)
            {
                touchCameraToDisable.enabled = true;
            }

            this.CancelInvoke();
        }

        timePassed += updateTime;
    }
}
