/*
 * Skill slot positions; Start and Counter both equal 0, the belong slots span 3–10, the select
 * slots span 11–14, and Max is 15.
 */
using UnityEngine;

public enum SkillSlotIndex
{
	Start = 0,

	Counter = 0,
	Recovery = 1,
	Attack = 2,

	Belong1 = 3,
	Belong2 = 4,
	Belong3 = 5,
	Belong4 = 6,
	Belong5 = 7,
	Belong6 = 8,
	Belong7 = 9,
	BelongLast = 10,
	
    Select1 = 11,
    Select2 = 12,
    Select3 = 13,
    SelectLast = 14,

	Max,
}
