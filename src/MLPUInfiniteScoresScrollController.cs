/*
 * Builds the rows of the infinite-mode score scroll. LoadData fetches the Facebook player and
 * their infinite ranking, updates the friend counter and passes both to LoadAsyncData, which turns
 * up to MaxFriends entries into LevelScoreElementData. While building the rows it sets
 * addLastElement. FillScroll reads that flag to decide whether to append the player's own row,
 * built from SpecialScrollElement, before the base class fills the scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Match3BoardClasses;

public class MLPUInfiniteScoresScrollController : MLPUIScrollController<LevelScoreElementData, MLPUILevelScoresElement>
{
	public MLPUILevelScoresElement SpecialScrollElement;
	public Text FriendCountText;
	public GameObject FriendCounterBG;
	/// <summary>
	/// Caps the ranking rows; with 15 friends and the default 10, only indices 0–9 become rows.
	/// </summary>
	public int MaxFriends = 10;

	/// <summary>
	/// True when the player's own row must still be appended in FillScroll.
	/// </summary>
	protected bool addLastElement = true;

	public virtual void Init(MLPUILevelScoresElement elementPrefab)
	{
		base.Init(elementPrefab);
	}

	/// <summary>
	/// Replaces Data on every call; with a null player Data stays empty and addLastElement keeps
	/// its previous value.
	/// </summary>
	public void LoadAsyncData(MLPSocialPlayer player, List<MLPSocialPlayer> levelFriends)
	{

		Data = new List<LevelScoreElementData>();

		if(player != null){

			// Only a positive infinite score earns the player a trailing row.
			addLastElement = player.GetInfiniteScore() > 0;

			if(levelFriends != null && levelFriends.Count > 0){
				for(int i = 0; i < levelFriends.Count && i < MaxFriends; i++){
					MLPSocialPlayer friend = levelFriends[i];

					MLPSocialPlayer p = friend;
					float score = friend.GetInfiniteScore();

					// NOT NECESSARY but just in case avoid player duplication
					if(p.Id == player.Id){
						addLastElement = false;
					}

					var levelData = new LevelScoreElementData(p, score, player);
					levelData.ElementIndex = i;
					Data.Add(levelData);
				}
			}else if(player.GetInfiniteScore() > 0){

                // With no friends, the player's own score becomes the single row at index 0, and
                // the trailing row is suppressed.
                var levelData = new LevelScoreElementData(player, player.GetInfiniteScore(), player);
                levelData.ElementIndex = 0;
                Data.Add(levelData);
				addLastElement = false;
			}
		}
	}

	public override void LoadData()
	{	

		base.LoadData();

		var player = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook);
		var levelFriends = Singleton<MLPSocialManager>.Instance.GetInfiniteRanking(MLPSocialNetwork.Facebook);

		if(levelFriends.Count > 0){
			// Shows the full ranking count, which MaxFriends does not cap.
			FriendCountText.text = levelFriends.Count.ToString();

		}else if(FriendCounterBG != null){
			FriendCounterBG.SetActive(false);
		}

		LoadAsyncData(player, levelFriends);

	}

	public override void FillScroll()
	{
		// if the player was not on the list we need to add HER ELEMENT
		if(addLastElement){
			AddLastElement();
		}
		base.FillScroll();
	}

	protected void AddLastElement()
	{
		// Falls back to the FakeNetwork player, while the comparison player passed below is still
		// the Facebook one.
		var player = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook);

		if(player == null){
			player = Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.FakeNetwork);
		}

		if(player != null){
            var levelData = new LevelScoreElementData(player, player.GetInfiniteScore(), Singleton<MLPSocialManager>.Instance.GetPlayer(MLPSocialNetwork.Facebook));
            // The row's index comes from the player's ranking position on the current level, not
            // from its place in Data.
            levelData.ElementIndex = Singleton<MLPSocialManager>.Instance.GetLevelRankingPosition(MLPSocialNetwork.Facebook, levelData.Player, MLPLevelManager.Instance.CurrentLevel);
			CreateNewElement(levelData, true, this.Content, SpecialScrollElement);
		}
	}

}
