using UnityEngine;

/// <summary>
/// One grid cell of the map tool. Level 1 is the base height; each added level raises the tile by
/// m_levelHeight, and spawns, waypoints and props are placed on its top.
/// </summary>
public class BattleMapToolTile : BattleMapToolBasicObject
{
	public float m_levelHeight = 0.5f;

	int m_level = 1;

	// 레벨 1 일 때의 위치
	public Vector3 pos { get; set; }

	public MapTerrain terrainType { get; set; }

	public override void Awake ()
	{
		base.Awake ();

		// BattleMapTool picks only objects with this tag.
		gameObject.tag = "MaptoolTile";
	}

	/// <summary>
	/// Shows the new tile with the terrainType that the caller set before.
	/// </summary>
	public void AddTile ()
	{
		m_level = 1;
		ChangeTile (terrainType);
	}

	public void ChangeTile (MapTerrain terrain)
	{
		terrainType = terrain;

		m_material = (Material)Resources.Load (string.Format ("Materials/Tile/Editor/{0}", terrainType));
		SetMaterial (m_material);
	}

	public void AddLevel ()
	{
		++m_level;

		transform.position = pos + Vector3.up * ((m_level - 1) * m_levelHeight);
	}

	public int GetLevel ()
	{
		return m_level;
	}

	public Vector3 GetObjectPos ()
	{
		return transform.position;
	}

	public override bool IsTile ()
	{
		return true;
	}
}
