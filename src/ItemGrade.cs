/*
 * Item grades: None is 0, then Normal (1) through Legend (5), with Max at 6.
 */
using UnityEngine;

public enum ItemGrade
{
	None,

	Normal,
	High,
	Highest,
    Unique,
    Legend,

	Max
}
