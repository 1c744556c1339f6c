/*
 * Team sides starting at PLAYER (0); NONE follows Max, so it is 5, outside the team range of 0–3.
 */
using UnityEngine;

public enum TeamIndex
{
    PLAYER,
    ENEMY,
    NPC,
    ENEMYNPC,

    Max,
    NONE
}
