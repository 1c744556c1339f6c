/*
 * Equipment slots, Head (1) through Weapon (5), with None at 0 and Max at 6.
 */
using UnityEngine;

public enum EquipIndex
{
	None,

	Head,
	Body,
	Pants,
	Shoes,
	Weapon,

	Max,
}
