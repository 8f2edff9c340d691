using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the game from its start, as `dotnet run --project host` does, on a data folder of its own,
/// and gives back what it printed.
/// </summary>
public sealed class HostRun : IDisposable
{
	/// <summary>
	/// A command the host does not know: its answer marks the end of what the commands before it printed.
	/// </summary>
	const string SYNC = "sync";

	/// <summary>
	/// A later run's way from the legal advice popup to the map: the age given, then the map's start.
	/// </summary>
	public const string TO_THE_MAP = "wait 30;click SelectAge;click 30;click Accept;wait 20";

	public readonly string DataFolder;

	/// <summary>
	/// The phone's language and region (as LC_ALL names them) for the runs started from now on; the machine's own when null.
	/// </summary>
	public string Language;

	Process process;

	/// <summary>
	/// The servers that MapServer added to WWW_MAP.
	/// </summary>
	string servers = "";

	public HostRun()
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "mlp-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataFolder);
	}

	/// <summary>
	/// One whole run of the host with these commands (';' between them); online maps the config server.
	/// </summary>
	public string Play(string commands, bool online = false)
	{
		Start(online);
		string output = Send(commands);
		Stop();
		return output;
	}

	/// <summary>
	/// Starts a run that goes on command by command (Send) until Stop.
	/// </summary>
	public void Start(bool online = false)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.UseShellExecute = false;
		start.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataFolder;
		start.Environment["UNITY_RANDOM_SEED"] = "1";
		if (Language != null)
		{
			start.Environment["LC_ALL"] = Language;
		}
		start.Environment["WWW_MAP"] = (online ? "config.example=" + Path.Combine(AppContext.BaseDirectory, "server") : "") + servers;
		process = Process.Start(start);
		process.ErrorDataReceived += delegate { };
		process.BeginErrorReadLine();
	}

	/// <summary>
	/// Serves a host, for the runs started from now on, from a copy of a sample server folder (stubs/SAMPLE) in the data
	/// folder, as the game writes to it; gives the copy.
	/// </summary>
	public string MapServer(string host, string sample)
	{
		string folder = Path.Combine(DataFolder, sample);
		string source = Path.Combine(AppContext.BaseDirectory, sample);
		foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(folder, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		servers += ";" + host + "=" + folder;
		return folder;
	}

	/// <summary>
	/// Types these commands (';' between them) and gives back what they printed.
	/// </summary>
	public string Send(string commands)
	{
		process.StandardInput.Write(commands.Replace(";", "\n") + "\n" + SYNC + "\n");
		process.StandardInput.Flush();
		StringBuilder output = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("unknown command: " + SYNC))
		{
			output.Append(line).Append('\n');
		}
		return output.ToString();
	}

	/// <summary>
	/// Plays the level on until an end popup. To win, it touches the biggest groups of the letters that may be the goal's
	/// colour, keeping the one that lowers the goal; to lose, the smallest groups of those letters.
	/// </summary>
	public string PlayToTheEnd(string letters, bool win)
	{
		string screen = LastScreen(Send("screen"));
		for (int move = 0; move < 40 && screen.Contains("\nboard\n") && !screen.Contains("popup GameOver") && !screen.Contains("popup LevelComplete"); move++)
		{
			Board board = new Board(screen);
			int[] cell = board.FindGroup(letters, win);
			if (cell == null)
			{
				cell = board.FindGroup("BPWY", win);
			}
			string goal = Regex.Match(screen, "Goal: [0-9]+").Value;
			screen = LastScreen(Send("swipe " + cell[0] + " " + cell[1] + " up;wait 2;screen"));
			if (win && letters.Length > 1)
			{
				string letter = board.Letter(cell).ToString();
				letters = Regex.Match(screen, "Goal: [0-9]+").Value != goal ? letter : letters.Replace(letter, "");
			}
		}
		return LastScreen(Send("wait 6;screen"));
	}

	public void Stop()
	{
		process.StandardInput.Write("quit\n");
		process.StandardInput.Close();
		process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		process.Dispose();
		process = null;
	}

	/// <summary>
	/// The PlayerPrefs file the runs saved, as text.
	/// </summary>
	public string SavedPrefs()
	{
		return File.ReadAllText(Path.Combine(DataFolder, "playerprefs.json"));
	}

	/// <summary>
	/// Writes the PlayerPrefs file, as the tests move a saved time back.
	/// </summary>
	public void SavePrefs(string prefs)
	{
		File.WriteAllText(Path.Combine(DataFolder, "playerprefs.json"), prefs);
	}

	/// <summary>
	/// Changes one saved string of the PlayerPrefs file.
	/// </summary>
	public void EditSavedString(string key, Func<string, string> change)
	{
		JsonNode prefs = JsonNode.Parse(SavedPrefs());
		prefs["strings"][key] = change((string)prefs["strings"][key]);
		SavePrefs(prefs.ToJsonString());
	}

	/// <summary>
	/// Saves the first levels as done, as a player who got there. The game's file of the levels, which it reads over the
	/// saved ones, goes.
	/// </summary>
	public void LevelsDone(int count)
	{
		File.Delete(Path.Combine(DataFolder, "playerData.dat"));
		EditSavedString("MLPPLAYER_DATA_PREF", delegate(string data)
		{
			JsonObject player = JsonNode.Parse(data).AsObject();
			JsonArray levels = new JsonArray();
			for (int level = 1; level <= count; level++)
			{
				levels.Add(JsonNode.Parse("{\"id\":\"" + level + "\",\"score\":\"1000\",\"stars\":\"2\",\"times_entered\":\"1\"}"));
			}
			player["levels"] = levels;
			return player.ToJsonString();
		});
	}

	/// <summary>
	/// The last screen printed in a run's output: from its last "scene" line on.
	/// </summary>
	public static string LastScreen(string output)
	{
		int start = ("\n" + output).LastIndexOf("\nscene ");
		return start < 0 ? "" : output.Substring(start);
	}

	public void Dispose()
	{
		if (process != null)
		{
			Stop();
		}
		Directory.Delete(DataFolder, true);
	}
}
