using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the party time text and voice when a level is completed, then closes itself after a while.
/// </summary>
public class MLPLevelCompleteExtraActions : MLPUIManager
{
    public Image        PartyTimeTextImage;
    public float        TimeInScreen = 3f;
    protected string partyTimeKey = "Party-Time";

    protected override void OnEnable ()
    {
        // Init runs before base.OnEnable, so the voice and the close timer start on every enable.
        Init ();

        base.OnEnable ();
    }

    public override void Init ()
    {
        if (PartyTimeTextImage != null)
        {
            PartyTimeTextImage.overrideSprite = Singleton<MLPSpriteProvider>.Instance.GetAtlasSprite (SpriteAtlas.PartyText, partyTimeKey);
        }

        // Init Base
        base.Init ();

        Singleton<MLPVoiceManager>.Instance.PlayVoice("Party_Time", MLPVoiceType.InGame);

        // ClosePopUp is invoked by name after TimeInScreen seconds (3 by default).
        Invoke ("ClosePopUp", TimeInScreen);
    }

    protected override MLPPopUpType GetPortraitType ()
    {
        return MLPPopUpType.LevelCompleteExtraActions;
    }

    protected override MLPPopUpType GetLandscapeType()
    {
        // One popup type serves both orientations.
        return MLPPopUpType.LevelCompleteExtraActions;
    }
}
