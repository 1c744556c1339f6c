/*
 * Turn event steps, from None (0) through EndTurn (7), with Max at 8 as the end marker.
 */
using UnityEngine;

public enum TurnEventIndex
{
    None,

    UnitActionEnd,
    TurnListDeadEffect,
    CheckCounter,
    CheckReaction,
    PrefareTurnEnd,
    TurnListEndEffectEnd,
    EndTurn,

    Max,
}
