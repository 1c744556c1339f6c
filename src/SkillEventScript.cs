using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Skill event files: every text asset in the folder, keyed by its file name. ScriptManager parses
/// one when a skill asks for it.
/// </summary>
public class SkillEventScript
{
	public static void LoadScript(string folderName, Dictionary<string, TextAsset> list)
	{
		foreach(Object asset in Resources.LoadAll(folderName))
		{
			TextAsset textAsset = (TextAsset)asset;
			list.Add(textAsset.name, textAsset);
		}
	}
}
