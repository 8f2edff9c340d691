/*
 * Shows a level's stars by firing an Animator trigger built from the star count, and rewards
 * improvement. When a completed level beats the star count stored in PlayerPrefs, it spawns a coin
 * particle prefab and grants money for each newly reached star. The stored count is read on
 * enable, defaults to -1 and is not written here. Each trigger enables the Animator, and a
 * coroutine turns it off again after two seconds.
 */
using UnityEngine;
using System.Collections;

public class MLPMapBaseStarsController : MonoBehaviour {

    protected const string TRIGGER_STARS_FORMAT = "stars_{0}";
    protected const string TRIGGER_STARS_HIDE = "stars_hide";
    protected const string COINS_PARTICLE_PATH = "Map/Coin_Particles";

    protected Animator animator;
    protected int currentStars;
    protected int prevStars;

    public AudioClip CoinClip;
    protected SoundEffect coinSoundFx;

    //prizes[0] OFF
    //prizes[1] OFF
    //prizes[2] 1
    //prizes[3] 2
    protected int[] prizes = new int[] { 0, 0, 1, 2 };

    void OnEnable() {
        if (animator == null) {
            animator = gameObject.GetComponent<Animator>();
        }
        // -1 when no count was saved, so a first completion pays every star up to the current one.
        prevStars = PlayerPrefs.GetInt("pref_prev_stars", -1);
    }

    public void ShowStarsAnimation(int starsCounter, bool completedLevel = false, bool addCoins = true) {
        currentStars = starsCounter;
        if (currentStars > 0) {
            if (animator != null) {
                animator.enabled = true;
                // For example, three stars fires the trigger stars_3.
                string animationTrigger = string.Format(TRIGGER_STARS_FORMAT, currentStars);
                animator.SetTrigger(animationTrigger);
                StartCoroutine(MLPUIUtils.DisableAnimator(animator, 2f));
            }
            if(prevStars < currentStars && completedLevel && addCoins) {
                //Coin animation
                int id = prevStars + currentStars;
                // The id adds the old and new counts: -1 and 2 give coin case 1, and 0 and 2 give
                // case 2. Sums outside 1 to 3 spawn the particles without any coin trigger.
                InstantiateCoinParticles(id);
                AddCoins(prevStars, currentStars);
            }
        }
    }

    /// <summary>
    /// After a 1.5 second delay it runs the same steps as ShowStarsAnimation with coins always
    /// enabled, star trigger included.
    /// </summary>
    public void AddCoinsWithoutStarsAnimation(int starsCounter, bool completedLevel = false) {
        StartCoroutine(AddCoinsCoroutine(starsCounter, completedLevel));
    }

    protected IEnumerator AddCoinsCoroutine(int stars, bool completeLevel) {
        yield return new WaitForSeconds(1.5f);

        currentStars = stars;
        if (currentStars > 0) {
            if (animator != null) {
                animator.enabled = true;
                string animationTrigger = string.Format(TRIGGER_STARS_FORMAT, currentStars);
                animator.SetTrigger(animationTrigger);
                StartCoroutine(MLPUIUtils.DisableAnimator(animator, 2f));
            }
            if (prevStars < currentStars && completeLevel) {
                //Coin animation
                int id = prevStars + currentStars;
                InstantiateCoinParticles(id);
                AddCoins(prevStars, currentStars);
            }
        }
    }

    public void HideStars() {
        if (animator != null) {
            // The object is activated first so the hide trigger reaches a running Animator.
            gameObject.SetActive(true);
            animator.enabled = true;
            animator.SetTrigger(TRIGGER_STARS_HIDE);
            StartCoroutine(MLPUIUtils.DisableAnimator(animator, 2f));
        }
    }

    protected void InstantiateCoinParticles(int id) {
        // The prefab is loaded from Resources on every call.
        GameObject go = Resources.Load<GameObject>(COINS_PARTICLE_PATH);
        if (go != null) {
            GameObject instance = Instantiate(go) as GameObject;
            instance.transform.SetParent(this.transform);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;

            Animator anim = instance.GetComponent<Animator>();
            if (anim != null) {
                if (CoinClip != null) {
                    PlaySounfFx(coinSoundFx, CoinClip);
                }

                // Each case fires stars_1 up to stars_id and weights layers 1 to id, leaving
                // higher layers at zero. A single layer gets full weight, while two or three
                // layers get half each.
                switch (id) {
                    case 1:
                        anim.SetTrigger("stars_1");
                        anim.SetLayerWeight(1, 1f);
                        anim.SetLayerWeight(2, 0f);
                        anim.SetLayerWeight(3, 0f);
                        break;
                    case 2:
                        anim.SetTrigger("stars_1");
                        anim.SetTrigger("stars_2");
                        anim.SetLayerWeight(1, 0.5f);
                        anim.SetLayerWeight(2, 0.5f);
                        anim.SetLayerWeight(3, 0f);
                        break;
                    case 3:
                        anim.SetTrigger("stars_1");
                        anim.SetTrigger("stars_2");
                        anim.SetTrigger("stars_3");
                        anim.SetLayerWeight(1, 0.5f);
                        anim.SetLayerWeight(2, 0.5f);
                        anim.SetLayerWeight(3, 0.5f);
                        break;
                    default:
                        break;
                }
            }
            // The instance is destroyed four seconds later whether or not any trigger fired.
            StartCoroutine(DestroyParticles(instance));
        }
    }

    /// <summary>
    /// Pays prizes[i] for every star i above the old count up to the new one, where prizes holds 0,
    /// 0, 1, 2 for indexes 0 to 3. Example: going from 1 to 3 stars pays 2 then 1, three coins in
    /// all; going from -1 to 3 also visits index 0, which adds nothing. The new count must be at
    /// most 3 to stay inside the array.
    /// </summary>
    protected void AddCoins(int prevStars, int currentStars) {
        for (int i = currentStars; i > prevStars; i--) {
            Singleton<MLPPlayerManager>.Instance.AddMoney(prizes[i], true);
        }
    }

    protected IEnumerator DestroyParticles(GameObject particle) {
        yield return new WaitForSeconds(4.0f);

        if (particle != null) {
            GameObject.Destroy(particle.gameObject);
        }
    }

    /// <summary>
    /// Given no effect but a clip, it wraps the clip in a new sound effect, registers it with the
    /// sound manager and plays it by clip name. A non-null effect plays nothing.
    /// </summary>
    protected void PlaySounfFx(SoundEffect SoundFX, AudioClip audioClipFX) {
        if (SoundFX == null && audioClipFX != null) {
            SoundFX = new SoundEffect(audioClipFX);
            SoundManager.Instance.RegisterSound(SoundFX, true);
            SoundManager.Instance.Play(SoundFX.audioClip.name);
        }
    }

}
