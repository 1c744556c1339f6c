/*
 * Reads a csv of per-stat value ranges into the given dictionary, keyed by stat. Cells are matched
 * to columns by header name, so column order does not matter, and unknown columns are logged and
 * skipped.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// Per-level value range of one rune stat. One csv row per stat under the header Status,Min,Max.
/// </summary>
public class EnhanceSkillScript
{
	public float _min;
	public float _max;

	public static void LoadScript(string fileName, Dictionary<EnhanceStatusIndex, EnhanceSkillScript> list)
	{
		string[] header;
		foreach(string[] values in Util.LoadCsvRows(fileName, out header))
		{
			EnhanceStatusIndex status = EnhanceStatusIndex.None;
			EnhanceSkillScript script = new EnhanceSkillScript();

			for(int j=0; j<header.Length; ++j)
			{
				switch(header[j])
				{
				case "Status":
					// Enum.Parse accepts a member name or a number and throws on any other text.
					status = (EnhanceStatusIndex)Enum.Parse(typeof(EnhanceStatusIndex), values[j]);
					break;
				case "Min":
					script._min = float.Parse(values[j]);
					break;
				case "Max":
					script._max = float.Parse(values[j]);
					break;
				default:
					Debug.Log(string.Format("Invalid Column name={0}", header[j]));
					break;
				}
			}

			// Add throws on a repeated status; a file without a Status column puts every row under
			// None, so its second row throws.
			list.Add(status, script);
		}
	}
}
