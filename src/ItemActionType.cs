/*
 * Item use actions, from None (0) through VipTicket (9), with Max at 10 as the end marker.
 */
using UnityEngine;

public enum ItemActionType
{
    None,

    CleanupTicket,
    ActionPointPotion,
    StaminaPotion,
	EnhanceCancelPotion,
	LevelUpPotion,
    EventDungeonOpen,
	MasuDungeonOpen,
	SummonSoulStone,
    VipTicket,

	Max,
}
