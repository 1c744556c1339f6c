/*
 * Battle speeds from Normal (0) to Unlimit (3), with Max at 4 as the end marker.
 */
using UnityEngine;

public enum BattleSpeed
{
	Normal,
	Fast,
    VeryFast,
	Unlimit,

	Max,
}
