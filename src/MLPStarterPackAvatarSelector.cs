/*
 * Lets the player step through a list of starter-pack avatar prefabs and shows the chosen one.
 * Init loads an image set from Resources at SetPath combined with SetName, fills Avatars with one
 * RectTransform per id in the set, selects index 0 and builds the display. SelectNextAvatar and
 * SelectPrevAvatar move the index, wrapping around when IsInfiniteSelector is set. The matching
 * border and sprite come from the avatar manager using the same index. isBlocked is set while
 * UpdateAvatarCoroutine rebuilds the display, so presses during a rebuild are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MLPStarterPackAvatarSelector : MonoBehaviour {
    public RectTransform AvatarContainer;
    public string SetPath = "StarterPack";
    public string SetName = "MLPUIStarterPackAvatarImageSet";
    public bool IsInfiniteSelector = true;
    public Image SampleAvatar;
    public Image SampleBorder;

    [HideInInspector]
    public RectTransform CurrentAvatar {
        get; protected set;
    }
    [HideInInspector]
    public int CurrentAvatarIndex {
        get; protected set;
    }
    [HideInInspector]
    public Sprite CurrentAvatarSprite;
    [HideInInspector]
    public Sprite CurrentAvatarBorder;

    public MLPUIStarterPackAvatarImageSet AvatarSet;
    protected List<RectTransform> Avatars;
    protected bool isBlocked;

    public void Init()
    {
        string setPath = PathUtils.Combine(SetPath, SetName);
        AvatarSet = (MLPUIStarterPackAvatarImageSet)Resources.Load(setPath, typeof(MLPUIStarterPackAvatarImageSet));
        
        CurrentAvatarIndex = 0;
        
        LoadAvatars();
        SelectAvatar(CurrentAvatarIndex);

        // isBlocked is cleared before the first UpdateAvatar so that the initial build can start.
        isBlocked = false;

        UpdateAvatar();
    }

    public void UpdateAvatar()
    {
        // Nothing happens while a rebuild is in progress, so a second request does not start a
        // parallel rebuild.
        if (AvatarContainer != null && !isBlocked) {
            isBlocked = true;
            StartCoroutine(UpdateAvatarCoroutine());
        }
    }

    public IEnumerator UpdateAvatarCoroutine()
    {
        // The steps are spread over separate frames. The sample images change 0.2 seconds after
        // the new copy becomes active, and the block is lifted only at the end.
        yield return new WaitForEndOfFrame();
        CleanAvatarContainer();
        yield return new WaitForEndOfFrame();

        // The prefab held in Avatars is instantiated rather than reparented, so it stays available
        // for later selections.
        RectTransform avatarInstance = (RectTransform)GameObject.Instantiate(CurrentAvatar);
        yield return new WaitForEndOfFrame();

        avatarInstance.SetParent(AvatarContainer);

        avatarInstance.transform.localScale = Vector3.one;
        avatarInstance.transform.localPosition = Vector3.zero;
        // With zero offsets, the copy fills the area its anchors define inside the container.
        avatarInstance.offsetMax = Vector2.zero;
        avatarInstance.offsetMin = Vector2.zero;

        yield return new WaitForEndOfFrame();
        avatarInstance.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        if(SampleAvatar != null) {
            SampleAvatar.overrideSprite = CurrentAvatarSprite;
        }
        if (SampleBorder != null) {
            SampleBorder.overrideSprite = CurrentAvatarBorder;
        }

        yield return new WaitForEndOfFrame();
        isBlocked = false;

        yield return null;
    }

    /// <summary>
    /// Does the same build as the coroutine in one frame, with no delays and no sample image
    /// update. It clears isBlocked without ever setting it.
    /// </summary>
    public void UpdateAvatarMethod()
    {
        CleanAvatarContainer();

        RectTransform avatarInstance = (RectTransform)GameObject.Instantiate(CurrentAvatar);
        
        avatarInstance.SetParent(AvatarContainer);

        avatarInstance.transform.localScale = Vector3.one;
        avatarInstance.transform.localPosition = Vector3.zero;
        avatarInstance.offsetMax = Vector2.zero;
        avatarInstance.offsetMin = Vector2.zero;

        avatarInstance.gameObject.SetActive(true);
        
        isBlocked = false;
    }

    public void SelectNextAvatar()
    {
        if (!isBlocked) {
            int avatarIndex = CurrentAvatarIndex;
            avatarIndex++;

            // For example, with 5 avatars, stepping forward from index 4 gives 5, which wraps to
            // 0. Without wrapping, SelectAvatar ignores the out-of-range index, so the selection
            // stays on the last avatar.
            if (IsInfiniteSelector && Avatars != null && avatarIndex >= Avatars.Count) {
                avatarIndex = 0;
            }

            SelectAvatar(avatarIndex);
            UpdateAvatar();
        }
    }

    public void SelectPrevAvatar()
    {
        if (!isBlocked) {
            int avatarIndex = CurrentAvatarIndex;
            avatarIndex--;

            // For example, with 5 avatars, stepping back from 0 gives -1, which becomes 4.
            if (IsInfiniteSelector && Avatars != null && avatarIndex < 0) {
                avatarIndex = Avatars.Count - 1;
            }

            SelectAvatar(avatarIndex);
            UpdateAvatar();
        }
    }

    /// <summary>
    /// The border number is the avatar index itself, the same index SelectAvatar passes to
    /// GetAvatarBorder.
    /// </summary>
    public int GetBorderNum()
    {
        return CurrentAvatarIndex;
    }

    protected void LoadAvatars() {
        Avatars = new List<RectTransform>();

        // The order of the ids in the set sets the avatar indexes used for selection and border
        // lookup.
        List<string> ids = AvatarSet.GetIds();

        foreach (string id in ids) {
            RectTransform avatar = AvatarSet.GetAvatar(id);
            Avatars.Add(avatar);
        }
    }

    protected void SelectAvatar(int avatarIndex) {
        if (Avatars != null) {
            // An out-of-range index is ignored, leaving the current avatar, sprite, border and
            // index unchanged.
            if(avatarIndex >= 0 && avatarIndex < Avatars.Count) {
                CurrentAvatar = Avatars[avatarIndex];
                CurrentAvatarBorder = Singleton<MLPAvatarManager>.Instance.GetAvatarBorder(avatarIndex, false, true);
                CurrentAvatarSprite = Singleton<MLPAvatarManager>.Instance.GetAvatarSprite(avatarIndex);
                CurrentAvatarIndex = avatarIndex;
            }
        }
    }

    protected void CleanAvatarContainer()
    {
        if (AvatarContainer != null)
        {
            for (int i = 0, count = AvatarContainer.childCount; i < count; i++)
            {
                Destroy(AvatarContainer.GetChild(0).gameObject);
            }
        }
    }
    
}
