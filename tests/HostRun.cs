using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the game from its start, as `dotnet run --project host` does, on a data folder of its own,
/// and gives back what it printed.
/// </summary>
public sealed class HostRun : IDisposable
{
	public readonly string DataFolder;

	public HostRun()
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "mlp-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataFolder);
	}

	/// <summary>
	/// One run of the host with these commands on its standard input; online maps the config server.
	/// </summary>
	public string Play(string commands, bool online = false)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.UseShellExecute = false;
		start.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataFolder;
		start.Environment["UNITY_RANDOM_SEED"] = "1";
		start.Environment["WWW_MAP"] = online ? "config.example=" + Path.Combine(AppContext.BaseDirectory, "server") : "";
		using (Process process = Process.Start(start))
		{
			process.ErrorDataReceived += delegate { };
			process.BeginErrorReadLine();
			process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	/// <summary>
	/// The last screen printed in a run's output: from its last "scene" line on.
	/// </summary>
	public static string LastScreen(string output)
	{
		int start = output.LastIndexOf("\nscene ");
		return start < 0 ? "" : output.Substring(start + 1);
	}

	public void Dispose()
	{
		Directory.Delete(DataFolder, true);
	}
}
