using UnityEngine;

/// <summary>
/// Base of a map tile: its world position and the next tile of the path a unit walks.
/// </summary>
public class BasicTileNode : FFMonoBehaviour
{
	//PathFinding 이 경로를 그릴 때 이어 주고, MoveState 가 따라 걷는다
	public BasicTileNode pathChild { get; set; }

	public virtual Vector3 pos
	{
		get { return transform.position; }
		set { transform.position = value; }
	}
}
