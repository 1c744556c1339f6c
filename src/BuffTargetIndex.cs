/*
 * Buff targets: the owner, a target unit or a tile; None is 0 and Max is 4.
 */
using UnityEngine;

public enum BuffTargetIndex
{
    None,

    Owner,
    TargetUnit,
    Tile,

	Max
}
