/*
 * Base behaviour for a timed power-up. StartPowerUpEffects blocks tile input, marks the power-up
 * running, takes a stability lock, plays its sound and raises the use events. It then schedules
 * the highlight, the camera shake and DoPowerUp with Invoke calls that name the methods as
 * strings. DoPowerUp schedules DoDestroyAndFinish, which releases the lock, raises the finish
 * event, restores input and destroys the effect, the particle and this object. CancelUsingPowerUp
 * raises its own event and destroys these objects directly. Subclasses change the behaviour by
 * overriding the virtual steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasicPowerUp : MonoBehaviour
{
    /// <summary>
    /// These events are static, so each listener hears every instance, and the instance is passed
    /// as the argument.
    /// </summary>
    public static event Action<BasicPowerUp> OnUsingAnyPowerUp;
    public static event Action<BasicPowerUp> OnStartUsingAnyPowerUp;
    public static event Action<BasicPowerUp> OnCancelUsingAnyPowerUp;
    public static event Action<BasicPowerUp> OnFinishUsingPowerUp;
    public static event Action<BasicPowerUp> OnUsingPowerUp;

    public string id;

    public string nameSingularKey;

    public string namePluralKey;

    public string descriptionKey;

    public string iconName;

    public AudioClip PowerUpSound;

    public GameObject PowerUpFxPrefab;

    public float TimeToDoPowerUp = 1.0f;
    public float TimeToDestroy = 3.0f;
    /// <summary>
    /// True from ActuallyUsingPowerUp until FinishUsingPowerUp.
    /// </summary>
    public bool IsRunning
    {
        get { return isRunning; }
        protected set { isRunning = value; }
    }

    public float TimeToStartShake = 1.0f;
    public float TimeToStartHighlight = 1.0f;
    public float delayAfterDestroyEffect = 0.5f;
    protected Transform effectPosition;

    protected GameObject effectInstance;
    protected GameObject particleInstance;

    protected Vector3 originalCameraPosition;
    public float shakeDuration;
    public float shakeMagnitude;

    [HideInInspector]
    public List<DefaultTile> affectedTiles;

    private bool isRunning;
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Only subscribes the orientation handler and announces the start; running state and input
    /// blocking begin in StartPowerUpEffects.
    /// </summary>
    public virtual void StartUsingPowerUP()
    {
        Singleton<GM3OrientationManager>.Instance.OnOrientationChanged += HandlOnOrientationChanged;
        if (OnStartUsingAnyPowerUp != null)
        {
            OnStartUsingAnyPowerUp(this);
        }
    }

    /// <summary>
    /// Reverses ActuallyUsingPowerUp and StartPowerUpEffects: DecreaseLock balances the
    /// IncreaseLock there, and input disabled there is re-enabled here.
    /// </summary>
    protected virtual void FinishUsingPowerUp()
    {
        IsRunning = false;
        Singleton<StabilityChecker>.Instance.DecreaseLock();
        if (OnFinishUsingPowerUp != null)
        {
            OnFinishUsingPowerUp(this);
        }
        AbstractTileInput.Instance.EnableInput();
    }

    public virtual void ActuallyUsingPowerUp()
    {
        IsRunning = true;
        Singleton<StabilityChecker>.Instance.IncreaseLock();
        if (PowerUpSound != null)
        {
            Singleton<SoundManager>.Instance.Play(PowerUpSound);
        }
        if (OnUsingPowerUp != null)
        {
            OnUsingPowerUp(this);
        }
        if (OnUsingAnyPowerUp != null)
        {
            OnUsingAnyPowerUp(this);
        }
    }

    public virtual bool CanBeUsed()
    {
        return true;
    }

    public virtual void CancelUsingPowerUp()
    {
        if (OnCancelUsingAnyPowerUp != null)
        {
            OnCancelUsingAnyPowerUp(this);
        }
        DoDestroy();
    }

    public virtual void HighlightPowerUp()
    {
    }

    /// <summary>
    /// With the defaults, highlight, shake and DoPowerUp all fire 1 s after this call, and
    /// destruction follows 3 s later, at 4 s. Because Invoke uses method names as strings, renaming
    /// those methods stops them from being called.
    /// </summary>
    public virtual void StartPowerUpEffects(bool flip = false)
    {
        AbstractTileInput.Instance.DisableInput();
        ActuallyUsingPowerUp();

        Invoke("HighlightPowerUp", TimeToStartHighlight);

        if (PowerUpFxPrefab && effectPosition)
        {
            SpawnEffect(effectPosition.position, PowerUpFxPrefab, flip);
        }

        Invoke("StartShake", TimeToStartShake);
        Invoke("DoPowerUp", TimeToDoPowerUp);
    }

    protected virtual void SpawnEffect(Vector3 initPosition, GameObject prefab, bool flip)
    {
        effectInstance = (GameObject)Instantiate(prefab);

        if (flip)
        {
            effectInstance.transform.rotation = new Quaternion(0, 180, 0, 0);
        }
        else
        {
            effectInstance.transform.rotation = Quaternion.identity;
        }

        effectInstance.transform.position = initPosition;

        // Keeps the spawned x, takes y from effectPosition and fixes z at -11.
        Vector3 position = new Vector3(effectInstance.transform.position.x, effectPosition.transform.position.y, -11f);
        effectInstance.transform.position = position;
    }

    protected virtual void SpawnParticle()
    {
    }

    protected virtual void DoPowerUp()
    {
        SpawnParticle();
        Invoke("DoDestroyAndFinish", TimeToDestroy);
    }

    protected virtual void DoDestroy()
    {
        Destroy(effectInstance);
        Destroy(particleInstance);

        Destroy(gameObject);
    }

    protected virtual void DoDestroyAndFinish()
    {
        FinishUsingPowerUp();

        DoDestroy();
    }

    protected virtual void OnDestroy()
    {
    }

    protected void StartShake()
    {
        originalCameraPosition = Camera.main.transform.position;
        StartCoroutine("Shake");
    }

    /// <summary>
    /// Up to 75% of shakeDuration the damper is 1. After that it falls linearly: at 87.5%,
    /// 4*0.875-3=0.5 gives a damper of 0.5, and at 100% it is 0. If shakeDuration is 0, the loop is
    /// skipped.
    /// </summary>
    private IEnumerator Shake()
    {
        float elapsed = 0.0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < shakeDuration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / shakeDuration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            // Each offset lies within plus or minus shakeMagnitude times the damper, and z is left
            // unchanged.
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= shakeMagnitude * damper;
            y *= shakeMagnitude * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }
        // Puts the camera back at the position read when the coroutine began.
        Camera.main.transform.position = originalCamPos;
    }

    protected virtual void HandlOnOrientationChanged(GM3ScreenOrientation newOrientation)
    {
        // Restores x and y from the value StartShake stored and keeps the current z. Before
        // StartShake has run, that field is still the zero vector.
        Camera.main.transform.position = new Vector3(originalCameraPosition.x, originalCameraPosition.y, Camera.main.transform.position.z);
    }
}
