/*
 * Weapon kinds, from None (0) through Sword (10), with Max at 11.
 */
using UnityEngine;

public enum UnitWeapon
{
    None,

    Axe,
    Bow,
    DoubleAxe,
    Mace,
    Pike,
    Rifle,
    RuneAxe,
    Shield,
    Staff,
    Sword,
	Max,
}
