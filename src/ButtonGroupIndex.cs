/*
 * Skill button groups, with None at 0 and no Max end marker.
 */
using UnityEngine;

public enum ButtonGroupIndex
{
	None,

	BelongSkill,
	SelectSkill,
	ActiveNotHave,
}
