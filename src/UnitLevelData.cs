using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// Balance of one unit at one grade: the level 1 stats and the gain per level. One csv row per unit
/// and grade under a header of UnitIndex, Grade and stat columns: a StatusIndex name is the level 1
/// value, the same name with "Up" the gain per level; stats without a column stay 0.
/// </summary>
public class UnitLevelData
{
	public UnitStatusData _baseStat		= new UnitStatusData();
	public UnitStatusData _levelUpStat	= new UnitStatusData();

	//--------------------------------------------------------
	//유닛 인덱스마다 등급순 배열 (등급 1 이 0번)
	public static void LoadScript(string fileName, Dictionary<int, UnitLevelData[]> list)
	{
		string[] header;
		foreach(string[] values in Util.LoadCsvRows(fileName, out header))
		{
			int unitIndex = 0;
			int grade = 1;
			UnitLevelData data = new UnitLevelData();

			for(int j=0; j<header.Length; ++j)
			{
				switch(header[j])
				{
				case "UnitIndex":
					unitIndex = int.Parse(values[j]);
					break;
				case "Grade":
					grade = int.Parse(values[j]);
					break;
				default:
					if(header[j].EndsWith("Up"))
					{
						StatusIndex upIndex = (StatusIndex)Enum.Parse(typeof(StatusIndex), header[j].Substring(0, header[j].Length - 2));
						data._levelUpStat.SetStatValue(upIndex, float.Parse(values[j]));
					}
					else
					{
						StatusIndex baseIndex = (StatusIndex)Enum.Parse(typeof(StatusIndex), header[j]);
						data._baseStat.SetStatValue(baseIndex, float.Parse(values[j]));
					}
					break;
				}
			}

			UnitLevelData[] gradeList;
			list.TryGetValue(unitIndex, out gradeList);
			if(gradeList == null || gradeList.Length < grade)
			{
				Array.Resize(ref gradeList, grade);
				list[unitIndex] = gradeList;
			}

			gradeList[grade-1] = data;
		}
	}
}
