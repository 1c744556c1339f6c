/*
 * Runs an in-scene battle map editor that builds a grid of tile objects, lets the user select
 * tiles and placed items with the mouse, paints terrain, drops spawn markers, waypoints and prop
 * objects, and reads and writes the whole layout as an XML resource. Update turns left clicks into
 * a selection held in m_clickObject, and the popup-driven methods (PlayerGen, NpcGen, EnemyGen,
 * WayPoint, AddObject, RemoveObject) act on that selection. Tiles live in m_tileArray indexed [x,
 * y], sized by m_verticalNum and m_horizontalNum, while spawns and waypoints sit in fixed slot
 * arrays whose index is the number stored in the file. LoadMap builds the grid through SetTile
 * before SetTileProperty fills individual tiles, so a SIZE element must come before TILE elements.
 * Save rebuilds the PROPERTY node from this state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class BattleMapTool : FFMonoBehaviour
{
	/// <summary>
	/// Set in Awake and returned by Instance, so the last tool to awake is the one every caller
	/// reaches.
	/// </summary>
	static BattleMapTool instance;
	public BattleMapToolLoadPanel m_loadPanel = null;
	public GameObject m_tileListObject = null;
	
	public GameObject m_background = null;
	public UILabel m_mapSizeLabel = null;
	public UILabel m_backgroundName = null;
	
	/// <summary>
	/// Count along the first index of m_tileArray (world x); m_horizontalNum counts the second
	/// (world z). Both are zero while no grid exists.
	/// </summary>
	int m_verticalNum = 0;
	int m_horizontalNum = 0;
	
	/// <summary>
	/// Distance between tile centres: tile [i, j] sits at x = i * m_tileSize, z = j * m_tileSize,
	/// so with 1.2 tile [3, 2] is at (3.6, 0, 2.4).
	/// </summary>
	public float m_tileSize = 1.2f;
	BattleMapToolTile[,] m_tileArray;
	
	/// <summary>
	/// Slot arrays where the index is the spawn or waypoint number saved to and read from the map
	/// file and a null entry is a free slot: 20 player slots and 40 each for NPC, enemy and
	/// waypoint.
	/// </summary>
	BattleMapToolGenObject[] m_playerGen = new BattleMapToolGenObject[20];
	BattleMapToolGenObject[] m_npcGen = new BattleMapToolGenObject[40];
	BattleMapToolGenObject[] m_enemyGen = new BattleMapToolGenObject[40];
	BattleMapToolWayPoint[] m_wayPoint = new BattleMapToolWayPoint[40];
	
	public UIInput m_sizeX;	
	public UIInput m_sizeY;
	public UILabel m_mapName;
	
	RaycastHit[] m_rayHits;
	
	/// <summary>
	/// Placed props, written to the OBJECT section in this order by Save.
	/// </summary>
	List<BattleMapToolObject> m_objectList = new List<BattleMapToolObject>();
	
	/// <summary>
	/// Current selection, shared by Update, the popup actions and RemoveObject; null when nothing
	/// is selected.
	/// </summary>
	BattleMapToolBasicObject m_clickObject;
	
	public TilePopUpMenu m_tilePopupMenu;
	public ObjectPopUpMenu m_objectPopupMenu;
	
	/// <summary>
	/// Whether the tile palette panel is visible; Start sets it true and OpenTilePalette flips it.
	/// </summary>
	bool m_showTileLIst = false;
	
	// tile list panel.
	public UIPanel m_tileListPanel;
	public UIGrid m_tileListGrid;

	/// <summary>
	/// Terrain painted onto clicked tiles and given to newly created tiles; None means a click only
	/// selects.
	/// </summary>
	MapTerrain m_terrain = MapTerrain.None;
	
	public UIPanel m_objectListPanel;
	public UIGrid m_objectListGrid;

	public static BattleMapTool Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void Awake ()
	{
		base.Awake ();
		instance = this;
		
		ResourceManager.Instance.LoadAllPrefab ();
	}
	
	/// <summary>
	/// Builds both palettes: one terrain button per MapTerrain value from Brick01 up to integer 5,
	/// and one button per GameObject prefab under Prefabs/BattlePrefab/Object whose click calls
	/// AddObject(GameObject).
	/// </summary>
	public void Start()
	{
		m_terrain = MapTerrain.None;
		
		// Relies on the terrain values being consecutive integers from Brick01 up to 5.
		for (MapTerrain i = MapTerrain.Brick01; (int)i < 6; ++i)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab ("TileListButton");
			
			TileListButton tileListButton = go.GetComponent<TileListButton>();
			tileListButton.terrainType = i;
			
			Util.AddGridChild (go, m_tileListGrid);
		}
		
		m_tileListGrid.repositionNow = true;
		m_tileListPanel.gameObject.SetActive (true);
		
		m_showTileLIst = true;
		
		object[] allObjects = Resources.LoadAll ("Prefabs/BattlePrefab/Object", typeof (GameObject));
		
		foreach (object allObject in allObjects)
		{
			GameObject go = (GameObject)allObject;
			
			GameObject button = ResourceManager.Instance.ClonePrefab ("CustomButton");
			
			CustomButton customButton = button.GetComponent<CustomButton>();
			customButton.m_text.SetText (go.name);
			
			// AddObject reads this label back as the prefab name, so the text must equal the name
			// ClonePrefab is given.
			UIEventListener.Get (button).onClick += AddObject; 
			
			Util.AddGridChild (button, m_objectListGrid);
		}
		
		m_objectListGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Each frame, Delete removes the selected non-tile item; then a left click that reaches no UI
	/// collider becomes a selection.
	/// </summary>
	void Update()
    {
		if (m_clickObject != null)
		{
			if (m_clickObject.IsTile () == false)
			{
				if (Input.GetKeyDown (KeyCode.Delete))
				{
					RemoveObject ();
				}
			}
		}
		
        // Without a current UI camera there is no ray to test the interface with, so click
        // handling stops for the frame.
        if (UICamera.currentCamera == null)
        {
			return;
        }
		
		Ray ray = UICamera.currentCamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		// Any collider hit along the UI camera's ray ends click handling, so pressing an interface
		// widget does not also select a map item behind it.
		if (Physics.Raycast (ray, out hit))
		{
			return;
		}
		
		if (Input.GetMouseButtonDown (0) == false)
		{
			return;
		}
		
		Ray mouseRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		// RaycastAll gives hits in no guaranteed order, so the loop below keeps the nearest hit
		// whose object has one of the three editor tags.
		m_rayHits = Physics.RaycastAll (mouseRay);
		
		if (m_rayHits.Length == 0)
		{
			ResetObject ();
			
			return;
		}
		
		float distance = 999999.0f;
		BattleMapToolBasicObject tempObject = null;
		
		for (int i = 0;i < m_rayHits.Length;++i)
		{
			if (m_rayHits [i].collider.gameObject.tag == "MaptoolTile" ||
				m_rayHits [i].collider.gameObject.tag == "MapObject" ||
				m_rayHits [i].collider.gameObject.tag == "GenObject")
			{
				BattleMapToolBasicObject gameObject = m_rayHits [i].collider.gameObject.GetComponent<BattleMapToolBasicObject>();
			
				if (tempObject == null)
				{
					tempObject = gameObject;
					distance = m_rayHits [i].distance;
				}
				else
				{
					if (distance > m_rayHits [i].distance)
					{
						tempObject = gameObject;
						distance = m_rayHits [i].distance;
					}
				}
			}
		}
		
		// Something was hit, but none of it is an editor object, so the selection is cleared and
		// the popups are hidden.
		if (tempObject == null)
		{
			ResetObject ();
			
			return;
		}
		
		// Reset runs on the old selection before Click runs on the new one, even when both are the
		// same object.
		if (m_clickObject != null)
		{
			m_clickObject.Reset ();
		}
		
		// A second click on the item already selected opens its popup: the tile menu for tiles,
		// the object menu for anything else. The first click only selects.
		if (m_clickObject == tempObject)
		{
			if (m_clickObject.IsTile ())
			{
				m_tilePopupMenu.Show (true, m_clickObject);
			}
			else
			{
				m_objectPopupMenu.Show (true, m_clickObject);
			}
		}
		
		m_clickObject = tempObject;
		
		m_clickObject.Click ();
		
		// With a palette terrain chosen, every click on a tile repaints it, including the click
		// that opens its popup.
		if (m_clickObject.IsTile () && m_terrain != MapTerrain.None)
		{
			// Change Tile terrain index.
			BattleMapToolTile tileObject = (BattleMapToolTile)m_clickObject;
			tileObject.ChangeTile (m_terrain);
		}
    }
	
	/// <summary>
	/// Polls the background texture once a second. When its name differs from the label, the label
	/// takes that name and RefreshBackgroundTexture reloads it and refits the background; a texture
	/// that is gone clears the label. While the names match nothing happens, so the refit runs once
	/// per change.
	/// </summary>
	public override void UpdateOneSecond ()
	{
		UnityEngine.Renderer renderer = m_background.GetComponent<Renderer> ();
		if (m_background == null || renderer == null || renderer.material == null)
		{
			return;
		}
		if (renderer.material.mainTexture == null)
		{
			if (m_backgroundName.text != string.Empty)
			{
				m_backgroundName.text = string.Empty;
			}
			return;
		}
		
		if (m_backgroundName.text == renderer.material.mainTexture.name)
		{
			return;
		}
		
		m_backgroundName.text = renderer.material.mainTexture.name;
		RefreshBackgroundTexture ();
	}
	
	/// <summary>
	/// Deletes the selected item and frees what it held: props leave m_objectList, and spawns and
	/// waypoints empty their slot so the placement methods can hand that number out again. A
	/// selected tile goes through none of the branches and is only deselected. Callers must have a
	/// selection; Update only calls this when one exists.
	/// </summary>
	public void RemoveObject()
	{
		if (m_clickObject.IsMapObject())
		{
			m_objectList.Remove((BattleMapToolObject)m_clickObject);
		
			GameObject.Destroy(m_clickObject.gameObject);
		}
		else if (m_clickObject.IsGenObject())
		{
			BattleMapToolGenObject gen = (BattleMapToolGenObject)m_clickObject;
			
			// PLAYER and ENEMY teams map to their own arrays; any other team is taken as NPC.
			if (gen.teamIndex == TeamIndex.PLAYER)
			{
				int index = gen.genIndex;
				GameObject.Destroy(m_clickObject.gameObject);
				m_playerGen [index] = null;
			}
			else if (gen.teamIndex == TeamIndex.ENEMY)
			{
				int index = gen.genIndex;
				GameObject.Destroy(m_clickObject.gameObject);
				m_enemyGen [index] = null;
			}
			else
			{
				int index = gen.genIndex;
				GameObject.Destroy(m_clickObject.gameObject);
				m_npcGen [index] = null;
			}
		}
		else if (m_clickObject.IsWayPoint())
		{
			BattleMapToolWayPoint wayPoint = (BattleMapToolWayPoint)m_clickObject;
			
			int index = wayPoint.wayPointIndex;
			GameObject.Destroy(m_clickObject.gameObject);
			m_wayPoint [index] = null;
		}
		
		ResetObject ();
	}
	
	public void ResetObject()
	{
		if (m_clickObject != null)
		{
			m_clickObject.Reset ();
		}
		
		m_clickObject = null;
		
		// PopUp Menu hide.
		m_tilePopupMenu.Show (false, null);
		m_objectPopupMenu.Show (false, null);
	}
	
	/// <summary>
	/// Reads the grid size from the two input fields. int.Parse throws on empty or non-numeric
	/// text, and a value below 1 in either field leaves the current grid untouched.
	/// </summary>
	public void Create()
	{
		// The X field sets the first index count and the Y field the second.
		int verticalNum = int.Parse (m_sizeX.value);
		int horizontalNum = int.Parse (m_sizeY.value);
		
		if (verticalNum < 1)
		{
			return;
		}
		
		if (horizontalNum < 1)
		{
			return;
		}
		
		SetTile (verticalNum, horizontalNum);
	}
	
	/// <summary>
	/// Replaces any existing grid with a new verticalNum by horizontalNum grid of MapTile clones
	/// painted with the current palette terrain. Through Reset this also drops every spawn,
	/// waypoint and prop. Example: 3 by 2 with tile size 1.2 puts tiles at x 0, 1.2, 2.4 and z 0,
	/// 1.2.
	/// </summary>
	public void SetTile(int verticalNum, int horizontalNum)
	{
		if (m_tileArray != null)
		{
			Reset ();
		}
		
		m_verticalNum = verticalNum;
		m_horizontalNum = horizontalNum;
		
		m_tileArray = new BattleMapToolTile[m_verticalNum, m_horizontalNum];

		for (int i = 0; i < m_verticalNum; ++i)
		{
			for (int j = 0; j < m_horizontalNum; ++j)
			{
				Vector3 pos = new Vector3();
				pos.x = i * m_tileSize;
				pos.z = j * m_tileSize;
				pos.y = 0.0f;
				
				GameObject go = ResourceManager.Instance.ClonePrefab ("MapTile", pos);
		
				BattleMapToolTile tileObject = go.GetComponent<BattleMapToolTile> ();
				tileObject.pos = pos;
				
				tileObject.terrainType = m_terrain;
				tileObject.AddTile ();
				
				m_tileArray [i, j] = tileObject;
				
				// Tiles go under m_tileListObject, the container Reset empties.
				go.transform.parent = m_tileListObject.transform;
			}
		}
		
		m_mapSizeLabel.text = string.Format ("Size:{0} X {1}", m_verticalNum, m_horizontalNum);
	}
	
	/// <summary>
	/// Loads the texture named by the label, scales the background so that each 40 pixels become
	/// one tile, and centres it over the grid. Example: a 400 by 320 texture with tile size 1.2
	/// gives 10 by 8 tiles and a scale of 12 by 9.6.
	/// </summary>
	public void RefreshBackgroundTexture()
	{
		string filePath = string.Format ("Textures/Map/{0}", m_backgroundName.text);
		
		Texture texture = (Texture)Resources.Load(filePath, typeof(Texture));
		m_background.GetComponent<Renderer> ().material.mainTexture = texture;
		
		Vector3 backGroundSize = m_background.transform.localScale;
		
		// Integer division drops the remainder, so a 410-pixel width still counts as 10 tiles.
		int tileNumX = texture.width / 40;
		int tileNumY = texture.height / 40;
		
		backGroundSize.x = (texture.width / 40) * m_tileSize;
		backGroundSize.z = (texture.height / 40) * m_tileSize;
		
		m_background.transform.localScale = backGroundSize;
		
		Vector3 backGroundPos = new Vector3();
		// Half the grid width, pulled back because tile positions mark centres starting at 0. Grid
		// 6 wide, texture 10 tiles: the difference 4 is even, so x = 3.6 - 0.6 = 3.0, and the
		// background spans -3.0 to 9.0 with cell edges at -0.6, 0.6 and so on around each tile.
		// With 9 texture tiles the difference is odd, so x = 3.6 - 1.2 = 2.4, spanning -3.0 to
		// 7.8, and the edges still fall between tiles.
		backGroundPos.x = (m_verticalNum * m_tileSize) / 2.0f;
		if ((tileNumX - m_verticalNum) % 2 == 0)
		{
			backGroundPos.x -= m_tileSize / 2.0f;
		}
		else
		{
			backGroundPos.x -= m_tileSize;
		}
		
		// Just below the tiles at y 0, so the background stays underneath them.
		backGroundPos.y = -0.01f;
		
		backGroundPos.z = (m_horizontalNum * m_tileSize) / 2.0f;
		if ((tileNumY - m_horizontalNum) % 2 == 0)
		{
			backGroundPos.z -= m_tileSize / 2.0f;
		}
		else
		{
			backGroundPos.z -= m_tileSize;
		}
		
		m_background.transform.position = backGroundPos;
	}
	
	/// <summary>
	/// Destroys every tile, prop, spawn and waypoint, then zeroes the grid fields and the
	/// selection. SetTile calls it before building a new grid.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < m_verticalNum; ++i)
		{
			for (int j = 0; j < m_horizontalNum; ++j)
			{
				BattleMapToolTile tileObject = m_tileArray [i, j];
				
				GameObject.Destroy (tileObject.gameObject);
			}
		}
		
		for (int i = 0;i < m_objectList.Count;++i)
		{
			GameObject.Destroy (m_objectList [i].gameObject);
		}
		
		m_objectList.Clear ();
		
		for (int i = 0;i < m_playerGen.Length;++i)
		{
			if (m_playerGen [i] != null)
			{
				GameObject.Destroy (m_playerGen [i].gameObject);
				m_playerGen [i] = null;
			}
		}
		
		for (int i = 0;i < m_npcGen.Length;++i)
		{
			if (m_npcGen [i] != null)
			{
				GameObject.Destroy (m_npcGen [i].gameObject);
				m_npcGen [i] = null;
			}
		}
		
		for (int i = 0;i < m_enemyGen.Length;++i)
		{
			if (m_enemyGen [i] != null)
			{
				GameObject.Destroy (m_enemyGen [i].gameObject);
				m_enemyGen [i] = null;
			}
		}

		for (int i = 0;i < m_wayPoint.Length;++i)
		{
			if (m_wayPoint [i] != null)
			{
				GameObject.Destroy (m_wayPoint [i].gameObject);
				m_wayPoint [i] = null;
			}
		}
		
		// Destroy only takes effect after the current frame, so detaching empties the container's
		// child list now, before SetTile adds new tiles in the same call.
		m_tileListObject.transform.DetachChildren ();
		
		m_tileArray = null;
		m_verticalNum = 0;
		m_horizontalNum = 0;
		
		m_clickObject = null;
	}
	
	public void Load()
	{
		m_loadPanel.OpenPanel ();
	}
	
	/// <summary>
	/// Reads GameData/Map/&lt;fileName&gt; from Resources and replays it. BACKGROUND sets the
	/// background's position, scale and texture; in GRID, SIZE builds the grid and each TILE goes
	/// to SetTileProperty; in OBJECT, each OBJ becomes a prop through AddObject. A missing asset or
	/// a missing PROPERTY root returns early. Unknown attributes are ignored, and absent ones keep
	/// the defaults set before each attribute loop.
	/// </summary>
	public void LoadMap(string fileName)
	{
		m_mapName.text = fileName;
		
		string filePath = string.Format ("GameData/Map/{0}", fileName);
		
		TextAsset xmlAsset = Resources.Load(filePath) as TextAsset;
		if (xmlAsset == null)
		{
			Debug.Log (string.Format ("{0}.xml file is null!!", filePath));
			
			return;
		}
		
		XmlDocument doc = new XmlDocument ();
		// With no resolver, the parser does not fetch external entities or DTDs referenced by the
		// text.
		doc.XmlResolver = null;
		doc.LoadXml (xmlAsset.text);
		
		XmlNode selectNode = doc.SelectSingleNode ("PROPERTY");
		
		if (selectNode == null)
		{
			return;
		}
		
		foreach (XmlNode node in selectNode.ChildNodes)
		{
			switch (node.Name)
			{
			// Defaults put the background just below the tiles with a zero y scale when the file
			// gives no values.
			case "BACKGROUND":
				string name = string.Empty;
				
				Vector3 pos = Vector3.zero;
				pos.y = -0.01f;
				Vector3 size = Vector3.one;
				size.y = 0.0f;
				
				foreach (XmlAttribute attribute in node.Attributes)
				{
					if (attribute.Name == "Name")
					{
						name = attribute.Value;
					}
					else if (attribute.Name == "PosX")
					{
						pos.x = float.Parse (attribute.Value);
					}
					else if (attribute.Name == "PosZ")
					{
						pos.z = float.Parse (attribute.Value);
					}
					else if (attribute.Name == "SizeX")
					{
						size.x = float.Parse (attribute.Value);
					}
					else if (attribute.Name == "SizeZ")
					{
						size.z = float.Parse (attribute.Value);
					}
				}
				
				m_background.transform.position = pos;
 				m_background.transform.localScale = size;
				m_backgroundName.text = name;
				
				string filepath = string.Format ("Textures/Map/{0}", name);
				
				// The label holds the same name as the loaded texture, so when the texture's name
				// matches it, UpdateOneSecond sees no change and keeps the position and scale read
				// from the file.
				Texture texture = (Texture)Resources.Load (filepath, typeof (Texture));
				m_background.GetComponent<Renderer>().material.mainTexture = texture;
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
							if (attribute.Name == "x")
							{
								verticalNum = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "y")
							{
								horizontalNum = int.Parse (attribute.Value);
							}
						}
						
						// SetTile resets everything placed so far, including props from an OBJECT
						// element that came earlier in the same file.
						SetTile (verticalNum, horizontalNum);
						break;
					
					// -1 means the tile has no spawn or waypoint of that kind; a level of 0 or 1
					// adds no levels.
					case "TILE":
						int x = 0;
						int y = 0;
						MapTerrain terrain = MapTerrain.None;
						int level = 0;
						int playerGen = -1;
						int npcGen = -1;
						int enemyGen = -1;
						int wayPointIndex = -1;
						
						foreach (XmlAttribute attribute in childNode.Attributes)
						{
							if (attribute.Name == "x")
							{
								x = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "y")
							{
								y = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "index")
							{
								// Enum.Parse accepts a member name or a number; Save writes the
								// name.
								terrain = (MapTerrain)System.Enum.Parse(typeof(MapTerrain), attribute.Value);;
							}
							else if (attribute.Name == "level")
							{
								level = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "playergen")
							{
								playerGen = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "npcgen")
							{
								npcGen = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "enemygen")
							{
								enemyGen = int.Parse (attribute.Value);
							}
							else if (attribute.Name == "waypoint")
							{
								wayPointIndex = int.Parse (attribute.Value);
							}
						}
						
						// x and y must fall inside the grid built by an earlier SIZE.
						SetTileProperty (x, y, terrain, level, playerGen, npcGen, enemyGen, wayPointIndex);
						break;
					}
				}
				break;
			
			case "OBJECT":
				foreach (XmlNode childNode in node.ChildNodes)
				{
					switch (childNode.Name)
					{
					case "OBJ":
						Vector3 position = new Vector3 ();
						int angle = 0;
						string objName = string.Empty;
						
						foreach (XmlAttribute attribute in childNode.Attributes)
						{
							if (attribute.Name == "x")
							{
								position.x = float.Parse (attribute.Value);
							}
							else if (attribute.Name == "y")
							{
								position.y = float.Parse (attribute.Value);
							}
							else if (attribute.Name == "z")
							{
								position.z = float.Parse (attribute.Value);
							}
							else if (attribute.Name == "name")
							{
								objName = attribute.Value;
							}
							else if (attribute.Name == "angle")
							{
								angle = int.Parse (attribute.Value);
							}
						}
						
						AddObject (objName, position, angle);
						break;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Rewrites the map asset named by m_mapName from the current editor state. The asset must
	/// already exist in Resources, because it is loaded first and the method returns without saving
	/// if it is not found. The result is written to the matching .xml path under Assets/Resources.
	/// </summary>
	public void Save()
	{
		if (m_mapName.text == string.Empty)
		{
			return;
		}
		
		string filePath = string.Format ("GameData/Map/{0}", m_mapName.text);
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		
		TextAsset xmlAsset = Resources.Load(filePath) as TextAsset;
		if (xmlAsset == null)
		{
			Debug.Log (string.Format ("{0}.xml file is null!!", filePath));
			return;
		}
		
		doc.LoadXml (xmlAsset.text);
		
		XmlNode selectNode = doc.SelectSingleNode ("PROPERTY");
		
		// RemoveAll drops every child and attribute of PROPERTY, so the three sections appended
		// next are the only children the loop below visits.
		selectNode.RemoveAll();
		
		XmlElement childElement = doc.CreateElement ("BACKGROUND");
		childElement.SetAttribute ("Name", string.Format ("{0}", m_backgroundName.text));
		childElement.SetAttribute ("PosX", string.Format ("{0}", m_background.gameObject.transform.position.x));
		childElement.SetAttribute ("PosZ", string.Format ("{0}", m_background.gameObject.transform.position.z));
		childElement.SetAttribute ("SizeX", string.Format ("{0}", m_background.gameObject.transform.localScale.x));
		childElement.SetAttribute ("SizeZ", string.Format ("{0}", m_background.gameObject.transform.localScale.z));
		
		selectNode.AppendChild (childElement);
		
		childElement = doc.CreateElement ("GRID");
		selectNode.AppendChild (childElement);
		
		childElement = doc.CreateElement ("OBJECT");
		selectNode.AppendChild (childElement);
		
		// Sections are written as BACKGROUND, GRID, OBJECT. LoadMap handles them in that order, so
		// props are added after SetTile's reset and survive a reload.
		foreach (XmlNode node in selectNode.ChildNodes)
		{
			switch (node.Name)
			{
			case "GRID":
				node.RemoveAll();
				
				childElement = doc.CreateElement ("SIZE");
				childElement.SetAttribute ("x", string.Format ("{0}", m_verticalNum));
				childElement.SetAttribute ("y", string.Format ("{0}", m_horizontalNum));
				
				node.AppendChild (childElement);
				
				for (int i = 0; i < m_verticalNum; ++i)
				{
					for (int j = 0; j < m_horizontalNum; ++j)
					{
						BattleMapToolTile tileObject = m_tileArray[i, j];
						
						childElement = doc.CreateElement ("TILE");
						childElement.SetAttribute ("x", string.Format ("{0}", i));
						childElement.SetAttribute ("y", string.Format ("{0}", j));
						// The terrain is written by enum name, which LoadMap's Enum.Parse reads
						// back.
						childElement.SetAttribute ("index", string.Format ("{0}", tileObject.terrainType));
						childElement.SetAttribute ("level", string.Format ("{0}", tileObject.GetLevel ()));
						
						// A tile holds at most one spawn of each kind, as the placement methods keep it.
						for (int k = 0;k < m_playerGen.Length;++k)
						{
							if (m_playerGen [k] == null)
							{
								continue;
							}
							
							if (m_playerGen [k].parentTile != tileObject)
							{
								continue;
							}
							
							childElement.SetAttribute ("playergen", string.Format ("{0}", k));
						}
						
						for (int k = 0;k < m_npcGen.Length;++k)
						{
							if (m_npcGen [k] == null)
							{
								continue;
							}
							
							if (m_npcGen [k].parentTile != tileObject)
							{
								continue;
							}
							
							childElement.SetAttribute ("npcgen", string.Format ("{0}", k));
						}
						
						for (int k = 0;k < m_enemyGen.Length;++k)
						{
							if (m_enemyGen [k] == null)
							{
								continue;
							}
							
							if (m_enemyGen [k].parentTile != tileObject)
							{
								continue;
							}
							
							childElement.SetAttribute ("enemygen", string.Format ("{0}", k));
						}
						
						for (int k = 0;k < m_wayPoint.Length;++k)
						{
							if (m_wayPoint [k] == null)
							{
								continue;
							}
							
							if (m_wayPoint [k].parentTile != tileObject)
							{
								continue;
							}
							
							childElement.SetAttribute ("waypoint", string.Format ("{0}", k));
						}
						
						node.AppendChild (childElement);
					}
				}
				
				break;
				
			case "OBJECT":
				node.RemoveAll();
				
				for (int i = 0;i < m_objectList.Count;++i)
				{
					childElement = doc.CreateElement ("OBJ");
					
					BattleMapToolObject obj = m_objectList [i];
					
					// Name, position and angle come from the component's fields, not from the
					// prop's transform.
					childElement.SetAttribute ("name", string.Format ("{0}", obj.mapObjectName));
					childElement.SetAttribute ("x", string.Format ("{0}", obj.pos.x));
					childElement.SetAttribute ("y", string.Format ("{0}", obj.pos.y));
					childElement.SetAttribute ("z", string.Format ("{0}", obj.pos.z));
					childElement.SetAttribute ("angle", string.Format ("{0}", obj.angle));
					
					node.AppendChild (childElement);
				}
				
				break;
			}
		}
		
		doc.Save (string.Format ("Assets/Resources/{0}.xml", filePath));
	}
	
	/// <summary>
	/// Returns the current selection, which may be null.
	/// </summary>
	public BattleMapToolBasicObject GetClickbject()
	{
		return m_clickObject;
	}
	
	public void OpenTilePalette()
	{
		m_showTileLIst = !m_showTileLIst;
		m_tileListPanel.gameObject.SetActive (m_showTileLIst);
	}
	
	/// <summary>
	/// Clears the selected look on every palette button and stores the terrain used for later
	/// clicks and new tiles; it marks no button as selected itself.
	/// </summary>
	public void ChangeTile(MapTerrain terrainIndex)
	{
		for (int i = 0;i < m_tileListGrid.transform.childCount;++i)
		{
			TileListButton button = m_tileListGrid.transform.GetChild (i).GetComponent<TileListButton> ();
			button.m_button.ShowSelect (false);
		}
		
		m_terrain = terrainIndex;
	}
	
	/// <summary>
	/// Applies one saved TILE: terrain, level, and any player, NPC, enemy or waypoint marker. The
	/// level loop calls AddLevel level - 1 times, so level 3 adds two levels and anything up to 1
	/// adds none. Each marker index is used directly as its slot, so it must lie within its array
	/// (0 to 19 for player, 0 to 39 for the others).
	/// </summary>
	public void SetTileProperty(int x, int y, MapTerrain terrainType, int level, int playerGen, int npcGen, int enemyGen, int wayPointIndex)
	{
		BattleMapToolTile tileObject = m_tileArray[x, y];
		
		tileObject.ChangeTile (terrainType);
		
		for (;level > 1;--level)
		{
			tileObject.AddLevel ();
		}
		
		if (playerGen != -1)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab ("GenObject");
			go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
			go.transform.position = tileObject.GetObjectPos ();
			
			BattleMapToolGenObject genObject = go.GetComponent<BattleMapToolGenObject> ();
			genObject.genIndex = playerGen;
			genObject.teamIndex = TeamIndex.PLAYER;
			genObject.parentTile = tileObject;
			
			m_playerGen [playerGen] = genObject;
		}
		
		if (npcGen != -1)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab ("GenObject");
			go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
			go.transform.position = tileObject.GetObjectPos ();
			
			BattleMapToolGenObject genObject = go.GetComponent<BattleMapToolGenObject> ();
			genObject.genIndex = npcGen;
			genObject.teamIndex = TeamIndex.NPC;
			genObject.parentTile = tileObject;
			
			m_npcGen [npcGen] = genObject;
		}
		
		if (enemyGen != -1)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab ("GenObject");
			go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
			go.transform.position = tileObject.GetObjectPos ();
			
			BattleMapToolGenObject genObject = go.GetComponent<BattleMapToolGenObject> ();
			genObject.genIndex = enemyGen;
			genObject.teamIndex = TeamIndex.ENEMY;
			genObject.parentTile = tileObject;
			
			m_enemyGen [enemyGen] = genObject;
		}

		if (wayPointIndex != -1)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab ("WayPoint");
			go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
			go.transform.position = tileObject.GetObjectPos ();
			
			BattleMapToolWayPoint wayPointObject = go.GetComponent<BattleMapToolWayPoint> ();
			wayPointObject.wayPointIndex = wayPointIndex;
			wayPointObject.parentTile = tileObject;

			m_wayPoint [wayPointIndex] = wayPointObject;
		}
	}
	
	/// <summary>
	/// Click handler for prop palette buttons: takes the prefab name from the button label, hides
	/// the object list and the tile popup, and clones that prefab at the selected tile's object
	/// position. With no selection it returns once the panels are hidden.
	/// </summary>
	public void AddObject(GameObject clickObject)
	{
		string objectName = clickObject.GetComponent<CustomButton>().m_text.m_text.text;
		
		m_objectListPanel.gameObject.SetActive (false);
		m_tilePopupMenu.Show (false, null);

		BattleMapToolTile tileObject = (BattleMapToolTile)m_clickObject;
		if (tileObject == null)
			return;
		
		GameObject go = ResourceManager.Instance.ClonePrefab (objectName);
		go.transform.position = tileObject.GetObjectPos ();

		// The added component marks the clone as a map object and records the prefab name that
		// Save writes.
		BattleMapToolObject battleMapToolObject = go.AddComponent<BattleMapToolObject> ();
		battleMapToolObject.mapObjectName = objectName;

		m_objectList.Add (battleMapToolObject);
	}
	
	/// <summary>
	/// Load-time counterpart: clones the named prefab at the saved position, rotates it only for a
	/// non-zero angle, and records it for Save.
	/// </summary>
	public void AddObject(string fileName, Vector3 pos, int angle)
	{
		GameObject go = ResourceManager.Instance.ClonePrefab (fileName);
		go.transform.position = pos;
	
		BattleMapToolObject mapObject = go.AddComponent<BattleMapToolObject> ();
		
		if (angle != 0)
		{
			mapObject.RotateObject (angle);
		}
		
		mapObject.mapObjectName = fileName;
		
		m_objectList.Add (mapObject);
	}
	
	/// <summary>
	/// Grows the grid by one line along the first index. Existing tile references are copied
	/// unchanged, so their terrain, levels and markers stay, and new tiles are created only at i ==
	/// m_verticalNum. Example: 4 by 3 becomes 5 by 3 with three new tiles at x = 4 * m_tileSize.
	/// </summary>
	public void AddXLine()
	{
		BattleMapToolTile[,] newTileArray = new BattleMapToolTile[m_verticalNum + 1, m_horizontalNum];

		for (int i = 0; i <m_verticalNum + 1; ++i)
		{
			for (int j = 0; j < m_horizontalNum; ++j)
			{
				if (i >= m_verticalNum)
				{
					Vector3 pos = new Vector3();
					pos.x = i * m_tileSize;
					pos.z = j * m_tileSize;
					pos.y = 0.0f;
					
					GameObject go = ResourceManager.Instance.ClonePrefab ("MapTile", pos);
					go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
					
					BattleMapToolTile tileObject = go.GetComponent<BattleMapToolTile> ();
					tileObject.pos = pos;
					
					tileObject.terrainType = m_terrain;
					tileObject.AddTile ();
					
					newTileArray [i, j] = tileObject;
				}
				else
				{
					newTileArray[i, j] = m_tileArray[i, j];
				}
			}
		}
		
		++m_verticalNum;
		
		m_tileArray = null;
		m_tileArray = newTileArray;
		
		newTileArray = null;
	}
	
	/// <summary>
	/// Grows the grid by one line along the second index in the same way, creating new tiles only
	/// at j == m_horizontalNum. Example: 4 by 3 becomes 4 by 4 with four new tiles at z = 3 *
	/// m_tileSize.
	/// </summary>
	public void AddYLine()
	{
		BattleMapToolTile[,] newTileArray = new BattleMapToolTile[m_verticalNum, m_horizontalNum + 1];

		for (int i = 0; i < m_verticalNum; ++i)
		{
			for (int j = 0; j < m_horizontalNum + 1; ++j)
			{
				if (j >= m_horizontalNum)
				{
					Vector3 pos = new Vector3();
					pos.x = i * m_tileSize;
					pos.z = j * m_tileSize;
					pos.y = 0.0f;
					
					GameObject go = ResourceManager.Instance.ClonePrefab ("MapTile", pos);
					go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
					
					BattleMapToolTile tileObject = go.GetComponent<BattleMapToolTile> ();
					tileObject.pos = pos;
					
					tileObject.terrainType = m_terrain;
					tileObject.AddTile ();
					
					newTileArray [i, j] = tileObject;
				}
				else
				{
					newTileArray[i, j] = m_tileArray[i, j];
				}
			}
		}
		
		++m_horizontalNum;
		
		m_tileArray = null;
		m_tileArray = newTileArray;
		
		newTileArray = null;
	}
	
	/// <summary>
	/// Puts a player spawn on the selected tile, in the lowest free slot. When the tile already
	/// holds one (the map file keeps one index of each kind a tile) or all 20 slots are taken,
	/// nothing happens and the popup stays open.
	/// </summary>
	public void PlayerGen()
	{
		if (m_clickObject == null)
		{
			return;
		}
		
		if (m_clickObject.IsTile () == false)
		{
			return;
		}
		
		BattleMapToolTile tileObject = (BattleMapToolTile)m_clickObject;
		if (System.Array.Exists (m_playerGen, placed => placed != null && placed.parentTile == tileObject))
		{
			return;
		}
		
		int index = 0;
		
		for (index = 0;index < m_playerGen.Length;++index)
		{
			if (m_playerGen [index] == null)
			{
				break;
			}
		}
		
		// index equals Length only when no slot was null. Example: with slots 0 and 1 taken and
		// slot 2 freed by RemoveObject, the next spawn gets 2.
		if (m_playerGen.Length <= index)
		{
			return;
		}
		
		GameObject go = ResourceManager.Instance.ClonePrefab ("GenObject");
		
		go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
		go.transform.position = tileObject.GetObjectPos ();
		
		BattleMapToolGenObject genObject = go.GetComponent<BattleMapToolGenObject> ();
		genObject.genIndex = index;
		genObject.teamIndex = TeamIndex.PLAYER;
		genObject.parentTile = tileObject;
		
		m_playerGen [index] = genObject;
		
		m_tilePopupMenu.Show (false, null);
	}
	
	/// <summary>
	/// Places an NPC spawn on the selected tile in the lowest free of the 40 NPC slots. It does
	/// nothing when there is no tile selected, the tile already has an NPC spawn, or every slot is
	/// full. The popup closes only on success.
	/// </summary>
	public void NpcGen()
	{
		if (m_clickObject == null)
		{
			return;
		}
		
		if (m_clickObject.IsTile () == false)
		{
			return;
		}
		
		BattleMapToolTile tileObject = (BattleMapToolTile)m_clickObject;
		if (System.Array.Exists (m_npcGen, placed => placed != null && placed.parentTile == tileObject))
		{
			return;
		}
		
		int index = 0;
		
		for (index = 0;index < m_npcGen.Length;++index)
		{
			if (m_npcGen [index] == null)
			{
				break;
			}
		}
		
		if (m_npcGen.Length <= index)
		{
			return;
		}
		
		GameObject go = ResourceManager.Instance.ClonePrefab ("GenObject");
		go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
		go.transform.position = tileObject.GetObjectPos ();
		
		BattleMapToolGenObject genObject = go.GetComponent<BattleMapToolGenObject> ();
		genObject.genIndex = index;
		genObject.teamIndex = TeamIndex.NPC;
		genObject.parentTile = tileObject;
		
		m_npcGen [index] = genObject;
		
		m_tilePopupMenu.Show (false, null);
	}
	
	/// <summary>
	/// Places an enemy spawn on the selected tile in the lowest free of the 40 enemy slots, under
	/// the same conditions as the NPC and player versions.
	/// </summary>
	public void EnemyGen()
	{
		if (m_clickObject == null)
		{
			return;
		}
		
		if (m_clickObject.IsTile () == false)
		{
			return;
		}
		
		BattleMapToolTile tileObject = (BattleMapToolTile)m_clickObject;
		if (System.Array.Exists (m_enemyGen, placed => placed != null && placed.parentTile == tileObject))
		{
			return;
		}
		
		int index = 0;
		
		for (index = 0;index < m_enemyGen.Length;++index)
		{
			if (m_enemyGen [index] == null)
			{
				break;
			}
		}
		
		if (m_enemyGen.Length <= index)
		{
			return;
		}
		
		GameObject go = ResourceManager.Instance.ClonePrefab ("GenObject");
		go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
		go.transform.position = tileObject.GetObjectPos ();
		
		BattleMapToolGenObject genObject = go.GetComponent<BattleMapToolGenObject> ();
		genObject.genIndex = index;
		genObject.teamIndex = TeamIndex.ENEMY;
		genObject.parentTile = tileObject;
		
		m_enemyGen [index] = genObject;
		
		m_tilePopupMenu.Show (false, null);
	}
	
	/// <summary>
	/// Places a waypoint on the selected tile in the lowest free of the 40 waypoint slots. It uses
	/// the WayPoint prefab and sets no team, and stops when the tile already has a waypoint or
	/// every slot is taken.
	/// </summary>
	public void WayPoint()
	{
		if (m_clickObject == null)
		{
			return;
		}
		
		if (m_clickObject.IsTile () == false)
		{
			return;
		}
		
		BattleMapToolTile tileObject = (BattleMapToolTile)m_clickObject;
		if (System.Array.Exists (m_wayPoint, placed => placed != null && placed.parentTile == tileObject))
		{
			return;
		}
		
		int index = 0;
		
		for (index = 0;index < m_wayPoint.Length;++index)
		{
			if (m_wayPoint [index] == null)
			{
				break;
			}
		}
		
		if (m_wayPoint.Length <= index)
		{
			return;
		}
		
		GameObject go = ResourceManager.Instance.ClonePrefab ("WayPoint");
		go.transform.parent = BattleMapTool.Instance.m_tileListObject.transform;
		go.transform.position = tileObject.GetObjectPos ();
		
		BattleMapToolWayPoint wayPointObject = go.GetComponent<BattleMapToolWayPoint> ();
		wayPointObject.wayPointIndex = index;
		wayPointObject.parentTile = tileObject;
		
		m_wayPoint [index] = wayPointObject;
		
		m_tilePopupMenu.Show (false, null);
	}
}
