/*
 * Team lineup orderings with the same members and values as StageLineupIndex.
 */
using UnityEngine;

public enum TeamLineupIndex
{
	None,

	Name,
	Level,
	Type,
	Max,
}
