/*
 * Shows moves left for rescue lose conditions. After the win-extra actions begin, each shown value
 * also spawns a short-lived particle copy of particleMoves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MLPHudRescueLoseConditionCounter : MLPHudLoseConditionCounter
{
	public Text movesText;

	public GameObject particleMoves;

	public bool activeParticles;

	protected List<string> particlesInstantiates;

	protected override void Init()
	{
		base.Init();
		// The handler removes itself on the first event, so particles are switched on only once.
		Match3BoardGameLogic.OnWinExtraActions += new System.Action<WinExtraAction>(this.HandleOnWinExtraActions);
		this.particlesInstantiates = new List<string>();
	}

	private void HandleOnWinExtraActions(WinExtraAction obj)
	{
		Match3BoardGameLogic.OnWinExtraActions -= new System.Action<WinExtraAction>(this.HandleOnWinExtraActions);
		this.activeParticles = true;
	}

	public override bool IsCorrectLoseCondition(AbstractLoseCondition loseCondition)
	{
		return base.IsCorrectLoseCondition(loseCondition) && loseCondition != null && loseCondition is RescueLoseCondition;
	}

	public override void UpdateHUD(AbstractLoseCondition loseCondition)
	{
		base.UpdateHUD(loseCondition);
		if (this.IsCorrectLoseCondition(loseCondition))
		{
			RescueLoseCondition rescueLoseCondition = (RescueLoseCondition)loseCondition;
			if (this.movesText != null)
			{
				if (this.activeParticles)
				{
					// The particle starts only while movesText is assigned.
					base.StartCoroutine(this.SpawnParticle(rescueLoseCondition.MovesLeft));
				}
				this.movesText.text = rescueLoseCondition.MovesLeft.ToString();
			}
		}
	}

	private IEnumerator SpawnParticle(int movesLeft)
	{
		// Names are keyed by the moves-left value, so repeated updates with the same value spawn
		// no second particle while the first still exists.
		string name = this.particleMoves.name + "_" + movesLeft;
		if (!this.particlesInstantiates.Contains(name))
		{
			GameObject newParticle = Object.Instantiate(this.particleMoves);
			newParticle.name = name;
			this.particlesInstantiates.Add(name);
			newParticle.transform.SetParent(base.gameObject.transform);
			newParticle.transform.localPosition = this.particleMoves.transform.localPosition;
			newParticle.transform.position = this.particleMoves.transform.position;
			newParticle.SetActive(true);
			// Each particle lives 1.5 seconds. Its name is then released so the same value can
			// spawn again.
			yield return new WaitForSeconds(1.5f);
			if (this.particlesInstantiates.Contains(newParticle.name))
			{
				this.particlesInstantiates.Remove(newParticle.name);
			}
			Object.Destroy(newParticle);
		}
		yield break;
	}
}
