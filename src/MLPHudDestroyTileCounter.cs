/*
 * Displays a destroy-tile goal: an icon for the tile type and color, the number left, and a tick
 * or red cross. It also supports a goal-to-goal mode. A goal object flies from a destroyed tile to
 * this counter, and on arrival the shown number drops by one and the animator trigger and particle
 * effect play. UpdateHUD decides whether a refresh counts down by one or reads the real number.
 * Unless forced, it skips refreshing while goal particles are active, so the number does not drop
 * before the flying object lands.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MLPHudDestroyTileCounter : MLPHudWinConditionCounter
{
    public TileType TileType;
    public TileColorType TileColor;

    public Text counterText;
    public Image tick;
    public Image redCross;
    public Image image;
    public MLPHudDestroyTileCounterImageSet imageSet;
    public bool ShowRedCross;

    public GameObject GoalParticleFX;
    /// <summary>
    /// Fetched at the end of InitHUD; if null, the arrival trigger and particle effect are skipped.
    /// </summary>
    Animator goalAnimator;

    public bool CheckTileType = true;

    public bool CheckTileColor = true;

    public bool ShowCounterText = true;

    public bool ShowTick = true;

    public bool ActivateParticleEffect = true;

    private void OnDestroy(){
        if(MLPGameManager.Instance == null){
            Debug.LogWarning("MLPGameManager.Instance is null");
        }
    }

    protected override void OnDisable(){
        base.OnDisable();
    }

    protected override void InitHUD(AbstractWinCondition winCondition)
    {
        base.InitHUD(winCondition);
        if (IsCorrectWinCondition(winCondition) && imageSet != null)
        {
            DestroyTileWinCondition destroyTileCond = (DestroyTileWinCondition)winCondition;
            TileType destroyTileType = TileType;
            TileColorType destroyTileColor = TileColor;

            if (destroyTileCond.CheckTileType)
            {
                destroyTileType = destroyTileCond.TileType;
            }
            // For a list-of-types condition the icon uses the first listed type, replacing the
            // single type even when CheckTileType is set. The list needs at least one entry.
            if (destroyTileCond is DestroyListTileTypesWinCondition) {
                destroyTileType = ((DestroyListTileTypesWinCondition)destroyTileCond).TileTypes [0];
            }

            if (destroyTileCond.CheckTileColor)
            {
                destroyTileColor = destroyTileCond.TileColor;
                // Multicolor is applied only inside the color-check branch, so a multicolor list
                // condition that does not check color keeps the inspector color.
                if (destroyTileCond is DestroyListTileColorsWinCondition && ((DestroyListTileColorsWinCondition)destroyTileCond).IsMulticolor)
                    destroyTileColor = TileColorType.Multicolor;
            }

            MLPHudDestroyTileCounterData imageData = imageSet.GetImage(destroyTileType, destroyTileColor);
            
            if (imageData != null && image != null)
            {
                image.sprite = imageData.Image;
                // Used later as the sprite of the flying goal object. It keeps its previous value
                // when the data has no outline-free image.
                if (imageData.ImageWithoutOutline != null)
                    imageWithoutOutline = imageData.ImageWithoutOutline;
            }
        }

        // Refreshes from the WinCondition field, not the parameter, without counting down, and
        // only then looks up the Animator.
        UpdateTextCondition(WinCondition, false);
        goalAnimator = GetComponent<Animator>();
    }

    protected override void UpdateTextCondition(AbstractWinCondition winCondition, bool oneByOne = false)
    {
        if (winCondition != null && winCondition is DestroyTileWinCondition)
        {
            DestroyTileWinCondition destroyTileCond = (DestroyTileWinCondition)winCondition;
            // Notes whether the counter was already zero before this refresh. The completion sound
            // then plays only on the change to zero, not on every refresh at zero.
            var lastCounter = counter == 0;
            counter = destroyTileCond.GetObjectivesLeft();

            int lastValue = 0;
            // One-by-one mode counts down from the number currently shown instead of the real
            // objectives left, so each arriving goal removes exactly one. Example: text "5" and 3
            // really left shows 4. If the text does not parse, the real value stays.
            bool hasLastValue = counterText != null && Int32.TryParse(counterText.text, out lastValue);
            if (oneByOne && hasLastValue)
                counter = lastValue - 1;

            if (!lastCounter && counter == 0) {
				if (ConditionCompletedSound!= null)
					Singleton<SoundManager>.Instance.Play(ConditionCompletedSound);
			}

            bool showComplete = ShowTick && counter <= 0;
            bool showUncompleted = ShowRedCross && counter > 0;

            var showCounter = showComplete == false && showUncompleted == false;

            if (counterText != null)
            {
                counterText.text = counter.ToString();
                counterText.gameObject.SetActive(showCounter);
            }

            if (tick != null)
            {
                // The tick and cross are toggled with Image.enabled, while the number is toggled
                // by activating its GameObject.
                tick.enabled = showComplete;
            }

            if (redCross != null)
            {
                redCross.enabled = showUncompleted;
            }
        }
    }

    public override void UpdateHUD(AbstractWinCondition winCondition, bool forceUpdate = false)
    {
        base.UpdateHUD(winCondition, forceUpdate);
        // Without a game manager, a normal update counts down by one and a forced one reads the
        // real value. EnableGoalToGoal keeps this. With it off, the choice is inverted: forced
        // refreshes count down and normal ones read the real value.
        var isOneByOne = !forceUpdate;

        if(MLPGameManager.Instance != null) { 
            isOneByOne = MLPGameManager.Instance.EnableGoalToGoal ? !forceUpdate : forceUpdate;
        }

        // A non-forced update is skipped while the inherited goal-particle flag is set, so the
        // flying object's callback does the decrement instead.
        if(!isGoalParticlesActives || forceUpdate)
            UpdateTextCondition(winCondition, isOneByOne);
    }

    public override bool IsCorrectWinCondition(AbstractWinCondition winCondition)
    {
        // Adds a type test to the base check, so the DestroyTileWinCondition cast in InitHUD is
        // reached only for matching conditions.
        return base.IsCorrectWinCondition(winCondition) && winCondition != null && winCondition is DestroyTileWinCondition;
    }

    protected override AbstractWinCondition CheckConditionByType(AbstractWinCondition cond)
    {
        AbstractWinCondition result = null;

        if (cond is DestroyTileWinCondition)
        {
            DestroyTileWinCondition destroyTileCond = (DestroyTileWinCondition)cond;
            result = CheckDestroyTileWinCondition(destroyTileCond);
        }

        return result;
    }

    protected virtual AbstractWinCondition CheckDestroyTileWinCondition(DestroyTileWinCondition destroyTileCond)
    {
        AbstractWinCondition result = null;

        var conditionTypeMatch = true;

        // Same rule as the layer counter: a side is compared only when both this counter and the
        // condition check it.
        if (CheckTileType && destroyTileCond.CheckTileType)
        {
            conditionTypeMatch = (destroyTileCond.TileType == TileType);
        }

        var conditionColorMatch = true;

        if (CheckTileColor && destroyTileCond.CheckTileColor)
        {
            conditionColorMatch = (destroyTileCond.TileColor == TileColor);
        }

        if (conditionTypeMatch && conditionColorMatch)
        {
            result = destroyTileCond;
        }

        return result;
    }

    protected override void SpawnGoalParticle(DefaultTile tile)
    {
        base.SpawnGoalParticle(tile);
        // Each call creates a new goal object from the game manager's prefab, which requires
        // MLPGameManager.Instance. The object is aimed at this counter's world position and uses
        // the outline-free sprite.
        var newGoalObj = Instantiate(MLPGameManager.Instance.GoalGameObject);
        newGoalObj.name = "GoalToGoal";

        newGoalObj.Init(tile, this.gameObject.transform.position, imageWithoutOutline);

        // On arrival the number drops by one. The trigger and effect run only if an Animator was
        // found. The effect is hidden after 1.3 seconds through Invoke by name, so HideGoalFX must
        // keep its name.
        newGoalObj.FinishMoveToTarget = () =>
        {
            UpdateTextCondition(WinCondition, true);

            if (goalAnimator != null)
            {
                goalAnimator.SetTrigger(GOAL_COMPLETED);
                GoalParticleFX.gameObject.SetActive(true);
                Invoke("HideGoalFX", 1.3f);
            }
        };
    }

    protected void HideGoalFX(){
        GoalParticleFX.gameObject.SetActive(false);
    }
}
