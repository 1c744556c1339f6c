/*
 * Enhancement stat slots in the same order as StatusIndex, so each value equals its StatusIndex
 * counterpart, from None (0) to Max (24).
 */
using UnityEngine;

public enum EnhanceStatusIndex
{
	None,

	MaxHealthPoint,
	MaxManaPoint,
	PhysicalAttack,
	MagicalAttack,
	PhysicalDefence,
	MagicalDefence,
	Critical,
	CriticalDamage,
	Block,
	TurnSpeed,
	Move,
	Evade,
	EvadeCounter,
	ArmorPenetration,
	AddDamage,
	ReduceDamage,
	EvadeDeath,

	ReAction,
	AdditionalAttack,
	KillInstance,
	Stun,
	RegistEffect,
	GainAssets,

	Max,
}
