/*
 * Holds one level's saved progress: id, score, stars and times entered. It reads and writes that
 * progress as a JSON object with string values, and orders levels by Id so MLPPlayerData can keep
 * its level list sorted.
 */
using System;
using SimpleJSON;

public class MLPPlayerLevelData : IComparable
{
    public const string NODE_LEVEL_ID = "id";
	public const string NODE_LEVEL_SCORE = "score";
	public const string NODE_LEVEL_STARS = "stars";
	public const string NODE_LEVEL_TIMES_ENTERED = "times_entered";

	public int Id;
	public float Score;
	public int Stars;
	public int TimesEntered;

	public MLPPlayerLevelData()
	{
	}

	/// <summary>
	/// Orders levels by ascending Id, so Id 3 against 7 gives a negative result. A null or
	/// non-level argument returns 1, ranking this level after it.
	/// </summary>
	public int CompareTo(object other)
	{
		int result = 1;
		if (other != null && other is MLPPlayerLevelData)
		{
			MLPPlayerLevelData otherL = (MLPPlayerLevelData)other;
			result = Id.CompareTo(otherL.Id);
		}
		return result;
	}

	public static MLPPlayerLevelData FromJson(JSONNode jsonData)
	{
		MLPPlayerLevelData data = null;
		if (jsonData != null)
		{
			data = new MLPPlayerLevelData();

			JSONNode idNode = jsonData[NODE_LEVEL_ID];
			if (idNode != null)
			{
				data.Id = idNode.AsInt;

			}
			
			JSONNode scoreNode = jsonData[NODE_LEVEL_SCORE];
			if (scoreNode != null)
			{
				data.Score = scoreNode.AsFloat;

			}
			
			JSONNode starsNode = jsonData[NODE_LEVEL_STARS];
			if (starsNode != null)
			{
				data.Stars = starsNode.AsInt;
			}

			JSONNode timesEntered = jsonData[NODE_LEVEL_TIMES_ENTERED];
			if (timesEntered != null)
			{
				data.TimesEntered = timesEntered.AsInt;
			}
			else
			{
				// A record without times_entered loads with TimesEntered 1, while a missing id,
				// score or stars stays 0.
				data.TimesEntered = 1;
			}
		}
		return data;
	}

	public string ToJson()
	{
		string json = null;
        JSONClass jsonData = new JSONClass();

		jsonData[NODE_LEVEL_ID] = Id.ToString();
		jsonData[NODE_LEVEL_SCORE] = Score.ToString();
		jsonData[NODE_LEVEL_STARS] = Stars.ToString();
		jsonData[NODE_LEVEL_TIMES_ENTERED] = TimesEntered.ToString();

		json = jsonData.ToString();

		return json;
	}
}
