/*
 * Unit stat indices, from None (0) through GainAssets (23), with Max at 24; EnhanceStatusIndex
 * repeats this list in the same order, so the numbers match.
 */
using UnityEngine;

public enum StatusIndex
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
