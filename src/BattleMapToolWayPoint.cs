using UnityEngine;

/// <summary>
/// A patrol waypoint marker: its order number and the tile it stands on.
/// </summary>
public class BattleMapToolWayPoint : BattleMapToolBasicObject
{
	public int wayPointIndex { get; set; }

	public BattleMapToolTile parentTile { get; set; }

	public override void Awake ()
	{
		base.Awake ();

		// Waypoints are picked like spawns.
		gameObject.tag = "GenObject";
	}

	public override bool IsWayPoint ()
	{
		return true;
	}
}
