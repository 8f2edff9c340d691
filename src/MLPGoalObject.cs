/*
 * Flies a copy of a destroyed tile's sprite from the board to a HUD goal point, then plays a
 * sound, fires FinishMoveToTarget and destroys itself. Init sets the start and end points and, for
 * curved movement, the Bezier control points. Activate starts the flight, either at once or after
 * the tile's destroy effect. Update then moves the object each frame until it is within 0.2 units
 * of the target. Rescue tiles get a bubble, their own duration range and their own sounds.
 */
using System;
using UnityEngine;

public class MLPGoalObject : MonoBehaviour
{
	public Vector2 durationRange;

	public Vector2 durationBubbleRange;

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

	public SpriteRenderer sprite;

	public GameObject bubble;

	public GameObject trail;

	public Action FinishMoveToTarget;

	public AudioClip SpawnSound;

	public AudioClip NormalTileSound;

	public AudioClip RescueTileSound;

	protected bool isRescuable;

	/// <summary>
	/// The sprite is taken from the tile's first child when that child has a SpriteRenderer, and
	/// falls back to _sprite otherwise.
	/// </summary>
	public void Init(DefaultTile _sourceTile, Vector3 _target, Sprite _sprite)
	{
		this.isRescuable = (_sourceTile is RescueTile);
		if (this.sprite != null)
		{
			SpriteRenderer component = _sourceTile.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
			if (component != null)
			{
				this.sprite.sprite = component.sprite;
			}
			else
			{
				this.sprite.sprite = _sprite;
			}
			if (this.bubble != null && this.isRescuable)
			{
				this.bubble.gameObject.SetActive(true);
			}
		}
		GameObject gameObject = _sourceTile.gameObject;
		Vector3 position = gameObject.transform.position;
		// The UI target is mapped through viewport space into the game camera's world space, so
		// both endpoints share one coordinate system.
		Vector3 vector = MLPGameManager.Instance.UICamera.WorldToViewportPoint(_target);
		Debug.Log("------ Target UI VIEWPORT: " + vector);
		Vector3 vector2 = MLPGameManager.Instance.GameCamera.ViewportToWorldPoint(vector);
		Debug.Log("------ Target UI WORLD: " + vector2);
		// The start is placed 10 units in front of the game camera on its z axis. The target keeps
		// this object's own z.
		this.source = new Vector3(position.x, position.y, MLPGameManager.Instance.GameCamera.transform.position.z + 10f);
		this.target = new Vector3(vector2.x, vector2.y, base.gameObject.transform.position.z);
		if (!this.linearMovement)
		{
			this.movementCurve = base.GetComponent<BezierCurve>();
			// The curve runs from the tile, through a point pushed down and left by random
			// offsets, then one unit up-left of that point, and ends at the target.
			this.movementCurve.points[0] = this.source;
			this.movementCurve.points[1] = new Vector3(this.source.x - UnityEngine.Random.Range(this.firstPointOffset.x, this.firstPointOffset.y), this.source.y - UnityEngine.Random.Range(this.secondPointOffset.x, this.secondPointOffset.y), this.source.z);
			this.movementCurve.points[2] = new Vector3(this.movementCurve.points[1].x - 1f, this.movementCurve.points[1].y + 1f, this.source.z);
			this.movementCurve.points[3] = this.target;
			this.movementProgress = 0f;
			if (this.isRescuable)
			{
				this.duration = UnityEngine.Random.Range(this.durationBubbleRange.x, this.durationBubbleRange.y);
			}
			else
			{
				this.duration = UnityEngine.Random.Range(this.durationRange.x, this.durationRange.y);
			}
		}
		base.transform.position = this.source;
		// Waiting out the destroy effect keeps the flying copy from appearing while the tile is
		// still breaking up.
		if (_sourceTile.destroyEffect != null && _sourceTile.destroyEffect.destroyDuration > 0f)
		{
			base.Invoke("Activate", _sourceTile.destroyEffect.destroyDuration);
		}
		else
		{
			this.Activate();
		}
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
		// Whenever actived is false, the else branch destroys the object. After arrival this
		// happens on the next frame.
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
					// Ease-in curve. With speed 1 and 0.5 s elapsed, t = 0.5, which becomes 1 -
					// cos(π/4) ≈ 0.29.
					t = 1f - Mathf.Cos(t * 3.14159274f * 0.5f);
					this.index += Time.deltaTime;
					base.transform.position = Vector3.Lerp(this.source, this.target, t);
				}
				else
				{
					this.currentLerpTime += Time.deltaTime;
					this.currentLerpTime = ((this.currentLerpTime <= this.lerpTime) ? this.currentLerpTime : this.lerpTime);
					// With a duration of 2, progress grows by 0.5 each second and is clamped at 1
					// (the curve's end).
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
				this.PlayFinishSound();
				if (this.FinishMoveToTarget != null)
				{
					this.FinishMoveToTarget();
				}
				this.actived = false;
				this.sprite.gameObject.SetActive(false);
			}
		}
		else
		{
			if (this.trail != null)
			{
				this.trail.SetActive(false);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	protected void PlaySpawnSound()
	{
		if (this.isRescuable && this.SpawnSound != null)
		{
			Singleton<SoundManager>.Instance.Play(this.SpawnSound);
		}
	}

	/// <summary>
	/// A rescue tile with no RescueTileSound falls back to NormalTileSound.
	/// </summary>
	protected void PlayFinishSound()
	{
		if (this.isRescuable && this.RescueTileSound != null)
		{
			Singleton<SoundManager>.Instance.Play(this.RescueTileSound);
		}
		else if (this.NormalTileSound != null)
		{
			Singleton<SoundManager>.Instance.Play(this.NormalTileSound);
		}
	}
}
