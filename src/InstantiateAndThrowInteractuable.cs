using UnityEngine;

public class InstantiateAndThrowInteractuable : InstantiateAndThrow
{

	/// <summary>
	/// 
	/// The mouse movements have to update the new position of the colliding object
	/// 
	/// </summary>
	public BoxCollider2D collider2d; 
	
	public void FixedUpdate()
	{
		Vector3 positionToMove =  Input.mousePosition;
		// Z is the camera-to-object depth, so ScreenToWorldPoint lands on this object's plane.
		positionToMove.z = this.transform.position.z - Camera.main.transform.position.z;
		positionToMove = Camera.main.ScreenToWorldPoint(positionToMove);
		// Keeps the collider's own local z.
		collider2d.transform.position = new Vector3(positionToMove.x, positionToMove.y, collider2d.transform.localPosition.z);
	}
}
