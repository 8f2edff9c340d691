/*
 * Holds the settings for a fill-text popup bubble and shows it after each scene load. Awake
 * subscribes to the loading manager's static scene-loaded event, and each load schedules
 * EnableFillTextBubble after delay seconds. That method asks the popup manager for a bubble of
 * bubbleType and hands this object to it as its data. OnDestroy unsubscribes, so the static event
 * does not keep calling into a destroyed component.
 */
using UnityEngine;

public class FillTextBubbleData : MLPMapInteractableElementGeneric
{
    public MLPPopUpType bubbleType = MLPPopUpType.FillTextBubble;
    public GameObject nextTextBubble;
    public float timeToDissapear = -1;
    public float width = 1;
    public float height = 1;
    public string localizedTextKey;
    private MLPUIManager uiManager;
    public Sprite dialogCharacterSprite;
    public float delay = 0.1f;
    private float showNextLevelTimeDelay = 0.6f;

    /// <summary>
    /// Empty hook that subclasses override to adjust settings when the component is enabled.
    /// </summary>
    public virtual void OnEnable()
    {
    }
    void Awake()
    {
        MLPLoadingManager.OnSceneLoaded += HandleOnSceneLoaded;
    }

    void OnDestroy()
    {
        MLPLoadingManager.OnSceneLoaded -= HandleOnSceneLoaded;
    }
    
    public void HandleOnSceneLoaded(int scene)
    {
        this.Invoke("EnableFillTextBubble", this.delay);
    }

    public void EnableFillTextBubble()
    {
        uiManager = Singleton<MLPPopUpManager>.Instance.Show(bubbleType, false, false);
        
        // Show can return null, and then no bubble is initialised; otherwise the result is treated
        // as an MLPUIFillTextBubble and filled from this object.
        if (uiManager != null)
        {
            (uiManager as MLPUIFillTextBubble).InitTextBubble(this);
        }
    }

    public float ShowNextLevelTimeDelay
    {
        get { return showNextLevelTimeDelay; }
        set { showNextLevelTimeDelay = value; }
    }

    
}
