/*
 * A generated friend that gets its name, id, avatar and random completed-level progress from the
 * name and level it is given.
 */
using UnityEngine;

[System.Serializable]
public class MLPFakeSocialPlayer : MLPSocialPlayer
{
	
	protected int	CurrentLevelId;

	public MLPFakeSocialPlayer (string name, int currentLevelId)
	{
		CurrentLevelId = currentLevelId;
		RandomizePlayer( name );
	}

	/// <summary>
	/// Looks up the avatar by Id, which is the constructor's name. Returns null when there is no
	/// avatar set.
	/// </summary>
	public override Sprite GetAvatarSprite () {

		Sprite sprite = null;

		MLPFakeFriendsAvatarImageSet assetSet = MLPSocialManager.Instance.AvatarsSet;
		if (assetSet != null) {

			sprite = assetSet.GetAvatar( Id );
		}

		return sprite;
	}

	/// <summary>
	/// Reuses any existing PlayerData. The loop includes CurrentLevelId, so a value of 3 fills
	/// levels 0 to 3, and any index with no level info is skipped.
	/// </summary>
	public void RandomizePlayer ( string name = null ) {

        if ( PlayerData == null ) {
            PlayerData = new MLPPlayerData();
        }

        PlayerData.Name = name;
        Id = name;
		Name = name;
        FirstName = Name;
        LastName = string.Empty;

        for ( int i = 0; i <= CurrentLevelId; i++ ) {
            MLPLevelData level = MLPLevelManager.Instance.GetLevelInfo( i );
            if ( level != null ) {
                MLPPlayerLevelData completedLevel = new MLPPlayerLevelData();
                completedLevel.Id = level.Id;
                // Picks a random float score between the first-star score and the maximum, rounds
                // it down, and derives the stars from it.
                completedLevel.Score = Mathf.FloorToInt( Random.Range( level.ScoreStar1, level.MaxScore ) ); 
                completedLevel.Stars = level.GetLevelStars( completedLevel.Score );
                PlayerData.AddCompletedLevel( completedLevel );
            }
        }
	}

}
