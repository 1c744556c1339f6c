/*
 * Conditions that end a battle, from None (0) through UnitKill (5), with Max at 6.
 */
using UnityEngine;

public enum GameEndConditionType
{
	None,

	AllDead,
    AllKill,
	ReachTotalTurn,
	UnitDead,
    UnitKill,


	Max,
}
