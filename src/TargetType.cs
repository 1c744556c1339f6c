/*
 * Target kinds, from None (0) through GlobalFriendly (6), with Max at 7.
 */
using UnityEngine;

public enum TargetType
{
    None,

    EnemyTarget,
    FriendlyTarget,
    TileTarget,
    SelfTarget,
    GlobalEnemy,
    GlobalFriendly,

    Max
}
