using System.Collections;
using UnityEngine;

/// <summary>
/// The adventure map's camera: scrolls the map and moves to a base.
/// </summary>
public class TouchCamera2 : MonoBehaviour
{
	/// <summary>
	/// The player may scroll the map.
	/// </summary>
	public bool enableScroll = true;

	/// <summary>
	/// Time the camera takes to move to a focused object, in seconds.
	/// </summary>
	public float focusTime = 0.5f;

	/// <summary>
	/// Moves the camera, in focusTime, over the transform.
	/// </summary>
	public void FocusOnTransform(Transform target)
	{
		if (target != null)
		{
			StopAllCoroutines();
			StartCoroutine(FocusCoroutine(target.position));
		}
	}

	/// <summary>
	/// Puts the camera over the position at once.
	/// </summary>
	public void TeleportTo(Vector3 position)
	{
		StopAllCoroutines();
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}

	protected IEnumerator FocusCoroutine(Vector3 target)
	{
		Vector3 start = transform.position;
		Vector3 end = new Vector3(target.x, target.y, start.z);
		float time = 0f;

		while (time < focusTime)
		{
			time += Time.deltaTime;
			transform.position = Vector3.Lerp(start, end, time / focusTime);
			yield return null;
		}

		transform.position = end;
	}
}
