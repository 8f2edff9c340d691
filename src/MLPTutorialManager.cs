/*
 * Runs the tutorial steps of a level as a singleton. Init resets the prefab cache, loads a
 * tutorial set asset from Resources, records the orientation and rebinds events. StartTutorial
 * reads the current level's TutorialId. A step with NoConditions starts at once; any other step is
 * held as pending until a destroyed or removed tile meets its condition. When a step ends, its
 * next id is started unless the end was cancelled, and a chain end (-1) raises
 * OnTutorialLevelEnded and sends end analytics. The first step of a chain sends start analytics
 * and raises OnTutorialLevelStarted. Orientation changes rebuild a step that has not been shown
 * yet.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MLPTutorialManager : Singleton<MLPTutorialManager> {

    #region Events
    public static event Action<int> OnTutorialLevelStarted;
    public static event Action<int> OnTutorialLevelEnded;

    #endregion

   /// <summary>
   /// Resources folder joined with the set name by PathUtils.Combine, giving "Tutorials" and
   /// "MLPTutorials" with the defaults.
   /// </summary>
   public string TutorialPath = "Tutorials";
   public string DefaultSetName = "MLPTutorials";
   
    public List<MLPTutorialEventData> TutorialEvents;

    #region Variables

    /// <summary>
    /// Prefab cache keyed by prefab name, filled by GetTutorialPrefab. Init must run first, because
    /// Init is where it is created.
    /// </summary>
    protected Dictionary<string, MLPTutorialEvent> Events;
    /// <summary>
    /// Id of the running step, or -1 when none. StartTutorialEvent ignores a request for this same
    /// id.
    /// </summary>
    public int CurrentIndex;

    public MLPTutorialEvent CurrentTutorialEvent;

    public GM3ScreenOrientation TutorialOrientation;

    /// <summary>
    /// 0 means the next started step begins a chain and sends start analytics. It is reset to 0
    /// when a chain ends.
    /// </summary>
    private int tutorialMove = 0;

    /// <summary>
    /// Step waiting for its tile condition, or -1. It is cleared when a new game starts.
    /// </summary>
    private int pendingTutorialId = -1;

    #endregion

    #region Initialization

    protected MLPTutorialManager() {
    }

    public void Awake() {
        
    }

    public void Init(int currentLevel) {
        Events = new Dictionary<string, MLPTutorialEvent>();

        LoadData(DefaultSetName);

        tutorialMove=0;
        TutorialOrientation = Singleton<GM3OrientationManager>.Instance.CurrentOrientation;

        // Unbinding first keeps repeated Init calls from adding the same handlers twice.
        UnbindEvents();

        BindEvents();


    }


    public override void OnDestroy() {
        base.OnDestroy();
        UnbindEvents();
    }

    public void BindEvents() {
        MLPTutorialEvent.OnTutorialEventEnded += HandleOnTutorialEventEnded;
        Singleton<GM3OrientationManager>.Instance.OnOrientationChanged += HandleOnOrientationChanged;
        Match3BoardGameLogic.OnStartGame += HandleOnStartGame;
    }

    private void HandleOnStartGame() {
        // Clearing CurrentIndex lets the same tutorial id start again in a new game, which
        // StartTutorialEvent would otherwise skip.
        CurrentIndex = -1;
        pendingTutorialId = -1;
    }

    public void UnbindEvents() {
        MLPTutorialEvent.OnTutorialEventEnded -= HandleOnTutorialEventEnded;
        Match3BoardGameLogic.OnStartGame -= HandleOnStartGame;
        // The orientation manager may already be gone during teardown, hence the null check.
        if (Singleton<GM3OrientationManager>.Instance != null)
            Singleton<GM3OrientationManager>.Instance.OnOrientationChanged -= HandleOnOrientationChanged;
    }

  
   
   public void LoadData(string setName) {
        string path = PathUtils.Combine(TutorialPath, setName);
        // The asset must exist at this path. Instantiate makes a runtime copy, so the loaded asset
        // is not changed.
        MLPTutorialsSet targetFile = (MLPTutorialsSet)Resources.Load(path,
                                                        typeof(MLPTutorialsSet));
 
       MLPTutorialsSet content = Instantiate(targetFile);
       TutorialEvents = content.content;
   }

    public bool HasTutorial() {
        
        
        // A TutorialId above 0 means the current level has a tutorial; 0 or less means none.
        return MLPLevelManager.Instance.GetCurrentLevelInfo().TutorialId >0;
    }
    #endregion

    #region Tutorial Events

    public void StartTutorial() {
       
        if (!MLPGameManager.Instance.EnableTutorial)
            return;
        
        int tutorialId = MLPLevelManager.Instance.GetCurrentLevelInfo().TutorialId;
       
        if (tutorialId >0) {
            StartEvent(tutorialId);
        }

    }

    private void StartTutorialEvent(int id) {

        MLPTutorialEventData data = GetEventData(id);

        // A repeat request for the running step is ignored before anything else changes.
        if (CurrentIndex == id) {
            return;
        }

        CurrentIndex = id;
        // A new step is created when no step is running or the running step has a different id.
        if ((CurrentTutorialEvent!=null && CurrentTutorialEvent.Data.Id != data.Id)| CurrentTutorialEvent ==null) {
            Debug.LogWarning("Instantiating tutorial: "+id);
            Debug.LogWarning("Current tutorial index: "+CurrentIndex);
            if(CurrentTutorialEvent!=null)
                Debug.LogWarning("Current tutorial: " + CurrentTutorialEvent.Data.Id);


            // The prefab variant follows the orientation at the time the step starts.
            CurrentTutorialEvent = Instantiate(GetTutorialPrefab(id, Singleton<GM3OrientationManager>.Instance.CurrentOrientation)) as MLPTutorialEvent;

            CurrentTutorialEvent.InitWith(data);

            CurrentTutorialEvent.StartEvent();


            //send analytics only if it's the start of tutorial
            if (tutorialMove == 0) {

                // Start analytics go out only for the first step of a chain, while tutorialMove is
                // still 0.
                Dictionary<string, string> attributes = new Dictionary<string, string>();
                attributes.Add("LevelId", MLPLevelManager.Instance.CurrentLevel.ToString());
                attributes.Add("Event", "Start");

                (Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Localytics) as MLPLocalyticsController).TrackEvent("TUTORIAL", attributes);

                // Listeners get the level's tutorial id, not the id of the step that just started.
                int tutorialId = MLPLevelManager.Instance.GetCurrentLevelInfo().TutorialId;
                if (tutorialId > 0)
                {
                    if (OnTutorialLevelStarted != null)
                    {
                        OnTutorialLevelStarted(tutorialId);

                    }
                }
            }

            tutorialMove++;
        }
    }

    /// <summary>
    /// Unknown ids only log a warning. Conditional steps subscribe to both tile events until a
    /// matching tile arrives.
    /// </summary>
    public void StartEvent(int id) {
        MLPTutorialEventData d = GetEventData(id);
        
        if (d != null) {
            if (d.TutorialCondition == MLPTutorialEventCondition.NoConditions) {
                this.StartTutorialEvent(id);
            } else {
                pendingTutorialId = id;
                Match3BoardPiece.OnTileDestroyed += HandleOnTileDestroyed;
                Match3BoardPiece.OnTileRemoved += HandleOnTileRemoved;
            }
        } else {
            Debug.LogWarning("Tutorial Manager - Trying to start a null tutorial");
        }
    }

    /// <summary>
    /// Clears CurrentIndex, drops the tile subscriptions of a conditional step and ends the step.
    /// CurrentTutorialEvent is cleared only in HandleOnTutorialEventEnded.
    /// </summary>
    public void CancelEvent(bool cancelNextSteps = false) {
        if (CurrentTutorialEvent != null) {
            CurrentIndex = -1;
            if (CurrentTutorialEvent.Data.TutorialCondition != MLPTutorialEventCondition.NoConditions) {
                Match3BoardPiece.OnTileDestroyed -= HandleOnTileDestroyed;
                Match3BoardPiece.OnTileRemoved -= HandleOnTileRemoved;
            }

            CurrentTutorialEvent.EndEvent(cancelNextSteps);
        }
    }

    public void PauseEvent() {
        if (CurrentTutorialEvent != null) {
            CurrentTutorialEvent.PauseEvent();
        }
    }

    /// <summary>
    /// Does the same steps as CancelEvent.
    /// </summary>
    public void EndEvent(bool cancelNextSteps = false) {
        if (CurrentTutorialEvent != null) {
            CurrentIndex = -1;
            if (CurrentTutorialEvent.Data.TutorialCondition != MLPTutorialEventCondition.NoConditions) {
                Match3BoardPiece.OnTileDestroyed -= HandleOnTileDestroyed;
                Match3BoardPiece.OnTileRemoved -= HandleOnTileRemoved;
            }

            CurrentTutorialEvent.EndEvent(cancelNextSteps);
        }
    }

    #endregion

    #region Getters

    /// <summary>
    /// Linear search that returns the first entry with the id. It returns null when none matches or
    /// the set is not loaded.
    /// </summary>
    public MLPTutorialEventData GetEventData(int id) {
        if (TutorialEvents != null) {

            foreach (MLPTutorialEventData ev in TutorialEvents) {
                if (ev.Id == id)
                    return ev;
            }
        } else {
            Debug.LogError("[TutorialManager] TutorialEvents is not initialized or is null");
        }


        return null;
    }

    /// <summary>
    /// Landscape selects the landscape prefab name and every other orientation the default name.
    /// The id must exist in the set.
    /// </summary>
    public string GetTutorialPrefabName(int id, GM3ScreenOrientation orientation) {
        if (orientation == GM3ScreenOrientation.Landscape) {

            return GetEventData(id).PrefabLandscapeName;
        }

        return GetEventData(id).PrefabName;
    }

    /// <summary>
    /// Results are cached by prefab name. On a miss the prefab comes from the event data and is
    /// cached only when it is not null. Events that share a prefab name share one cached prefab.
    /// </summary>
    public MLPTutorialEvent GetTutorialPrefab(int id, GM3ScreenOrientation orientation) {

        MLPTutorialEvent prefab = null;

        string prefabName = GetTutorialPrefabName(id, orientation);

        if (Events != null && Events.ContainsKey(prefabName)) {
            prefab = Events[prefabName];
        } else {

            if (orientation == GM3ScreenOrientation.Landscape) {
                prefab = GetEventData(id).PrefabLandscape;
            } else {
                prefab = GetEventData(id).Prefab;
            }
            if (prefab != null) {
                Events.Add(prefabName, prefab);
            }

        }

        return prefab;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// The pending step starts when the tile meets its rule: the color, the type, or both must
    /// match. Conditions without a tile rule accept any tile.
    /// </summary>
    private void CheckTutorialContitionsForTile(DefaultTile tile) {
        MLPTutorialEventData d = GetEventData(pendingTutorialId);

        if (d != null) {
            bool eventAvailable = false;

            switch (d.TutorialCondition) {
                case MLPTutorialEventCondition.DestroyOrRemoveTileOfColor:
                    if (tile.TileColor == d.TileColorToDestroy) {
                        eventAvailable = true;
                    }
                    break;
                case MLPTutorialEventCondition.DestroyOrRemoveTileOfType:
                    if (tile.TileType == d.TileTypeToDestroy) {
                        eventAvailable = true;
                    }
                    break;
                case MLPTutorialEventCondition.DestroyOrRemoveTileOfTypeAndColor:
                    if (tile.TileType == d.TileTypeToDestroy &&
                            tile.TileColor == d.TileColorToDestroy) {
                        eventAvailable = true;
                    }
                    break;
                default:
                    eventAvailable = true;
                    break;
            }

            if (eventAvailable) {
                // The tile handlers are unsubscribed before the start, so later tiles cannot start
                // the step again.
                Match3BoardPiece.OnTileDestroyed -= HandleOnTileDestroyed;
                Match3BoardPiece.OnTileRemoved -= HandleOnTileRemoved;
                this.StartTutorialEvent(pendingTutorialId);
            }
        }
    }

    private void HandleOnTutorialEventEnded(MLPTutorialEvent obj, bool cancelNextSteps) {

        // The step has already ended, so the reference is cleared before the next step may replace
        // it.
        CurrentTutorialEvent = null;

        int nextId = obj.GetNextId();

        //Check if it's the end of Tutorial
        if (nextId == -1)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes.Add("LevelId", MLPLevelManager.Instance.CurrentLevel.ToString());
            attributes.Add("Event", "End");

            // Both the event and the end analytics refer to the level's tutorial id.
            int tutorialId = MLPLevelManager.Instance.GetCurrentLevelInfo().TutorialId;

            if (OnTutorialLevelEnded != null)
            {
                OnTutorialLevelEnded(tutorialId);
                
            }
                        
            (Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.Localytics) as MLPLocalyticsController).TrackEvent("TUTORIAL", attributes);
            tutorialMove = 0;
        }

        // A cancelled end stops the chain. When the next id is not -1, cancelling mid-chain sends
        // no end analytics and leaves tutorialMove above 0.
        if (nextId != -1 && !cancelNextSteps) {
            this.StartEvent(nextId);
            tutorialMove++;
        }
    }

    private void HandleOnOrientationChanged(GM3ScreenOrientation orientation) {
        // Acts only when the new orientation differs from the orientation manager's current one.
        if (Singleton<GM3OrientationManager>.Instance.CurrentOrientation != orientation) {
            if (CurrentTutorialEvent != null) {
                TutorialOrientation = orientation;
                bool showed = CurrentTutorialEvent.Showed;
                // Only a step that has not been shown yet is ended and rebuilt from the prefab for
                // the new orientation, with the same CurrentIndex.
                if (!showed) {
                    CurrentTutorialEvent.EndEvent(true, true);

                    MLPTutorialEventData data = GetEventData(CurrentIndex);

                    if (data != null && !showed) {
                        CurrentTutorialEvent = Instantiate(GetTutorialPrefab(CurrentIndex, orientation)) as MLPTutorialEvent;

                        CurrentTutorialEvent.InitWith(data);

                        CurrentTutorialEvent.StartEvent();
                    }
                }

            }
        }
    }

    #endregion

    #region EventHandlers

    /// <summary>
    /// Removed and destroyed tiles both feed the same condition check.
    /// </summary>
    private void HandleOnTileRemoved(Match3BoardPiece boardPiece, DefaultTile tile) {
        CheckTutorialContitionsForTile(tile);
    }

    private void HandleOnTileDestroyed(Match3BoardPiece boardPiece, DefaultTile tile) {
        CheckTutorialContitionsForTile(tile);
    }

    #endregion
}
