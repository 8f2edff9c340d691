/*
 * Drives a loading overlay that survives scene loads. StartLoading picks a localized loading-text
 * sprite, activates the object and fires the animator's "In" trigger. Stop fires "Out" and hides
 * the object when the animation callback runs, or at once when no Animator is found. The Animator
 * is looked up lazily at each entry point.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPUILoadingScreen : MLPAnimatorCallbackReceiver {
    protected string LOADING_KEY = "UI_LOADING";
    protected string LOADING_TEXT_PATH = "UI/Loading Texts/";
    protected string LOADING_TEXT_DEFAULT_PATH = "UI/Loading Texts/ui_loading_en";
    
    public Animator animator;

	public Image LoadingTextImage;
	
    void OnEnable()
    {
    }
    
    void Awake()
    {
        // Keeps this object alive when scenes change, so the same screen can cover later loads.
        DontDestroyOnLoad(this);
        GetAnimator();
    }
    
    void  OnDisable ()
    {
    
    }
    
    public virtual void StartLoading()
    {
        Debug.Log("Starting Loading Screen");
        GetAnimator();
        GetLoadingText();
        gameObject.SetActive(true);
        if(animator != null) {
            animator.enabled = true;
            animator.SetTrigger("In");
        }
    }

    /// <summary>
    /// Only logs the value; progress is a fraction, so 0.5 prints "Loading... 50%".
    /// </summary>
    public virtual void UpdateLoadingState(float progress)
    {
        Debug.Log("Loading... " + progress * 100f + "%");
    }

    public virtual void Stop()
    {
        Debug.Log("Stop Loading Screen");
        GetAnimator();
        if(animator != null) {
            animator.SetTrigger("Out");
            AnimationFinishedCallback = (receiver) => {
                Hide();
            };
        } else {
            Hide();
        }
    }
    protected void UpdatePosition() {
        // Camera.main must exist; the screen is then placed 12 units along world z from the
        // camera.
        transform.position = Camera.main.transform.position;
        transform.position += new Vector3(0, 0, 12f);
    }
    protected void Hide() {
        Debug.Log("Stop Loading Screen");
        GetAnimator();
        if(animator != null) {
            // Disabling the animator pairs with StartLoading re-enabling it before the next "In"
            // trigger.
            animator.enabled = false;
        }
        gameObject.SetActive(false);
    }
    protected void GetLoadingText() {
		Debug.Log("[MLPUILoadingScreen] GetLoadingText");
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(Singleton<MLPPlayerManager>.Instance.GetCurrentSystemLanguage());
		Debug.Log("[MLPUILoadingScreen] GetLoadingText");
        // The localized UI_LOADING value names the sprite file in the loading-texts resource
        // folder. If that sprite fails to load, the default sprite is tried; if both fail, the
        // image keeps its current sprite.
        string path = LOADING_TEXT_PATH + SmartLocalization.LanguageManager.Instance.GetTextValue(LOADING_KEY);
        Debug.Log("[MLPUILoadingScreen] GetLoadingText path: " + path);
        Sprite image = Resources.Load<Sprite>(path);
        if(image == null) {
            image = Resources.Load<Sprite>(LOADING_TEXT_DEFAULT_PATH);
        }
		if(LoadingTextImage != null && image != null) {
            LoadingTextImage.overrideSprite = image;
        }
    }
    protected void GetAnimator() {
        // Searches only while no Animator is set, and takes the first one found on this
        // GameObject.
        if(animator == null) {
            Animator[] animators = GetComponents<Animator>();
            if(animators != null && animators.Length > 0) {
                animator = animators[0];
            }
        }
    }
}
