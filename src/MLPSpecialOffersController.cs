/*
 * Drives a carousel of three special offers through an Animator. Enabling the component resets the
 * animator triggers, starts the auto-advance timer and refreshes every MLPOfferItem below it,
 * inactive ones included. NextOffer and PrevOffer stop any running coroutine and fire the trigger
 * named after the move from the current offer to the new one. They then lock the buttons for one
 * second and restart the timer. The timer calls the next animation after TimeBetweenOffer seconds,
 * so the carousel keeps moving forward on its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MLPSpecialOffersController : MonoBehaviour {

    /// <summary>
    /// Loop bound for ResetTriggers, which passes each integer from 0 to 16 to the animator's
    /// ResetTrigger as a trigger id.
    /// </summary>
    public const int AnimatorTriggers = 17;
	public enum SpecialOffers {
		StarterPack = 0,
		MoreLives,
		UnlockPowerUps,
		/// <summary>
		/// Count is the number of real offers. If CurrentSpecialOffer holds Count, neither switch
		/// matches and only the bare prefix is sent as the trigger.
		/// </summary>
		Count
	}

	public SpecialOffers CurrentSpecialOffer;
    public Animator SpecialOffersAnimator;

    public GameObject PrevOfferButton;
    public GameObject NextOfferButton;

    public float TimeBetweenOffer = 5.0f;

    public bool ButtonEnabled = true;

    public MLPOfferItem[] Offers;
	    

    void OnEnable()
    {
        if (SpecialOffersAnimator == null)
        {
            SpecialOffersAnimator = GetComponent<Animator>();
        }

        // The flag is set again here because disabling the object stops coroutines, which can
        // leave it false in the middle of an animation.
        ButtonEnabled = true;

        ResetTriggers();
        StartCoroutine(StartAutoPassing());

        Offers = GetComponentsInChildren<MLPOfferItem>(true);
        UpdateOffers();
    }

    public void ResetTriggers()
    {
        for (int i = 0; i < AnimatorTriggers; ++i)
        {
            SpecialOffersAnimator.ResetTrigger(i);
        }
    }

    public void UpdateOffers()
    {
        if (Offers != null)
        {
            for (int i = 0; i < Offers.Length; ++i)
            {
                Offers[i].UpdateOfferItem();
            }
        }
    }

    public void NextOffer()
    {
        if(ButtonEnabled)
        {
            // Stopping all coroutines cancels the pending auto-advance, so a manual move is not
            // followed straight away by an automatic one.
            StopAllCoroutines();
            StartCoroutine(PlayNextAnimation());
        }
    }

    public void PrevOffer()
    {
        if (ButtonEnabled)
        {
            StopAllCoroutines();
            StartCoroutine(PlayPrevAnimation());
        }
    }

    protected IEnumerator PlayNextAnimation()
    {
        string trigger = "Next_";
        // Forward order is StarterPack, MoreLives, UnlockPowerUps, then back to StarterPack. For
        // example, from MoreLives the trigger becomes Next_LivesToPU.
        switch (CurrentSpecialOffer)
        {
            case SpecialOffers.StarterPack:
                trigger += "StarterToLives";
                CurrentSpecialOffer = SpecialOffers.MoreLives;
                break;
            case SpecialOffers.MoreLives:
                trigger += "LivesToPU";
                CurrentSpecialOffer = SpecialOffers.UnlockPowerUps;
                break;
            case SpecialOffers.UnlockPowerUps:
                trigger += "PUToStarter";
                CurrentSpecialOffer = SpecialOffers.StarterPack;
                break;
        }

        ButtonEnabled = false;

        SpecialOffersAnimator.SetTrigger(trigger);
        // Button presses are ignored for this one second while the transition plays.
        yield return new WaitForSeconds(1f);
        ButtonEnabled = true;

        StartCoroutine(StartAutoPassing());
    }

    protected IEnumerator PlayPrevAnimation()
    {
        string trigger = "Prev_";

        // The backward order reverses the forward cycle; for example, from StarterPack the trigger
        // is Prev_StarterToPU.
        switch (CurrentSpecialOffer)
        {
            case SpecialOffers.StarterPack:
                trigger += "StarterToPU";
                CurrentSpecialOffer = SpecialOffers.UnlockPowerUps;
                break;
            case SpecialOffers.MoreLives:
                trigger += "LivesToStarter";
                CurrentSpecialOffer = SpecialOffers.StarterPack;
                break;
            case SpecialOffers.UnlockPowerUps:
                trigger += "PUToLives";
                CurrentSpecialOffer = SpecialOffers.MoreLives;
                break;
        }

        ButtonEnabled = false;

        SpecialOffersAnimator.SetTrigger(trigger);
        yield return new WaitForSeconds(1f);
        ButtonEnabled = true;

        StartCoroutine(StartAutoPassing());
    }

    /// <summary>
    /// Each pass starts PlayNextAnimation, which starts this timer again, so the loop runs until
    /// the object is disabled or a button press stops it.
    /// </summary>
    protected IEnumerator StartAutoPassing() {
        yield return new WaitForSeconds(TimeBetweenOffer);

        StartCoroutine(PlayNextAnimation());
    }
}
