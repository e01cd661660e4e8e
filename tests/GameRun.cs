// Runs the start program as a player would: a fresh process per start, typed commands, one data folder.
using System;
using System.Diagnostics;
using System.IO;

public sealed class GameRun : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public GameRun() { Directory.CreateDirectory(Data); }

	// Starts the game, types the commands, and returns everything it printed.
	public string Play(params string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		info.Environment["GAME_DATA"] = Data;
		using (Process p = Process.Start(info))
		{
			var error = p.StandardError.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.WriteLine("quit");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000)) p.Kill();
			return output + error.Result;
		}
	}

	// What each "look" printed, in order.
	public static string[] Looks(string output)
	{
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(output.Split('\n'), l => l.StartsWith("> scene ")));
	}

	public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(Data, name)); }

	public void Dispose() { try { Directory.Delete(Data, true); } catch (IOException) { } }
}
