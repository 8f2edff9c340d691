// Stand-in for Google Play Games services (GooglePlayGames): sign-in, achievements and leaderboards. Google Play's server
// is the folder that the setting WWW_MAP maps the host googleplay.example to: player.json is the account a sign-in gets,
// achievements.json the player's achievements (id: percent done), leaderboards.json the leaderboards (id: { player id:
// best score }). Activate makes it the platform behind UnityEngine.Social. Not mapped, sign-in fails as offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private const string Server = "http://googleplay.example/";

		private static PlayGamesPlatform instance;

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		private string playerId;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Log("InitializeInstance");
		}

		public static PlayGamesPlatform Activate()
		{
			Log("Activate");
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public PlayGamesLocalUser localUser
		{
			get { return user; }
		}

		/// <summary>Signs in the account of the server's player.json; offline or without an account the callback gets false.</summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			string file = UnityEngine.WWW.MappedFile(Server + "player.json");
			JsonNode player = Read("player.json");
			playerId = player != null ? (string)player["id"] : null;
			user.authenticated = playerId != null;
			Log("Authenticate (silent: " + silent + "): " + (user.authenticated ? "signed in as " + player["name"] : file == null ? "offline" : "no account"));
			if (callback != null)
			{
				callback(user.authenticated);
			}
		}

		public bool IsAuthenticated()
		{
			return user.authenticated;
		}

		public void SignOut()
		{
			Log("SignOut");
			user.authenticated = false;
			playerId = null;
		}

		/// <summary>Keeps the player's best progress (percent) on the achievement; 100 unlocks it.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			JsonNode achievements = user.authenticated ? Read("achievements.json") : null;
			bool done = achievements != null && !string.IsNullOrEmpty(achievementID);
			if (done && (achievements[achievementID] == null || (double)achievements[achievementID] < progress))
			{
				achievements[achievementID] = progress;
				Write("achievements.json", achievements);
			}
			Log("ReportProgress " + achievementID + " " + progress + (done ? "" : " failed"));
			Finish(callback, done);
		}

		/// <summary>Keeps the player's best score on the leaderboard, which must be one of the server's.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			JsonNode leaderboards = user.authenticated ? Read("leaderboards.json") : null;
			bool done = leaderboards != null && !string.IsNullOrEmpty(board) && leaderboards[board] is JsonObject;
			if (done && (leaderboards[board][playerId] == null || (long)leaderboards[board][playerId] < score))
			{
				leaderboards[board][playerId] = score;
				Write("leaderboards.json", leaderboards);
			}
			Log("ReportScore " + score + " on " + board + (done ? "" : " failed"));
			Finish(callback, done);
		}

		/// <summary>Google Play's achievements screen: what the player has, as the server holds it.</summary>
		public void ShowAchievementsUI()
		{
			JsonNode achievements = user.authenticated ? Read("achievements.json") : null;
			Console.WriteLine("Google Play achievements" + (achievements == null ? ": not signed in" : ""));
			if (achievements != null)
			{
				foreach (KeyValuePair<string, JsonNode> achievement in achievements.AsObject())
				{
					double progress = (double)achievement.Value;
					Console.WriteLine("  " + achievement.Key + ": " + (progress >= 100 ? "unlocked" : progress + "%"));
				}
			}
		}

		/// <summary>Google Play's leaderboards screen: each leaderboard's scores, best first.</summary>
		public void ShowLeaderboardUI()
		{
			JsonNode leaderboards = user.authenticated ? Read("leaderboards.json") : null;
			Console.WriteLine("Google Play leaderboards" + (leaderboards == null ? ": not signed in" : ""));
			if (leaderboards != null)
			{
				foreach (KeyValuePair<string, JsonNode> board in leaderboards.AsObject())
				{
					string scores = string.Join(", ", board.Value.AsObject()
						.OrderByDescending(entry => (long)entry.Value).Select(entry => entry.Key + " " + entry.Value));
					Console.WriteLine("  " + board.Key + ": " + (scores.Length > 0 ? scores : "no scores"));
				}
			}
		}

		private static void Finish(Action<bool> callback, bool success)
		{
			if (callback != null)
			{
				callback(success);
			}
		}

		/// <summary>A JSON file of the server; null when offline or when the server has no such file.</summary>
		private static JsonNode Read(string path)
		{
			string file = UnityEngine.WWW.MappedFile(Server + path);
			return file != null && File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
		}

		private static void Write(string path, JsonNode json)
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.WriteIndented = true;
			options.IndentCharacter = '\t';
			options.IndentSize = 1;
			File.WriteAllText(UnityEngine.WWW.MappedFile(Server + path), json.ToJsonString(options) + "\n");
		}

		private static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				UnityEngine.Debug.Log("[PlayGamesPlatform] " + message);
			}
		}
	}
}
