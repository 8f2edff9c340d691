using Match3BoardClasses;
using Prime31;
using System;
using UnityEngine;

[RequireComponent (typeof(DragRecognizer))]
public class ScrollCamera : MonoBehaviour
{
	/// <summary>
	/// Indicated how fast the camera pan will be. The higher the value, the faster the camera moves on drag.
	/// </summary>
	public float sensitivity = 1;
	
	/// <summary>
	/// If positive, the camera will smoothly interpolate towards its target in Update()
	/// At each frame, the interpolation factor will be: speed * Time.deltaTime.
	/// </summary>
	public float smoothSpeed = 10;
	
	/// <summary>
	/// Left and right margin on which the camera will NOT be able to move.
	/// </summary>
	public Vector3 scrollCameraMargin = Vector3.zero;

	/// <summary>
	/// Margin that reduces the move area on each side.
	/// </summary>
	public Vector3 scrollMoveAreaMargin = Vector3.zero;

	public bool disableXMove = false;
	public bool disableYMove = false;

	private Transform cachedTransform;
	private Vector3 initialPos;
	private Vector3 idealPos;
	
	// when a Gesture Recognizer is disabled in Unity, any gestures made
	// with that recognizer are canceled, so this reference is cleared.
	private DragGesture dragGesture;
	private Vector3 leftBound;
	private Vector3 leftBoundViewport;
	private Vector3 rightBound;
	private Vector3 rightBoundViewport;

	private Camera myCamera;
	private Vector3 cameraMargin;
	private Vector3 upCameraMargin;
	
	/// <summary>
	/// This is the area that the camera will be able to move in.
	/// </summary>
	public SpriteRenderer MoveArea;

	/// <summary>
	/// Static, so subscribers hear pans from every ScrollCamera; the sender comes first.
	/// </summary>
	public static event Action<ScrollCamera, Vector3> OnPan;

	void Awake()
	{
		cachedTransform = transform;
		myCamera = GetComponent<Camera>();
	}
	
	void Start()
	{
		idealPos = cachedTransform.position;
		initialPos = cachedTransform.position;

		// find our pan recognizer
		if(!GetComponent<DragRecognizer>())
		{
			Debug.LogWarning("No drag recognizer found on " + name + ". Disabling Pan.");
			// A disabled component gets no Update, so there is neither panning nor clamping.
			enabled = false;
		}

		// Needs initialPos set above and MoveArea assigned.
		CalculateMargins();
	}

	void OnDrag( DragGesture gesture )
	{
		// clear the targeting object when a drag finishes
		dragGesture = gesture.State == GestureRecognitionState.Ended ? null : gesture;
	}
	
	void Update()
	{
		if( dragGesture != null) {
			if (dragGesture.DeltaMove.SqrMagnitude() > 0)
			{
				// get the amount of pan in screen coordinates
				Vector2 deltaMove = sensitivity * dragGesture.DeltaMove.Centimeters();
				// Pans along the camera's own right and up axes. Subtracting it from idealPos
				// moves the view opposite to the finger.
				Vector3 pan = deltaMove.x * cachedTransform.right + deltaMove.y * cachedTransform.up;

				idealPos -= pan;
				
				// if somebody wants to know when we pan
				if( OnPan != null ) OnPan(this, pan);
			}
		}

		// Clamping runs every frame, even without a drag, so FlyTo targets are clamped too.
		idealPos = ConstrainToMoveArea(idealPos);

		// The axis locks come after clamping, so they override it.
		if(disableXMove){
			idealPos.x = initialPos.x;
		}

		if(disableYMove){
			idealPos.y = initialPos.y;
		}
		
		if( smoothSpeed > 0 )
		{
			// interpolate our camera towards its ideal position.
			cachedTransform.position = Vector3.Lerp(cachedTransform.position, idealPos, Time.deltaTime * smoothSpeed);
		}
		else // no interpolation
		{
			cachedTransform.position = idealPos;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;

		Gizmos.DrawSphere(leftBound, 1);
		Gizmos.DrawSphere(rightBound, 1);
	}

	/// <summary>
	/// Gets the point p constrained to our panning plane
	/// </summary>
	public Vector3 ConstrainToPanningPlane(Vector3 p)
	{
		Vector3 result = cachedTransform.InverseTransformPoint(p);
		result.z = 0;
		return cachedTransform.TransformPoint(result);
	}
	
	/// <summary>
	/// Teleports to the given world position
	/// </summary>
	/// <param name="worldPos">World position.</param>
	public void TeleportTo(Vector3 worldPos)
	{
		// Setting both positions means there is no easing afterwards.
		cachedTransform.position = idealPos = ConstrainToPanningPlane(worldPos);
	}
	
	/// <summary>
	/// Smoothly flies to the given world position
	/// </summary>
	/// <param name="worldPos">World position.</param>
	public void FlyTo(Vector3 worldPos)
	{
		idealPos = ConstrainToPanningPlane(worldPos);
	}

	/// <summary>
	/// Bounds are tested in viewport space. A left or bottom bound past 0.2, or a right or top
	/// bound before 0.8, pins p on that axis to an offset from the bound. Right overrides left and
	/// top overrides bottom. z always returns to the start depth.
	/// </summary>
	public Vector3 ConstrainToMoveArea(Vector3 p)
	{
		// Uses the camera's current transform, not p.
		leftBoundViewport = myCamera.WorldToViewportPoint(leftBound);
		rightBoundViewport = myCamera.WorldToViewportPoint(rightBound);

		float leftX = leftBoundViewport.x;
		float rightX = rightBoundViewport.x;
		float bottom = leftBoundViewport.y;
		float top = rightBoundViewport.y;
		float auxX = 0;
		float auxY = 0;

		if(leftX > 0.2f){
			auxX = (leftBound.x - (cameraMargin.x));
			p.x = auxX + 0.1f;
		}

		if(rightX < 0.8f){
			auxX = (rightBound.x + (cameraMargin.x));
			p.x = auxX - 0.1f;
		}

		if(bottom > 0.2f){
			auxY = (leftBound.y - (upCameraMargin.y));
			p.y = auxY + 0.1f;
		}

		if(top < 0.8f){
			auxY = (rightBound.y + (upCameraMargin.y));
			p.y = auxY + 0.1f;
		}

		p.z = initialPos.z;

		return p;
	}

	private void CalculateMargins(){
		
		// MoveArea shrunk by scrollMoveAreaMargin on each side.
		leftBound = MoveArea.bounds.min + scrollMoveAreaMargin;
		rightBound = MoveArea.bounds.max - scrollMoveAreaMargin;

		// The z of a viewport point is a distance from the camera; initialPos.z is used here.
		var middlePlusOneInX = new Vector3(1, 0, initialPos.z);
		var middleInX = myCamera.ViewportToWorldPoint(middlePlusOneInX);

		var middlePlusOneInY = new Vector3(0, 1, initialPos.z);
		var middleInY = myCamera.ViewportToWorldPoint(middlePlusOneInY);

		// Offset from the start position to the viewport's (1,0) corner, minus scrollCameraMargin.
		// Example: orthographic size 5, aspect 1.6, camera at origin gives a corner at (8,-5), so
		// x is 8.
		cameraMargin = middleInX - initialPos - scrollCameraMargin;
		upCameraMargin = middleInY - initialPos - scrollCameraMargin;
	}

}
