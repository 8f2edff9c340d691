/*
 * Moves a trail effect between two UI elements, mapped into game-camera world space. It travels in
 * a straight eased line or along a randomized Bezier curve. On arrival it fires
 * FinishMoveToTarget, and the object is destroyed about a second later. Init must run first: it
 * sets the endpoints and the curve and then starts the flight at once, playing the optional spawn
 * sound.
 */
using System;
using UnityEngine;

public class MLPHudParticleTrail : MonoBehaviour
{
	public Vector2 durationRange;

	public Vector2 firstPointOffset;

	public Vector2 secondPointOffset;

	public bool linearMovement = true;

	public float speed = 1f;

	public float duration = 1.5f;

	protected Vector3 source;

	protected Vector3 target;

	protected bool actived;

	protected BezierCurve movementCurve;

	protected float movementProgress;

	private float lerpTime = 1f;

	private float currentLerpTime;

	private float index;

	public GameObject trail;

	public Action FinishMoveToTarget;

	public AudioClip SpawnSound;

	public void Init(RectTransform _source, RectTransform _target)
	{
		// Each UI position is converted to viewport coordinates and then into game-camera world
		// space. Both endpoints get z = camera z + 10, so the trail moves in a plane parallel to
		// the camera.
		Vector3 vector = MLPGameManager.Instance.UICamera.WorldToViewportPoint(_source.transform.position);
		Vector3 vector2 = MLPGameManager.Instance.GameCamera.ViewportToWorldPoint(vector);
		Vector3 vector3 = MLPGameManager.Instance.UICamera.WorldToViewportPoint(_target.transform.position);
		Vector3 vector4 = MLPGameManager.Instance.GameCamera.ViewportToWorldPoint(vector3);
		this.source = new Vector3(vector2.x, vector2.y, MLPGameManager.Instance.GameCamera.transform.position.z + 10f);
		this.target = new Vector3(vector4.x, vector4.y, MLPGameManager.Instance.GameCamera.transform.position.z + 10f);
		if (!this.linearMovement)
		{
			this.movementCurve = base.GetComponent<BezierCurve>();
			this.movementCurve.points[0] = this.source;
			// The control points are the source, a randomly offset point down-left of it, a point
			// one unit up-left of that, and the target.
			this.movementCurve.points[1] = new Vector3(this.source.x - UnityEngine.Random.Range(this.firstPointOffset.x, this.firstPointOffset.y), this.source.y - UnityEngine.Random.Range(this.secondPointOffset.x, this.secondPointOffset.y), this.source.z);
			this.movementCurve.points[2] = new Vector3(this.movementCurve.points[1].x - 1f, this.movementCurve.points[1].y + 1f, this.source.z);
			this.movementCurve.points[3] = this.target;
			this.movementProgress = 0f;
			// The curve duration is drawn again for each trail, within durationRange.
			this.duration = UnityEngine.Random.Range(this.durationRange.x, this.durationRange.y);
		}
		base.transform.position = this.source;
		this.Activate();
	}

	private void Activate()
	{
		base.gameObject.SetActive(true);
		this.actived = true;
		this.PlaySpawnSound();
	}

	private void OnDestroy()
	{
		this.actived = false;
	}

	private void Update()
	{
		if (this.actived)
		{
			// In linear mode, speed is the flight time in seconds.
			this.lerpTime = this.speed;
			Vector3 position = base.transform.position;
			if (Vector3.Distance(position, this.target) > 0.2f)
			{
				if (this.linearMovement)
				{
					this.currentLerpTime += Time.deltaTime;
					this.currentLerpTime = ((this.currentLerpTime <= this.lerpTime) ? this.currentLerpTime : this.lerpTime);
					float t = this.currentLerpTime / this.lerpTime;
					// Ease-in. At half the flight time, t is about 0.29, so the trail speeds up as
					// it nears the target.
					t = 1f - Mathf.Cos(t * 3.14159274f * 0.5f);
					this.index += Time.deltaTime;
					base.transform.position = Vector3.Lerp(this.source, this.target, t);
				}
				else
				{
					this.currentLerpTime += Time.deltaTime;
					this.currentLerpTime = ((this.currentLerpTime <= this.lerpTime) ? this.currentLerpTime : this.lerpTime);
					// For example, a duration of 1.5 advances progress by about 0.67 per second,
					// clamped at 1.
					this.movementProgress += Time.deltaTime / this.duration;
					if (this.movementProgress > 1f)
					{
						this.movementProgress = 1f;
					}
					Vector3 localPosition = this.movementCurve.GetPoint(this.movementProgress);
					base.transform.localPosition = localPosition;
				}
			}
			else
			{
				if (this.FinishMoveToTarget != null)
				{
					this.FinishMoveToTarget();
				}
				this.actived = false;
			}
		}
		else
		{
			base.Invoke("DestroyParticle", 1f);
		}
	}

	protected void DestroyParticle()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected void PlaySpawnSound()
	{
		if (this.SpawnSound != null)
		{
			Singleton<SoundManager>.Instance.Play(this.SpawnSound);
		}
	}
}
