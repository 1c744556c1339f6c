using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Experience a level needs before the next one: for the player (_playerExp) and, paid in soul,
/// for a teammate (_unitExp). One csv row per level under the header Level,PlayerExp,UnitExp.
/// </summary>
public class LevelExpTable
{
	public int _playerExp;
	public int _unitExp;

	public static void LoadScript(string fileName, Dictionary<int, LevelExpTable> list)
	{
		string[] header;
		foreach(string[] values in Util.LoadCsvRows(fileName, out header))
		{
			int level = 0;
			LevelExpTable script = new LevelExpTable();

			for(int j=0; j<header.Length; ++j)
			{
				switch(header[j])
				{
				case "Level":
					level = int.Parse(values[j]);
					break;
				case "PlayerExp":
					script._playerExp = int.Parse(values[j]);
					break;
				case "UnitExp":
					script._unitExp = int.Parse(values[j]);
					break;
				default:
					Debug.Log(string.Format("Invalid Column name={0}", header[j]));
					break;
				}
			}

			list.Add(level, script);
		}
	}
}
