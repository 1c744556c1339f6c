/*
 * Stage lineup orderings by name, level or type; None is 0 and Max is 4.
 */
using UnityEngine;

public enum StageLineupIndex
{
	None,

	Name,
	Level,
	Type,
	Max,
}
