/*
 * Loads a battle map from an XML text asset and owns the resulting grid of Tile objects, along
 * with spawn-tile tables, an ordered patrol route and placed props. SetMap walks the children of
 * PROPERTY: BACKGROUND moves the scene's map plane, GRID's SIZE builds the grid through SetTile
 * before its TILE entries fill it, and OBJECT clones props under this transform. SetTile and Reset
 * share m_tileArray, m_bottom and m_right, so every grid loop follows the size set last. Reset
 * destroys all tiles and props and empties every table. Spawn lookups and patrol queries read the
 * tables that SetMap filled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The battle map: the tile grid read from a map file that BattleMapTool saved, its spawn tiles,
/// patrol waypoints and props, and the PathFinding that works on the grid.
/// Tile [v, h] sits at (v * m_tileSize, 0, h * m_tileSize), as in the tool.
/// </summary>
public class TileManager : FFMonoBehaviour
{
	static TileManager instance;
	public static TileManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Distance in world units between neighbouring tile centres, so tile [2, 3] sits at (2.4, 0,
	/// 3.6).
	/// </summary>
	public float m_tileSize = 1.2f;
	public int m_bottom;	//세로(x 축) 타일 수
	public int m_right;		//가로(z 축) 타일 수

	/// <summary>
	/// Indexed [vertical, horizontal]. It is null until SetTile runs and again after Reset, and
	/// m_bottom and m_right always hold its bounds.
	/// </summary>
	Tile[,] m_tileArray;

	//젠 번호 -> 타일
	Dictionary<int, Tile> m_playerGen = new Dictionary<int, Tile>();
	Dictionary<int, Tile> m_npcGen = new Dictionary<int, Tile>();
	Dictionary<int, Tile> m_enemyGen = new Dictionary<int, Tile>();

	//번호 순으로 정렬, 정찰은 이 순서로 돈다
	List<WayPoint> m_wayPointList = new List<WayPoint>();

	List<GameObject> m_objectList = new List<GameObject>();

	PathFinding m_pathFinding = new PathFinding();

	public PathFinding pathFinding
	{
		get { return m_pathFinding; }
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	/// <summary>
	/// Reads Resources/GameData/Map/&lt;mapName&gt; in the layout BattleMapTool.Save writes. The
	/// background goes to the battle scene's map plane, where the camera starts.
	/// </summary>
	public void SetMap(string mapName)
	{
		string filePath = string.Format("GameData/Map/{0}", mapName);

		TextAsset xmlAsset = Resources.Load(filePath) as TextAsset;
		if (xmlAsset == null)
		{
			Debug.Log(string.Format("{0}.xml file is null!!", filePath));
			return;
		}

		XmlDocument doc = new XmlDocument();
		// With no resolver, the parser fetches no external resources the text may refer to.
		doc.XmlResolver = null;
		doc.LoadXml(xmlAsset.text);

		XmlNode selectNode = doc.SelectSingleNode("PROPERTY");
		if (selectNode == null)
			return;

		foreach (XmlNode node in selectNode.ChildNodes)
		{
			switch (node.Name)
			{
			case "BACKGROUND":
				string name = string.Empty;
				Vector3 pos = Vector3.zero;
				// The plane sits just below tile height 0 and has zero y scale, so the tiles draw
				// above it.
				pos.y = -0.01f;
				Vector3 size = Vector3.one;
				size.y = 0.0f;

				foreach (XmlAttribute attribute in node.Attributes)
				{
					switch (attribute.Name)
					{
					case "Name": name = attribute.Value; break;
					case "PosX": pos.x = float.Parse(attribute.Value); break;
					case "PosZ": pos.z = float.Parse(attribute.Value); break;
					case "SizeX": size.x = float.Parse(attribute.Value); break;
					case "SizeZ": size.z = float.Parse(attribute.Value); break;
					}
				}

				GameObject map = BattleScene.Instance.m_map;
				map.transform.position = pos;
				map.transform.localScale = size;
				map.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load(string.Format("Textures/Map/{0}", name), typeof(Texture));
				break;

			case "GRID":
				foreach (XmlNode childNode in node.ChildNodes)
				{
					switch (childNode.Name)
					{
					case "SIZE":
						int verticalNum = 0;
						int horizontalNum = 0;
						foreach (XmlAttribute attribute in childNode.Attributes)
						{
							switch (attribute.Name)
							{
							case "x": verticalNum = int.Parse(attribute.Value); break;
							case "y": horizontalNum = int.Parse(attribute.Value); break;
							}
						}
						// SIZE must come before any TILE, because TILE indexes the array built
						// here. A later SIZE would call Reset, dropping the tiles, spawns and
						// waypoints already read.
						SetTile(verticalNum, horizontalNum);
						break;

					case "TILE":
						Tile tile = null;
						int x = 0;
						foreach (XmlAttribute attribute in childNode.Attributes)
						{
							// The tool writes x and y first, so the tile is known before the rest.
							switch (attribute.Name)
							{
							case "x":
								x = int.Parse(attribute.Value);
								break;
							case "y":
								// x must be read before y, since y looks the tile up with the
								// current x. An index outside the grid throws here.
								tile = m_tileArray[x, int.Parse(attribute.Value)];
								break;
							case "index":
								tile.terrain = (MapTerrain)System.Enum.Parse(typeof(MapTerrain), attribute.Value);
								break;
							// Each level above 1 adds one AddLevel call: level 3 calls it twice,
							// and level 1 or less adds nothing.
							case "level":
								//레벨 1 이 기본 높이
								for (int level = int.Parse(attribute.Value); level > 1; --level)
								{
									tile.AddLevel();
								}
								break;
							case "playergen":
								// A repeated spawn number overwrites the earlier entry, so the
								// last tile with that number wins.
								m_playerGen[int.Parse(attribute.Value)] = tile;
								break;
							case "npcgen":
								m_npcGen[int.Parse(attribute.Value)] = tile;
								break;
							case "enemygen":
								m_enemyGen[int.Parse(attribute.Value)] = tile;
								break;
							case "waypoint":
								WayPoint wayPoint = new WayPoint();
								wayPoint._index = int.Parse(attribute.Value);
								wayPoint._Tile = tile;
								// Waypoints are added in file order and sorted only after the
								// whole file is read.
								m_wayPointList.Add(wayPoint);
								break;
							}
						}
						break;
					}
				}
				break;

			case "OBJECT":
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name != "OBJ")
						continue;

					Vector3 position = Vector3.zero;
					int angle = 0;
					string objName = string.Empty;
					foreach (XmlAttribute attribute in childNode.Attributes)
					{
						switch (attribute.Name)
						{
						case "name": objName = attribute.Value; break;
						case "x": position.x = float.Parse(attribute.Value); break;
						case "y": position.y = float.Parse(attribute.Value); break;
						case "z": position.z = float.Parse(attribute.Value); break;
						case "angle": angle = int.Parse(attribute.Value); break;
						}
					}

					GameObject go = ResourceManager.Instance.ClonePrefab(objName, position);
					go.transform.parent = transform;
					// Turns the prop about the y axis by angle degrees, after it has been placed
					// at its position.
					go.transform.Rotate(new Vector3(0, angle, 0));
					m_objectList.Add(go);
				}
				break;
			}
		}

		// Patrol follows list order, so waypoints read as 3, 1, 2 become 1, 2, 3.
		m_wayPointList.Sort((a, b) => a._index.CompareTo(b._index));
	}

	/// <summary>
	/// Builds a blank grid, replacing the old one.
	/// </summary>
	public void SetTile(int verticalNum, int horizontalNum)
	{
		if (m_tileArray != null)
		{
			// An existing grid is destroyed along with its props, spawns and waypoints before the
			// new one is built.
			Reset();
		}

		m_bottom = verticalNum;
		m_right = horizontalNum;
		m_tileArray = new Tile[m_bottom, m_right];

		for (int i = 0; i < m_bottom; ++i)
		{
			for (int j = 0; j < m_right; ++j)
			{
				Vector3 pos = new Vector3(i * m_tileSize, 0.0f, j * m_tileSize);

				GameObject go = ResourceManager.Instance.ClonePrefab("Tile", pos);
				go.name = string.Format("Tile{0}_{1}", i, j);
				go.tag = "Tile";
				go.transform.parent = transform;

				Tile tile = go.GetComponent<Tile>();
				tile.pos = pos;
				// Gives the tile its owner and grid coordinates, which GetTile bounds-checks
				// against m_bottom and m_right.
				tile.SetTileIndex(this, i, j);

				m_tileArray[i, j] = tile;
			}
		}
	}

	//모든 타일의 지형을 한 번에
	public void SetTileProperty(MapTerrain terrain)
	{
		for (int i = 0; i < m_bottom; ++i)
		{
			for (int j = 0; j < m_right; ++j)
			{
				m_tileArray[i, j].terrain = terrain;
			}
		}
	}

	/// <summary>
	/// Clears every tile's team flags, then marks them as seen by turnUnit (none when null). All
	/// tiles are cleared first, because an enemy tile also weights its neighbours.
	/// </summary>
	public void ResetTileProperty(Unit turnUnit)
	{
		for (int i = 0; i < m_bottom; ++i)
		{
			for (int j = 0; j < m_right; ++j)
			{
				m_tileArray[i, j].ReSetProperty();
			}
		}

		if (turnUnit == null)
			return;

		for (int i = 0; i < m_bottom; ++i)
		{
			for (int j = 0; j < m_right; ++j)
			{
				m_tileArray[i, j].SetProperty(turnUnit);
			}
		}
	}

	public void Reset()
	{
		for (int i = 0; i < m_bottom; ++i)
		{
			for (int j = 0; j < m_right; ++j)
			{
				Destroy(m_tileArray[i, j].gameObject);
			}
		}

		for (int i = 0; i < m_objectList.Count; ++i)
		{
			Destroy(m_objectList[i]);
		}
		// The list is cleared so a later Reset does not destroy the same props again.
		m_objectList.Clear();

		m_playerGen.Clear();
		m_npcGen.Clear();
		m_enemyGen.Clear();
		m_wayPointList.Clear();

		m_tileArray = null;
		m_bottom = 0;
		m_right = 0;
	}

	//격자 밖이면 null
	public Tile GetTile(int verticalIndex, int horizonIndex)
	{
		// Valid indexes are 0 to m_bottom - 1. With m_bottom 10, index 10 gives null instead of
		// throwing.
		if (verticalIndex < 0 || verticalIndex >= m_bottom)
			return null;

		if (horizonIndex < 0 || horizonIndex >= m_right)
			return null;

		return m_tileArray[verticalIndex, horizonIndex];
	}

	#region 젠 타일
	public Tile GetPlayerGen(int genIndex)
	{
		Tile tile = null;
		// TryGetValue leaves tile null when no spawn has that number, so callers get null for a
		// missing spawn.
		m_playerGen.TryGetValue(genIndex, out tile);
		return tile;
	}

	public Dictionary<int, Tile> GetPlayerGenList()
	{
		// Returns the live dictionary itself, so a caller that changes it also changes later
		// lookups.
		return m_playerGen;
	}

	public Tile GetRandomPlayerGen()
	{
		return GetRandomGen(m_playerGen);
	}

	public Tile GetNpcGen(int genIndex)
	{
		Tile tile = null;
		m_npcGen.TryGetValue(genIndex, out tile);
		return tile;
	}

	public Tile GetRandomNpcGen()
	{
		return GetRandomGen(m_npcGen);
	}

	public Tile GetEnemyGen(int genIndex)
	{
		Tile tile = null;
		m_enemyGen.TryGetValue(genIndex, out tile);
		return tile;
	}

	public Tile GetRandomEnemyGen()
	{
		return GetRandomGen(m_enemyGen);
	}

	//비어 있는 젠 타일 중 하나, 모두 차 있으면 null
	Tile GetRandomGen(Dictionary<int, Tile> genList)
	{
		List<Tile> emptyList = new List<Tile>();
		foreach (Tile tile in genList.Values)
		{
			// A spawn tile is free when GetUseUnit returns null. The integer Random.Range below
			// excludes its max, so any free tile can be picked.
			if (tile.GetUseUnit() == null)
			{
				emptyList.Add(tile);
			}
		}

		if (emptyList.Count == 0)
			return null;

		return emptyList[Random.Range(0, emptyList.Count)];
	}
	#endregion

	#region 정찰 경로
	public WayPoint FindNearWayPoint(Tile tile)
	{
		WayPoint nearWayPoint = null;
		for (int i = 0; i < m_wayPointList.Count; ++i)
		{
			// Strict less-than keeps the earlier waypoint on ties, which is the lower index after
			// the sort. With no waypoints, the method returns null.
			if (nearWayPoint == null || m_wayPointList[i]._Tile.CalcDest(tile) < nearWayPoint._Tile.CalcDest(tile))
			{
				nearWayPoint = m_wayPointList[i];
			}
		}
		return nearWayPoint;
	}

	//마지막 다음은 처음으로 돌아간다
	public WayPoint FindNextWayPoint(WayPoint wayPoint)
	{
		// With three waypoints, the last one (position 2) gives 3, which wraps to 0. A waypoint
		// not in the list gives -1 + 1, so the route starts at the first waypoint.
		int index = m_wayPointList.IndexOf(wayPoint) + 1;
		if (index >= m_wayPointList.Count)
		{
			index = 0;
		}
		return m_wayPointList[index];
	}
	#endregion
}
