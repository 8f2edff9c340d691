/*
 * Shows one day slot of a daily challenge strip: its sprite, tick, bottom part and, when asked, a
 * coin particle. Init counts a day as done when Day >= actualDay, but ChangeState uses Day >
 * actualDay. With Day 3 and actualDay 3, Init shows the enabled sprite with the tick hidden, while
 * ChangeState shows the disabled sprite with the tick visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MLPDailyChallengeElementController : MonoBehaviour {
    public Image Element;
    public Sprite EnabledSprite, DisabledSprite;
    public RectTransform Tick;
    public GameObject CoinParticle;
    public int Day;

    public RectTransform BottomElement;

    public void Init(int actualDay)
    {
        bool done = Day >= actualDay;

        if (done)
        {
            if (Element != null)
            {
                Element.overrideSprite = EnabledSprite;
            }
        }
        else
        {
            if (Element != null)
            {
                Element.overrideSprite = DisabledSprite;
            }
            
        }

        // The tick and bottom part are shown for slots that are not done and hidden for done
        // slots.
        if (Tick != null)
        {
            Tick.gameObject.SetActive(!done);
        }

        if (BottomElement !=null)
        {
            BottomElement.gameObject.SetActive(!done);
        }
    }

    public void ChangeState(int actualDay, bool changeState = false)
    {
        bool done = Day > actualDay;

        if (done)
        {
            if (Element != null)
            {
                Element.overrideSprite = EnabledSprite;
            }
        }
        else
        {
            if (Element != null)
            {
                Element.overrideSprite = DisabledSprite;
            }

        }

        if (Tick != null)
        {
            Tick.gameObject.SetActive(!done);
        }

        // The coin particle is toggled only when changeState is true; otherwise it keeps its
        // current state.
        if (CoinParticle != null && changeState)
        {
            CoinParticle.gameObject.SetActive(!done);
        }

        if (BottomElement != null)
        {
            BottomElement.gameObject.SetActive(!done);
        }
    }
}
