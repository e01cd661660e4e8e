// Runs the start program as a player would: a fresh process per start, typed commands, one data folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

public sealed class GameRun : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	// The shop's address (WWW_SERVER) for the game's web requests; none means offline.
	public string Server;

	public GameRun() { Directory.CreateDirectory(Data); }

	// Starts the game, types the commands, and returns everything it printed.
	// The same, with the commands given in parts.
	public string Play(params string[][] parts) { return Play(parts.SelectMany(p => p).ToArray()); }

	public string Play(params string[] commands)
	{
		using (Session game = Start())
		{
			foreach (string c in commands) game.Do(c);
			return game.Quit();
		}
	}

	// Starts the game for commands typed one at a time, each answered before the next.
	public Session Start() { return new Session(Data, Server); }

	public sealed class Session : IDisposable
	{
		readonly Process process;
		readonly System.Threading.Tasks.Task<string> error;
		readonly StringBuilder output = new StringBuilder();

		internal Session(string data, string server)
		{
			var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"")
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			info.Environment["GAME_DATA"] = data;
			if (server != null) info.Environment["WWW_SERVER"] = server;
			process = Process.Start(info);
			error = process.StandardError.ReadToEndAsync();
		}

		// Types one command and returns what the game printed up to the line that answers it.
		public string Do(string command)
		{
			process.StandardInput.WriteLine(command);
			var said = new StringBuilder();
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null)
			{
				said.AppendLine(line);
				if (line.StartsWith("> ")) break;
			}
			output.Append(said);
			return said.ToString();
		}

		// Leaves the game and returns everything it printed.
		public string Quit()
		{
			if (!process.HasExited)
			{
				process.StandardInput.WriteLine("quit");
				process.StandardInput.Close();
				output.Append(process.StandardOutput.ReadToEnd());
				if (!process.WaitForExit(120000)) process.Kill();
			}
			return output + error.Result;
		}

		public void Dispose() { Quit(); process.Dispose(); }
	}

	// What each "look" printed, in order.
	public static string[] Looks(string output)
	{
		return output.Split('\n').Where(l => l.StartsWith("> scene ")).ToArray();
	}

	// The shop's stand-in on a free local port, with its codes file and storage folder ("shop") in the data folder.
	public OrderServer Shop(params string[] codes)
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		System.IO.File.WriteAllLines(Path.Combine(Data, "codes.txt"), codes);
		Server = "http://127.0.0.1:" + port;
		return new OrderServer(port, Path.Combine(Data, "codes.txt"), Path.Combine(Data, "shop"));
	}

	public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(Data, name)); }

	public void Dispose() { try { Directory.Delete(Data, true); } catch (IOException) { } }
}
