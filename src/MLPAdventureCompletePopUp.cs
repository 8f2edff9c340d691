/*
 * Plays the transition shown after an adventure ends. It shows either a grand finale prefab that
 * replaces the current map, or a train animation that covers the async load of the next
 * adventure's map. PreConfig fills static fields before the popup is enabled, and OnEnable runs
 * Init, which reads them. On the train path, the animator's "enter" state callback starts
 * Resources.LoadAsync. Update polls that request and then calls ChangeMap and LoadMapCoroutine,
 * followed by Finish, CloseTrain and DisableTrain on timers. The loading, mustChangeMap and
 * finished flags gate each step so it runs only after the one before it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MLPAdventureCompletePopUp : MLPUIManager
{
	protected const string GRAND_FINALE_RES_PATH = "Adventures/GrandFinale/";
	/// <summary>
	/// Static and set only through PreConfig; while it is false HasGrandFinale returns false, so
	/// the train path is taken.
	/// </summary>
	protected static bool AdventureCompleted = false;

	public Text AdventureCompleteText;
	public RectTransform TrainTransition;
	public Animator TrainAnimator;
	public MLPAnimatorController TrainAnimationGO;
	public string TrainAnimationName;
	public List<string> GrandFinaleToInstantiate;

	protected bool mustChangeMap;
	protected bool loading;
	protected bool finished;
	protected ResourceRequest req;

	public AudioClip TrainSound;

	/// <summary>
	/// A value of -1 means no target chapter was given, so the map manager's current chapter is
	/// used instead.
	/// </summary>
	protected static int ChapterToGo = -1;

	protected static int ZoneToGo = -1;

	protected static bool ShowAdventureCompleteText = true;

	public override void Init()
	{
		base.Init();

		loading = false;
		mustChangeMap = false;
		finished = false;
		req = null;

		int chapter = MLPAdventureCompletePopUp.ChapterToGo;
		// Example: ChapterToGo 3 gives currentChapter 2. A ChapterToGo of -1 or 0 makes this
		// negative, and it falls back to the current chapter below.
		int currentChapter = MLPAdventureCompletePopUp.ChapterToGo - 1;     //We want to get previous chapter so we can retrieve its finale

		if (chapter < 0)
		{
			chapter = Singleton<MLPMapUIManager>.Instance.CurrentChapter;
		}

		if (currentChapter < 0)
		{
			currentChapter = Singleton<MLPMapUIManager>.Instance.CurrentChapter;
		}

		// The finale test uses the previous chapter, while ShowGrandFinale receives the target
		// chapter and subtracts one itself, so both read the same finale entry.
		bool hasGrandFinale = HasGrandFinale(currentChapter);

		if (!hasGrandFinale)
		{
			ShowTrainAndLoadAdventure(chapter);
		}

		if (hasGrandFinale)
		{
			ShowGrandFinale(chapter);
		}
		else if (TrainSound != null)
		{
			Singleton<SoundManager>.Instance.Play(TrainSound);
		}

		int lastPlayedLevelId = Singleton<MLPPlayerManager>.Instance.GetLastPlayedLevelId();
		// Example: with 100 levels, levelCount is 99, so a last played level of 99 or higher
		// stores 1 in the end-game pref.
		int levelCount = MLPLevelManager.Instance.TotalLevels - 1;

		if (lastPlayedLevelId >= levelCount)
			PlayerPrefs.SetInt("must_show_end_game_pref", 1);
		else
			PlayerPrefs.SetInt("must_show_end_game_pref", 0);
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        Init();
    }

    private void Update()
	{
		// The && keeps req from being read before the animation callback assigns it, since loading
		// is set only together with req.
		if (loading && req.isDone)
		{
			// Cleared before ChangeMap because ChangeMap runs only while loading is false.
			loading = false;
			if (mustChangeMap)
			{
				ChangeMap();
			}

			// finished is normally still false at this point; LoadMapCoroutine sets it later and
			// calls Finish itself.
			if (finished)
			{
				Finish();
			}
		}
	}
    protected void ShowTrainAndLoadAdventure(int chapter)
    {
        if (TrainTransition != null)
        {
            TrainTransition.gameObject.SetActive(true);

            if (TrainAnimationGO == null)
            {
                // An existing controller in the scene is preferred; only when none is found is the
                // prefab at "UI/" + TrainAnimationName loaded and instantiated.
                TrainAnimationGO = FindObjectOfType<MLPAnimatorController>();

                if (TrainAnimationGO == null)   //if it is still null it means that it was not in the scene
                {
                    GameObject obj = Resources.Load<GameObject>("UI/" + TrainAnimationName);
                    TrainAnimationGO = Instantiate(obj).GetComponent<MLPAnimatorController>();
                }
            }

            if (TrainAnimationGO != null)
            {
                // Unsubscribed again in CloseTrain when the train closes.
                TrainAnimationGO.OnAnimationFinished += TrainAnimationGO_OnAnimationFinished;
                TrainAnimationGO.gameObject.SetActive(true);
                TrainAnimator = TrainAnimationGO.GetComponentInChildren<Animator>();
                if (TrainAnimator != null)
                {
                    TrainAnimator.SetTrigger("enter");
                }
            }
            if (AdventureCompleteText != null)
            {
                AdventureCompleteText.gameObject.SetActive(MLPAdventureCompletePopUp.ShowAdventureCompleteText);
                // Reset so that a false value from PreConfig hides the text for this one showing
                // only.
                MLPAdventureCompletePopUp.ShowAdventureCompleteText = true;
            }
        }
    }

    private void TrainAnimationGO_OnAnimationFinished(MLPAnimatorCallbackReceiver arg1, Animator arg2, AnimatorStateInfo arg3, int arg4)
    {
        // Only the end of the "enter" state starts loading; the end of any other state, including
        // "loading", is ignored.
        bool stateEnter = arg3.IsName("enter");
        bool stateLoading = arg3.IsName("loading");

        if (stateEnter)
        {
            int chapter = ChapterToGo < 0 ? Singleton<MLPMapUIManager>.Instance.CurrentChapter : ChapterToGo;
            MLPAdventureData adventureInfo = MLPLevelManager.Instance.GetAdventureInfo(chapter);
            if (adventureInfo != null && !string.IsNullOrEmpty(adventureInfo.GetAdventurePath()))
            {
                // Loaded asynchronously while the train covers the screen, and Update polls req
                // until it is done.
                req = Resources.LoadAsync(adventureInfo.GetAdventurePath(), typeof(MLPMapScroll));
                loading = true;
                mustChangeMap = true;
                finished = false;
            }
        }
    }

    protected void ChangeMap()
	{
		if (!loading && mustChangeMap)
		{
			mustChangeMap = false;

			int chapter = MLPAdventureCompletePopUp.ChapterToGo;
			int zoneToGo = MLPAdventureCompletePopUp.ZoneToGo;

			if (chapter < 0)
			{
				chapter = Singleton<MLPMapUIManager>.Instance.CurrentChapter;
			}

			if (zoneToGo < 0)
			{
				zoneToGo = 0;
			}

			// req.asset is cast with as, so a loaded asset that is not an MLPMapScroll is passed
			// on as null.
			StartCoroutine(LoadMapCoroutine(chapter, zoneToGo, (req.asset as MLPMapScroll)));

			// Reset so that a later popup shown without PreConfig falls back to the current
			// chapter.
			MLPAdventureCompletePopUp.ChapterToGo = -1;
		}
	}

	protected IEnumerator LoadMapCoroutine(int chapter, int zoneToGo, MLPMapScroll loadedMap)
	{
		Singleton<MLPMapUIManager>.Instance.LoadMapAndGoToZone(chapter, zoneToGo, false, loadedMap);
		
		// Waits one second after the map is loaded before the exit animation starts.
		yield return new WaitForSeconds(1.0f);

        finished = true;
		Finish();
	}

	protected void Finish()
	{
		if (!loading && finished)
		{
			if (TrainAnimator != null)
			{
				TrainAnimator.SetTrigger("exit");
			}
			// CloseTrain runs two seconds after the exit trigger, which gives the exit animation
			// time to play.
			Invoke("CloseTrain", 2.0f);
		}
	}

	protected void CloseTrain()
	{
		if (TrainAnimationGO != null)
		{
			TrainAnimationGO.OnAnimationFinished -= TrainAnimationGO_OnAnimationFinished;
			// The train object is deactivated one second later, after the popup has already
			// closed.
			Invoke("DisableTrain", 1.0f);
		}
		ClosePopUp();
		Dismiss(true);
		// Frees assets that nothing references any more, such as the map that was replaced.
		Resources.UnloadUnusedAssets();
	}

    protected void DisableTrain()
    {
        if (TrainAnimationGO != null)
        {
            TrainAnimationGO.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An adventure was completed, so we delete the current map to instantiate a grand finale
    /// </summary>
    public void ShowGrandFinale(int nextAdventureID)
    {
        Transform grandFinale = CalculateActualGrandFinale(nextAdventureID);

        if (grandFinale != null)
        {
            Singleton<MLPMapUIManager>.Instance.DeleteCurrentMap();
            GameObject finaleGameObject = Instantiate(grandFinale).gameObject;
            finaleGameObject.SetActive(true);
        }
        else
        {
            Debug.LogWarning("There is no grand finale for adventure " + nextAdventureID);
        }

    }

    /// <summary>
    /// Returns the transform GrandFinale for specific nextAdventureId, that is, the finale of the previous adventure
    /// </summary>
    public Transform CalculateActualGrandFinale(int nextAdventureID)
    {
        int finaleToShowID = nextAdventureID - 1;

        Transform finale = null;

        if (HasGrandFinale(finaleToShowID))
        {
            // HasGrandFinale has already checked that this index lies within the list.
            string finaleToInstantiate = GrandFinaleToInstantiate[finaleToShowID];
            if (!string.IsNullOrEmpty(finaleToInstantiate))
            {
                finale = Resources.Load<Transform>(GRAND_FINALE_RES_PATH + finaleToInstantiate);
            }
        }

        return finale;
    }

    /// <summary>
    /// Returns if specific adventure has grand finale
    /// </summary>
    public bool HasGrandFinale(int adventureID)
    {
        if (!AdventureCompleted)
            return false;

        bool hasGrandFinale = false;

        int finaleToShowID = adventureID;

        // A negative or out-of-range id, or an empty entry, means there is no finale.
        if (GrandFinaleToInstantiate.Count > finaleToShowID && finaleToShowID >= 0)
        {
            hasGrandFinale = !string.IsNullOrEmpty(GrandFinaleToInstantiate[finaleToShowID]);
        }

        return hasGrandFinale;
    }

    public static void PreConfig(int chapterToGo, int zoneToGo, bool showAdventureCompleteText, bool adventureCompleted)
	{
        // Must be called before the popup is enabled, because Init reads these static values from
        // OnEnable.
        ChapterToGo = chapterToGo;
		ZoneToGo = zoneToGo;
		ShowAdventureCompleteText = showAdventureCompleteText;
		AdventureCompleted = adventureCompleted;
    }
}
