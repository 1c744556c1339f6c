/*
 * AI tile checks: None is 0, then StayCurrTile (1) through TargetWayPoint (10), with Max at 11 as
 * the end marker.
 */
using UnityEngine;

public enum AITileCheckIndex
{
	None,

	StayCurrTile,
	FindBestAttackSkillTile,
	FindBestMoveTileNumTarget,
	DangerousTile,
	EnemyNearTile,
	FriendlyNearTile,
	LowHpEnemyNearTile,
	LowHpFriendlyNearTile,
	MarchNexus,
	TargetWayPoint,

	Max
}
