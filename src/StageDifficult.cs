/*
 * Difficulty levels, from Normal (0) to OhMyGod (4), with Max at 5 as the end marker.
 */
using UnityEngine;

public enum StageDifficult
{
	Normal,
	Hard,
	Hell,
	Impossible,
	OhMyGod,

	Max,
}
