/*
 * Pans and zooms a camera over a mapWidth by mapHeight rectangle centred on the origin. Update
 * reads either Input.touches, when debugEditor is false, or the gestures that OnDrag and OnPinch
 * store. One finger pans and records a fling speed that decays over inertiaDuration after release,
 * and a pinch changes the orthographic size or the field of view. CalculateMapBounds turns the
 * current zoom into limits for the camera centre, which LateUpdate applies every frame, so it must
 * run again after each zoom change. All input handling sits behind updateZoomSensitivity.
 */
using UnityEngine;
using Prime31;
using Match3BoardClasses;

public class TouchCamera : MonoBehaviour
{
	public bool		invertMoveX		= false;
	public bool		invertMoveY		= false;
	public bool		updateZoomSensitivity = true;

	public Camera	_camera;

	public float	moveSensitivityX		= 1;
	public float	moveSensitivityY		= 1;

	public float	orthoZoomSpeed			= 0.05f;
	public float	perspectiveZoomSpeed	= 0.05f;

	public float	minOrthoZoom			= 1;
	public float	maxOrthoZoom			= 20;

	public float	minPerspectiveZoom		= 1;
	public float	maxPerspectiveZoom		= 20;

	/// <summary>
	/// Map size in world units; both the bounds and the gizmo treat the map as centred on the
	/// origin.
	/// </summary>
	public float	mapWidth				= 40;
	public float	mapHeight				= 40;

	/// <summary>
	/// Used only by perspective cameras, to work out the visible width and height at the map plane.
	/// </summary>
	public float	perspectiveDistanceToMap = 10;

	public float	inertiaDuration			= 1.0f;
	/// <summary>
	/// A release slower than this starts no fling; on the touch path the unit is pixels per second.
	/// </summary>
	public float	minimumScrollVelocity	= 100.0f;

	public bool		disableYMove			= false;
	public bool		disableXMove			= false;

	private float 	horizontalExtent = 0;
	private float 	verticalExtent = 0;
	private float 	minX;
	private float 	minY;
	private float 	maxX;
	private float 	maxY;
	/// <summary>
	/// Fling state: the speed is set while moving, the release time when the finger lifts, and the
	/// direction from the last move.
	/// </summary>
	private float	scrollVelocity = 0.0f;
	private float	timeTouchPhaseEnded	= 0.0f;
	/// <summary>
	/// Taken once in Start (orthographic size or FOV) and not updated on zoom, so two-finger drag
	/// scaling uses the starting zoom.
	/// </summary>
	private float	cameraSize = 0;
	private float 	originalFOV = 0;
	private Vector2	scrollDirection = Vector2.zero;
	private DragGesture dragGesture;
	private PinchGesture pinchGesture;
	/// <summary>
	/// Source for the fixed z and for any locked axis in ClampCameraPosition.
	/// </summary>
	private Vector3 initialPosition;

	/// <summary>
	/// True selects the gesture path; false reads raw touches.
	/// </summary>
	public bool debugEditor = true;

	

	void Start()
	{
		initialPosition = _camera.transform.position;

		cameraSize = ( _camera.orthographic ? _camera.orthographicSize : _camera.fieldOfView );

		// ===========================
		// = This fixes the maxZoom for width
		// ===========================
		maxOrthoZoom = 0.5f * ((float)mapWidth / (float)_camera.aspect);

		// Overrides the Inspector value. Half the map width divided by the aspect keeps the view
		// no wider than the map; e.g. width 40 and aspect 0.5625 give 35.6. A map wider than tall
		// uses half its height instead; e.g. 40×30 gives 15.
		if(mapWidth > mapHeight){
			maxOrthoZoom = 0.5f * (float)mapHeight;
		}

		// Computes the first bounds from the starting zoom.
		CalculateMapBounds();
	}
	
