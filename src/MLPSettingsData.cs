/*
 * Stores sound, music and notification toggles, all defaulting to true, and converts them to and
 * from a JSON object whose values are bool strings. MLPPlayerData embeds this object under its
 * settings key and rebuilds it through FromJson.
 */
using SimpleJSON;

public class MLPSettingsData
{
	//------------------------------------------
	// NODES
	//------------------------------------------
	public const string NODE_LANGUAGE = "language";
	public const string NODE_SOUND = "sound";
	public const string NODE_MUSIC = "music";
	public const string NODE_NOFITICATIONS = "notifications";

	public bool SoundEnabled = true;
	public bool MusicEnabled = true;
	public bool NotificationsEnabled = true;

	//------------------------------------------
	// GENERIC METHODS
	//------------------------------------------
	
	public MLPSettingsData()
	{
	}
	
	/// <summary>
	/// Returns null for a null node; any missing key keeps its default of true.
	/// </summary>
	public static MLPSettingsData FromJson(JSONNode jsonData)
	{
		MLPSettingsData data = null;
		if (jsonData != null)
		{
			data = new MLPSettingsData();

			JSONNode soundNode = jsonData[NODE_SOUND];
			if (soundNode != null)
			{
				data.SoundEnabled = soundNode.AsBool;
			}

			JSONNode musicNode = jsonData[NODE_MUSIC];
			if (musicNode != null)
			{
				data.MusicEnabled = musicNode.AsBool;
			}

			JSONNode notificationsNode = jsonData[NODE_NOFITICATIONS];
			if (notificationsNode != null)
			{
				data.NotificationsEnabled = notificationsNode.AsBool;
			}
		}
		
		return data;
	}

	public string ToJson()
	{
		string json = null;
        JSONClass jsonData = new JSONClass();

		// Each value is written as True or False text, which FromJson reads back with AsBool.
		jsonData[NODE_SOUND] = SoundEnabled.ToString();
		jsonData[NODE_MUSIC] = MusicEnabled.ToString();
		jsonData[NODE_NOFITICATIONS] = NotificationsEnabled.ToString();

		json = jsonData.ToString();
		return json;
	}
	
	public virtual void ConfigSettings()
	{
	}
}
