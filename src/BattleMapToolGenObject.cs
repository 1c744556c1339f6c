using UnityEngine;

/// <summary>
/// A spawn marker: its slot number in the team's spawn array and the tile it stands on.
/// </summary>
public class BattleMapToolGenObject : BattleMapToolBasicObject
{
	public int genIndex { get; set; }

	public TeamIndex teamIndex { get; set; }

	public BattleMapToolTile parentTile { get; set; }

	public override void Awake ()
	{
		base.Awake ();

		gameObject.tag = "GenObject";
	}

	public override bool IsGenObject ()
	{
		return true;
	}
}