	void Update()
	{
		if(updateZoomSensitivity){

			// Adjust the speeds to different zoom levels to improve controls:
			float minZoom		= 15;
			moveSensitivityX		= cameraSize / minZoom;
			moveSensitivityY		= cameraSize / minZoom;

			// The pan speed ends up at 1.5 on both axes, whatever was computed above.
			moveSensitivityX = 1.5f;
			moveSensitivityY = 1.5f;

			if(!debugEditor){
				// Get the number of touches
				Touch[] touches = Input.touches;

				// After release the speed is lerped from scrollVelocity to 0 over inertiaDuration;
				// e.g. velocity 400 and duration 1 give 200 at 0.5 s, so the camera moves 200×0.05
				// = 10 units per second against the finger direction.
				if(touches.Length < 1 && scrollVelocity != 0.0f)
				{
					float timeDelta = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
				
					float animationScroll = Mathf.Lerp(scrollVelocity, 0, timeDelta);
					_camera.transform.position += (Vector3)(-scrollDirection.normalized * (animationScroll * 0.05f) * Time.deltaTime);

					ClampCameraPosition();

					// Ends the fling once the full duration has passed.
					if(timeDelta >= 1)
					{
						scrollVelocity	= 0;
					}
								
				}


				if(touches.Length > 0)
				{
					// Single-finger scroll movement
					if(touches.Length == 1)
					{
						// A new touch stops any running fling.
						if(touches[0].phase == TouchPhase.Began)
						{
							scrollVelocity	= 0;
						}
						else if(touches[0].phase == TouchPhase.Moved)
						{
							Vector2 deltaPos = touches[0].deltaPosition;
		
							float dX = deltaPos.x * moveSensitivityX * Time.deltaTime;
							// By default the camera moves against the finger, so the content
							// follows it; an invert flag drops the negation.
							dX = invertMoveX ? dX : dX *- 1;

							float dY = deltaPos.y * moveSensitivityY * Time.deltaTime;
							dY = invertMoveY ? dY : dY *- 1;
							
							_camera.transform.position += new Vector3(dX, dY, _camera.transform.position.z);

							ClampCameraPosition();
			
							scrollDirection		= touches[0].deltaPosition.normalized;

							// Speed uses the touch's own frame delta; e.g. 20 px over 0.016 s
							// gives 1250.
							scrollVelocity		= touches[0].deltaPosition.magnitude / touches[0].deltaTime;
		
							// Cancel infinite scrolling if the scrolling isn't fast enough.
							if(scrollVelocity <= minimumScrollVelocity)
							{
								scrollVelocity	= 0;
							}
							
						}
						else if(touches[0].phase == TouchPhase.Ended)
						{
							// Release time is the start of the inertia lerp.
							timeTouchPhaseEnded	= Time.time;
						}
					}
					
					// Multi-finger non-scroll movement
					if(touches.Length == 2)
					{
						// Two fingers shift the camera by the previous midpoint's offset from the
						// screen centre, scaled by cameraSize over the screen height. The camera
						// then zooms by the change in finger spread and shifts back by the current
						// midpoint's offset, so the net pan follows the movement of the midpoint.
						Vector2 screen = new Vector2(_camera.pixelWidth, _camera.pixelHeight);
						Touch t0 = touches[0];
						Touch t1 = touches[1];

						Vector2 t0prev = (t0.position - t0.deltaPosition);
						Vector2 t1prev = (t1.position - t1.deltaPosition);
						float screenDiag = (t0prev - t1prev).magnitude;
						float camDiag = (t0.position - t1.position).magnitude;

						// Positive when the fingers close; e.g. a spread of 300→250 gives +50, and
						// with speed 0.05 the orthographic size grows by 2.5, which zooms out.
						float deltaDiag = screenDiag - camDiag;

						// Drag
						_camera.transform.position += _camera.transform.TransformDirection((Vector3)((t0prev + t1prev - screen) * cameraSize / screen.y));

						ClampCameraPosition();
						
						if(_camera.orthographic)
						{
							// Orthographic zoom
							_camera.orthographicSize += deltaDiag * orthoZoomSpeed;
							// After clamping, 0.001 is subtracted, so the value sits just under
							// the limit.
							_camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize, minOrthoZoom, maxOrthoZoom) - 0.001f;
						}
						else
						{
							// Perspective zoom
							_camera.fieldOfView += deltaDiag  * perspectiveZoomSpeed;
							_camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, minPerspectiveZoom, maxPerspectiveZoom) - 0.001f;
						}

						_camera.transform.position -= _camera.transform.TransformDirection((Vector3)((t0.position + t1.position - screen) * cameraSize / screen.y));

						ClampCameraPosition();
						
						// The visible extent changed, so the bounds used by LateUpdate must be
						// recomputed.
						CalculateMapBounds();
					}
				}
			}else{
				
				if( dragGesture != null  ) {
				
					// Same inertia as the touch path, keyed on the gesture's finger count.
					if(dragGesture.Fingers.Count < 1 && scrollVelocity != 0.0f)
					{
						float timeDelta = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
						
						float animationScroll = Mathf.Lerp(scrollVelocity, 0, timeDelta);
						_camera.transform.position += (Vector3)(-scrollDirection.normalized * (animationScroll * 0.05f) * Time.deltaTime);
			
						ClampCameraPosition();

						if(timeDelta >= 1){
							scrollVelocity	= 0;
						}
						
					}
					
					
					if(dragGesture.Fingers.Count > 0){
						
						// Single-finger scroll movement
						
						if(dragGesture.Fingers.Count == 1){
							if(dragGesture.Phase == ContinuousGesturePhase.Started){
								scrollVelocity	= 0;
							}
							else if(dragGesture.Phase == ContinuousGesturePhase.Updated)
							{
								Vector2 deltaPos = dragGesture.DeltaMove;
								
								float dX = (deltaPos.x * moveSensitivityX) * Time.deltaTime;
								dX = invertMoveX ? dX : dX *- 1;

								float dY = (deltaPos.y * moveSensitivityY) * Time.deltaTime;
								dY = invertMoveY ? dY : dY *- 1;
								
								_camera.transform.position += new Vector3(dX, dY, _camera.transform.position.z);
								
								ClampCameraPosition();
								
								scrollDirection		= dragGesture.DeltaMove.normalized;
								// Divides by the gesture's ElapsedTime rather than the frame time,
								// unlike the touch path.
								scrollVelocity		= dragGesture.DeltaMove.magnitude / dragGesture.ElapsedTime;
								
								// Cancel infinite scrolling if the scrolling isn't fast enough.
								if(scrollVelocity <= minimumScrollVelocity)
								{
									scrollVelocity	= 0;
								}
								
							}
							else if(dragGesture.Phase == ContinuousGesturePhase.Ended){
								timeTouchPhaseEnded	= Time.time;
							}
						}
						
						// Multi-finger non-scroll movement
	
						if( pinchGesture != null ) {

							// Read only while a drag gesture with fingers is stored, then cleared,
							// so each pinch event applies once.
							float deltaDiag = pinchGesture.Delta;
							
							if(_camera.orthographic){
								// Orthographic zoom
								_camera.orthographicSize += deltaDiag * orthoZoomSpeed;
								_camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize, minOrthoZoom, maxOrthoZoom) - 0.001f;
							}else{
								// Perspective zoom
								_camera.fieldOfView += deltaDiag  * perspectiveZoomSpeed;
								_camera.fieldOfView = Mathf.Clamp(_camera.fieldOfView, minPerspectiveZoom, maxPerspectiveZoom) - 0.001f;
							}
							
							CalculateMapBounds();

							pinchGesture = null;
						}
					}
				}


			}
		}
	}

	void OnDrag( DragGesture gesture )
	{
		
		// Keeps the latest drag gesture; nothing here clears it.
		dragGesture = gesture;

		Debug.Log(gesture.Phase);


	}

	void OnPinch( PinchGesture gesture )
	{
		pinchGesture = gesture;
		Debug.Log(gesture.Phase);
	}
	
	/// <summary>
	/// Orthographic: the half height is orthographicSize and the half width is that times aspect;
	/// e.g. size 5, aspect 1.6 and width 40 give a half width of 8, so x runs from −12 to 12.
	/// </summary>
	void CalculateMapBounds()
	{
		// Calculate the frustum extents for the camera
		
		if(_camera.orthographic)
		{
			verticalExtent = _camera.orthographicSize;
			horizontalExtent = verticalExtent * _camera.aspect;
			
			minX = horizontalExtent - mapWidth / 2.0f;
			maxX = mapWidth / 2.0f - horizontalExtent;
			
			minY = verticalExtent - mapHeight / 2.0f;
			maxY = mapHeight / 2.0f - verticalExtent;
		}
		else
		{
			float halfFOV = (_camera.fieldOfView * 0.5f) * Mathf.Deg2Rad;
			float aspect = _camera.aspect;
			
			// Visible height at the map plane is 2·tan(FOV/2)·distance; e.g. FOV 60 at distance 10
			// gives about 11.55.
			float height = 2.0f * Mathf.Tan(halfFOV) * perspectiveDistanceToMap;
			float width = height * aspect;
			
			verticalExtent = height * 0.5f;
			horizontalExtent = width * 0.5f;
			
			minX = horizontalExtent - mapWidth / 2.0f;
			maxX = mapWidth / 2.0f - horizontalExtent;
			
			minY = verticalExtent - mapHeight / 2.0f;				
			maxY = mapHeight / 2.0f - verticalExtent;
		}
	}

	/// <summary>
	/// Does not apply map bounds: it resets z to the start value and holds any locked axis;
	/// LateUpdate does the bounds clamping.
	/// </summary>
	private void ClampCameraPosition(){

		float mX = _camera.transform.position.x;
		float mY = _camera.transform.position.y;
		float mZ = initialPosition.z;

		
		if(disableXMove){
			mX = initialPosition.x;
		}

		if(disableYMove){
			mY = initialPosition.y;
		}

		_camera.transform.position = new Vector3(mX, mY, mZ);
	}
	
	void LateUpdate()
	{
		// Runs after every Update, so each frame ends inside the bounds, even when
		// updateZoomSensitivity is off.
		Vector3 pos = _camera.transform.position;
		pos.x = Mathf.Clamp(pos.x, minX, maxX);
		pos.y = Mathf.Clamp(pos.y, minY, maxY);
		
		_camera.transform.position = pos;
	}
	
	void OnDrawGizmos() {
		// Outlines the map rectangle at the origin.
		Gizmos.DrawWireCube( Vector3.zero, new Vector3( mapWidth, mapHeight, 0 ) );
	}
}
