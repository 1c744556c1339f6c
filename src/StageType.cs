/*
 * Stage kinds, None (0) through Masu (5), with Max at 6; the endless training panel looks up its
 * stage list by Endless.
 */
using UnityEngine;

public enum StageType
{
	None,

    Story,
    CleanupMyst,
    Event,
	Endless,
	Masu,

    Max
}
