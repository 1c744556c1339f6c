/*
 * Unit roles, from None (0) through Structure (7), with Max at 8.
 */
using UnityEngine;

public enum UnitType
{
    None,

    Defender,
    Attacker,
    Dog,
    Ranger,
    Magician,
    Healer,
    Structure,

    Max
}
