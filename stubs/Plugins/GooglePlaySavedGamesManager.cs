// Stand-in for the saved-games plug-in: keeps each snapshot's bytes in the file <persistentDataPath>/Snapshots/NAME and loads them back by name.
using System;
using System.IO;
using UnityEngine;

public class GooglePlaySavedGamesManager
{
	static GooglePlaySavedGamesManager instance;

	public static GooglePlaySavedGamesManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GooglePlaySavedGamesManager();
			}
			return instance;
		}
	}

	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;

	static string SnapshotPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, "Snapshots", name);
	}

	// The description, cover image and played time are not kept: only the game reads snapshots back.
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] spanshotData, long playedTime)
	{
		string path = SnapshotPath(name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, spanshotData);

		if (ActionGameSaveResult != null)
		{
			ActionGameSaveResult(new GP_SpanshotLoadResult(new GP_Snapshot(spanshotData)));
		}
	}

	public void LoadSpanshotByName(string name)
	{
		string path = SnapshotPath(name);
		GP_Snapshot snapshot = File.Exists(path) ? new GP_Snapshot(File.ReadAllBytes(path)) : null;

		if (ActionGameSaveLoaded != null)
		{
			ActionGameSaveLoaded(new GP_SpanshotLoadResult(snapshot));
		}
	}
}
