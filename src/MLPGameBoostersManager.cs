/*
 * Spawns the boosters chosen before a level as special tiles on the match-3 board. SavePrefs
 * stores the chosen item ids as one comma-separated PlayerPrefs string. SpawnSelectedBoosters
 * later splits that string, matches each id against the store's booster items and places each one
 * on a random eligible piece. It also logs each booster to analytics and removes it from the
 * player's inventory unless the free-booster pref is 1. The prefs are cleared afterwards, so a
 * saved selection is spawned once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MLPGameBoostersManager : MonoBehaviour 
{
	public const string PREF_SELECTED_BOOSTERS = "selected_boosters_pref";
	public const string PREF_FREE_BOOSTERS = "free_booster_pref";
	public static GameObject spawnParticles;

	public static bool isFreeBooster = false;

	public static void CleanPrefs()
	{
		PlayerPrefs.SetString(PREF_SELECTED_BOOSTERS, string.Empty);
		PlayerPrefs.SetInt(PREF_FREE_BOOSTERS, 0);
	}

	public static void SavePrefs(List<MLPStoreItemData> selectedBoosters)
	{
		string boosterIds = string.Empty;
		
		if(selectedBoosters != null && selectedBoosters.Count > 0)
		{
			boosterIds = selectedBoosters[0].Id;
			
			// Ids after the first are prefixed with a comma, so two boosters "a" and "b" are saved
			// as "a,b" with no trailing separator.
			for (int i = 1, counti = selectedBoosters.Count; i < counti; i++)
			{
				boosterIds += "," + selectedBoosters[i].Id;
			}
		}
		
		PlayerPrefs.SetString(PREF_SELECTED_BOOSTERS, boosterIds);
	}

	public static List<MLPStoreItemData> GetBoosters()
	{
		return Singleton<MLPStoreManager>.Instance.GetItemsByType(MLPStoreItemType.Booster);
	}

	//Spawn Boosters
	public static void SpawnSelectedBoosters()
	{
		// The free flag covers the whole selection: when set, no booster in it is removed from the
		// inventory.
		isFreeBooster = PlayerPrefs.GetInt (PREF_FREE_BOOSTERS, 0) == 1;

		List<string> selectedBoostersIds = GetSelectedBoostersIds();

		if(selectedBoostersIds != null && selectedBoostersIds.Count > 0)
		{
			List<MLPStoreItemData> boosters = GetBoosters();

			foreach(string boosterId in selectedBoostersIds)
			{
				MLPStoreItemData booster = GetBooster(boosterId, boosters);
				
				//Spawn Booster
				SpawnBooster(booster);

				Singleton<MLPAnalyticsManager>.Instance.TrackBoosterUsed(booster.Id);

				if (!isFreeBooster)
					SubstractBooster(booster);
			}

			isFreeBooster = false;
			// Called once after all boosters have been placed rather than once per booster.
			Match3BoardGameLogic.Instance.TryCheckStableBoard();
		}

		// Runs whether or not any booster was spawned, so the selection and free flag do not carry
		// into the next level.
		CleanPrefs();
	}


	//Spawn Booster
	public static void SpawnBooster(MLPStoreItemData booster)
	{
		if(booster != null && booster is MLPBoosterItemData)
		{
			MLPBoosterItemData boosterItemData = (MLPBoosterItemData) booster;

			BoardData boardData = Match3BoardGameLogic.Instance.BoardData;

			//Get All Possible BoardPieces with Normal DefaultTile
			if(boardData != null)
			{
				//Get Level infomartion
				MLPLevelData levelData = MLPLevelManager.Instance.GetCurrentLevelInfo();
				MLPTutorialEventData tutorialEventData = Singleton<MLPTutorialManager>.Instance.GetEventData(levelData.TutorialId);
				
				List<Match3BoardPiece> availableBoardPieces = new List<Match3BoardPiece>();

				// Candidates are pieces holding a NORMAL or CHANGE_COLOR tile that are not targets
				// of the current touch tutorial and whose CanSpawnBooster returns true.
				boardData.ApplyActionToAll(delegate(Match3BoardPiece boardPiece)
					{
						if(boardPiece != null && boardPiece.Tile != null)
						{
							if(boardPiece.Tile.TileType == TileType.NORMAL || boardPiece.Tile.TileType == TileType.CHANGE_COLOR)
							{
								if(!BoardPieceIsInTutorial(boardPiece, tutorialEventData))
								{
									if(boardPiece.CanSpawnBooster())
									{
										availableBoardPieces.Add(boardPiece);
									}
								}
							}
						}
					}
				);
				
				//If there're any available Positions to spawn
				if(availableBoardPieces != null && availableBoardPieces.Count > 0)
				{
					//Get a Random Board Piece to Spawn
					int randomPieceIndex = Random.Range(0, availableBoardPieces.Count);
					// The integer Random.Range excludes its upper bound, so every index from 0 to
					// Count - 1 can be picked.
					Match3BoardPiece boardPiece = availableBoardPieces[randomPieceIndex];

					TileColorType finalTileColor = boosterItemData.TileColor;

					//Random Color
					if(boosterItemData.RandomColor)
					{
						//Get Avaiable Colors for the Booster Type
						List<TileColorType> colorAbooster = Match3BoardGameLogic.Instance.BoardData.Provider.GetAvaiableColors(boosterItemData.TileType);

						//Get All Avaiable Colors for Normal Tiles
						List<TileColorType> colorANormal = Match3BoardGameLogic.Instance.BoardData.Provider.GetAvaiableColors(TileType.NORMAL);

						// Keeps only the colors offered both for the booster's tile type and for
						// normal tiles, e.g. booster colors {red, blue, green} and normal colors
						// {blue, green} leave {blue, green}.
						List<TileColorType> colorZ = new List<TileColorType>();

						//Get Available Colors Without Converting to Other Types
						foreach(TileColorType tileColor in colorAbooster)
						{
							if(colorANormal.Contains(tileColor))
								colorZ.Add(tileColor);
						}


						//Get a Random Color
						int randomColorIndex = Random.Range(0, colorZ.Count);
						finalTileColor = colorZ[randomColorIndex];
					}

					//Line
					if(boosterItemData.Id.Equals("booster_line"))
					{
						// Returns 0 or 1, choosing with equal odds between a column and a row
						// special tile; the choice is written into the booster item's TileType
						// before spawning.
						int randomPower = Random.Range(0,2);
						
						if(randomPower.Equals(0))
						{
							//Horizontal
							boosterItemData.TileType =  TileType.SPECIAL_COLUMN;
						}
						else
						{
							//Vertical
							boosterItemData.TileType =  TileType.SPECIAL_ROW;
						}
					}
					
					// The old tile is kept so the particles can use its transform and it can be
					// destroyed after the new tile is spawned at the same position.
					DefaultTile piece = boardPiece.Tile;
					
					//Spawn Booster in Found BoardPiece
					Match3BoardGameLogic.Instance.BoardRenderer.SpawnSpecificTileAt(boardPiece.BoardPosition, boosterItemData.TileType, finalTileColor);
					SpawnParticlesAt(piece.transform);
					Destroy(piece.gameObject);
				}
			}
		}
	}

	private static bool BoardPieceIsInTutorial(Match3BoardPiece boardPiece, MLPTutorialEventData tutorialData)
	{				
		// Only tutorials of type TouchBoardPiece protect their listed positions; with no tutorial
		// data every piece is allowed.
		if(tutorialData != null && tutorialData.Type == MLPTutorialType.TouchBoardPiece && tutorialData.BoardPieceList.Contains(boardPiece.BoardPosition))
		{
			return true;
		}

		return false;
	}

	public static void SpawnParticlesAt(Transform position)
	{
		if (MLPGameManager.Instance.SpawnParticles != null)
		{
			ParticleSystem newParticleSystem = MLPGameManager.Instance.SpawnParticles;
			ParticleSystem particle = (ParticleSystem)GameObject.Instantiate(newParticleSystem);
			particle.gameObject.AddComponent<UnparentParticle>();
			// The particles appear at the tile's position with z lowered by one unit.
			particle.transform.position = new Vector3(
				position.position.x,
				position.position.y,
				position.position.z - 1);
		}
	}
	
	//Substract Booster from Inventory
	public static void SubstractBooster(MLPStoreItemData booster)
	{
		Singleton<MLPPlayerManager>.Instance.RemoveItem(booster.Id);
	}
	
	//Get Booster from List
	protected static MLPStoreItemData GetBooster(string boosterId, List<MLPStoreItemData> boosters)
	{
		// Returns null when the id is null, the list is empty or no booster has a matching Id.
		MLPStoreItemData item = null;
		
		//Validating Nulls
		if(boosterId != null && boosters != null && boosters.Count > 0)
		{
			//Iterate All Boosters
			foreach(MLPStoreItemData booster in boosters)
			{
				//If is a Valid Object and Find Booster Id
				if(booster != null && booster.Id.Equals(boosterId))
				{
					//Set Item to Return and stop execution
					item = booster;
					break;
				}
			}
		}
		
		return item;
	}

	protected static List<string> GetSelectedBoostersIds()
	{
		// Returns null rather than an empty list when nothing is saved; SpawnSelectedBoosters
		// checks for this.
		List<string> selectedBoostersIds = null;

		string boosterIds = PlayerPrefs.GetString (PREF_SELECTED_BOOSTERS, string.Empty);

		if(boosterIds != null && boosterIds.Length > 0)
		{
			string[] ids = boosterIds.Split(',');
			
			if(ids != null && ids.Length > 0)
			{
				selectedBoostersIds = new List<string>();

				for (int i = 0, counti = ids.Length; i < counti; i++)
				{
					string id = ids[i];
					
					//Add if is a valid String
					if(id != null)
					{
						selectedBoostersIds.Add(id);
					}
				}
			}
		}

		return selectedBoostersIds;
	}
}
