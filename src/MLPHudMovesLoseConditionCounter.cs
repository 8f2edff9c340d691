/*
 * Shows the moves left for a move-based lose condition. Init subscribes to the board's
 * win-extra-actions event. The first such event turns on activeParticles, and from then on each
 * refresh that finds the moves text also spawns a short-lived particle copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLPHudMovesLoseConditionCounter : MLPHudLoseConditionCounter
{
    public Text movesText;

    public GameObject particleMoves;

    public bool activeParticles = false;

    protected override void Init()
    {
        base.Init();

        // base.Init runs first, so the first UpdateHUD happens before the subscription and without
        // particles.
        Match3BoardGameLogic.OnWinExtraActions += HandleOnWinExtraActions;
    }

    void HandleOnWinExtraActions(WinExtraAction obj)
    {
        // Unsubscribes right away, so only the first event is handled.
        Match3BoardGameLogic.OnWinExtraActions -= HandleOnWinExtraActions;

        activeParticles = true;
    }

    public override bool IsCorrectLoseCondition(AbstractLoseCondition loseCondition)
    {
        bool result = base.IsCorrectLoseCondition(loseCondition);

        return result && loseCondition != null && loseCondition is MoveLoseCondition;
    }

    IEnumerator SpawnParticle()
    {
        // Copies the particleMoves template under this object, placed like the template, and
        // destroys the copy after 1.5 seconds.
        GameObject newParticle = GameObject.Instantiate(particleMoves) as GameObject;
        newParticle.transform.parent = this.gameObject.transform;
        newParticle.transform.localPosition = particleMoves.transform.localPosition;
        newParticle.transform.position = particleMoves.transform.position;
        newParticle.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Destroy(newParticle);

    }

    public override void UpdateHUD(AbstractLoseCondition loseCondition)
    {
        base.UpdateHUD(loseCondition);
        if (IsCorrectLoseCondition(loseCondition))
        {
            MoveLoseCondition moveCondition = (MoveLoseCondition)loseCondition;

            if (movesText != null)
            {
                // Particles spawn only when movesText is assigned, since the check is inside that
                // branch.
                if (activeParticles)
                    StartCoroutine(SpawnParticle());
                movesText.text = moveCondition.MovesLeft.ToString();
            }
        }
    }
}
