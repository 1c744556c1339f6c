/*
 * Item categories, from None (0) through EnhanceRune (10), with Max at 11.
 */
using UnityEngine;

public enum ItemType
{
	None,

	SoulStone,
    SummonSoulStone,
	SkillBook,
    Rune,
    Ticket,
    Potion,
    Token,
    Asset,
    RebirthStone,
    EnhanceRune,

	Max
}
