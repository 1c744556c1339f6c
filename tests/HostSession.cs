using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;

/// <summary>
/// Runs the host the way a player does: in a folder of its own holding a copy of the game data, with
/// typed lines on standard input. The folder (and so the saves) stays for the next Run.
/// </summary>
public sealed class HostSession : IDisposable
{
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// A fresh game's action points come back from its install day's midnight (ActionPointTimer.SyncTimer), so just after
	/// midnight it starts with almost none. The tests, and the hosts they start, run in a zone where it is about noon.
	/// </summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void AtNoon()
	{
		int hours = 12 - DateTime.UtcNow.Hour;
		Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
		TimeZoneInfo.ClearCachedData();
	}

	public HostSession()
	{
		string repo = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(repo, "Game.csproj")))
			repo = Path.GetDirectoryName(repo);
		CopyFolder(Path.Combine(repo, "Assets"), Path.Combine(Folder, "Assets"));
	}

	static void CopyFolder(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from))
			File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		foreach (string dir in Directory.GetDirectories(from))
			CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
	}

	/// <summary>Starts the host on the scene (the game when null), types the lines, returns what it printed.</summary>
	public string Run(string scene, params string[] lines)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + (scene == null ? "" : " " + scene))
		{
			WorkingDirectory = Folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		foreach (var setting in Settings)
			info.Environment[setting.Key] = setting.Value;
		using (Process process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			var output = process.StandardOutput.ReadToEndAsync();
			process.StandardInput.Write(string.Join("\n", lines) + "\n");
			process.StandardInput.Close();
			if (!process.WaitForExit(120000))
				process.Kill();
			return output.Result + error.Result;
		}
	}

	public readonly System.Collections.Generic.Dictionary<string, string> Settings = new System.Collections.Generic.Dictionary<string, string>();

	public string ReadFile(string path) { return File.ReadAllText(Path.Combine(Folder, path)); }

	// The sign-in that restores the cloud backup (AndMenuPanel.LoadData), and the game's closing backup.
	public static readonly string[] SignIn = { "wait 7", "send LoginScene/m_settingLanguagePanel SelectEnglish", "wait 2", "send LoginScene/m_andMenuPanel LoadData", "wait 5" };
	public static readonly string[] BackUp = { "key Escape", "wait 1", "send UIRoot/Camera/Center/GameEndPanel BackupData", "wait 1" };

	/// <summary>The cloud backup (saved games' snapshot), as the sign-in finds it and the game writes it.</summary>
	public void PlaceBackup(string backup)
	{
		Directory.CreateDirectory(Path.Combine(Folder, "Saves", "Snapshots"));
		File.WriteAllText(Path.Combine(Folder, "Saves", "Snapshots", "FirstTactics"), backup);
	}

	public XmlDocument ReadBackup()
	{
		XmlDocument saved = new XmlDocument();
		saved.LoadXml(ReadFile("Saves/Snapshots/FirstTactics"));
		return saved;
	}

	/// <summary>
	/// A returning player: the cloud backup is restored through the sign-in, the lines are typed, and the game backs
	/// up again; returns what the host printed, and the closing backup in saved.
	/// </summary>
	public static string PlayFromBackup(string backup, out XmlDocument saved, string adResult, params string[] lines)
	{
		using (HostSession session = new HostSession())
		{
			session.PlaceBackup(backup);
			if (adResult != null)
				session.Settings["GAME_AD_RESULT"] = adResult;
			string output = session.Run(null, SignIn.Concat(lines).Concat(BackUp).ToArray());
			saved = session.ReadBackup();
			return output;
		}
	}

	public void Dispose()
	{
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
