/*
 * Sets up and runs the skill direction tool scene: a tile grid, one player attacker, one enemy
 * defender, and the load and save entry points. Start builds the grid and places both units, and
 * Update turns left clicks into tile selection. PlayerGen and EnemyGen always place their unit on
 * the currently selected tile m_clickObject, so that field must be set before either is called.
 * Loading and saving go through SDToolControllerPanel, and the loaded file name is kept in
 * m_loadFileName.
 */
using UnityEngine;

public class SDToolScene : FFMonoBehaviour {
	static private SDToolScene instance;
	static public SDToolScene Instance
	{
		get
		{
			return instance;
		}
	}


	// Ray to tile
	private RaycastHit[] m_rayHits;
	private Tile m_clickObject;	

	public SDToolTilePopUpMenu m_tilePopupMenu;
	public SDToolUnitListPanel m_unitListPanel;

	public int m_sizeX = 5;
	public int m_sizeY = 6;

	public Unit m_attacker;
	public Unit m_defender;

	// Load
	public SDToolLoadFilePanel m_loadFilePanel;
	public UILabel m_loadFileName;

	public override void Awake()
	{
		base.Awake();

		instance = this;

		// Prefabs are loaded here so they are ready before Start clones the Unit prefab.
		ResourceManager.Instance.LoadAllPrefab();
	}

	// Use this for initialization
	public void Start () {
		SetTile(m_sizeX, m_sizeY);

		// m_clickObject is set to each target tile before the matching Gen call, because both
		// methods place their unit on that tile: the attacker goes to (2,2) and the defender to
		// (2,4).
		m_clickObject = TileManager.Instance.GetTile(2, 2);

		PlayerGen("Darin");

		m_clickObject = TileManager.Instance.GetTile(2,4);
		EnemyGen();

		SkillManager.Instance.SetSkill(m_attacker, m_defender);
	}

	// Update is called once per frame
	void Update () {

		if(UICamera.currentCamera == null) {
			return;
		}

		Ray popupMenuRay = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit popupMenuRayHit = new RaycastHit();
		bool isHitPopupMenuRay = Physics.Raycast(popupMenuRay, out popupMenuRayHit);

		if(isHitPopupMenuRay) {
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			m_rayHits = Physics.RaycastAll(ray);
			if(m_rayHits.Length == 0) {
				ResetObject();
				return;
			}

			

			float minDistance = 999999f;
			Tile minHit = null;

			// Only Tile-tagged colliders count, and the closest one wins; if the ray hits only
			// non-tile objects, minHit stays null and the selection is cleared.
			for(int currHitIndex = 0; currHitIndex < m_rayHits.Length; ++currHitIndex)
			{
				if(m_rayHits[currHitIndex].collider.gameObject.tag != "Tile") {
					continue;
				}

				Tile currTile = m_rayHits[currHitIndex].collider.GetComponent<Tile>();

				if(minHit == null) {
					minHit = currTile;
					minDistance = m_rayHits[currHitIndex].distance;
				}
				else if(minDistance > m_rayHits[currHitIndex].distance)
				{
					minHit = currTile;
					minDistance = m_rayHits[currHitIndex].distance;
				}
			}

			if(minHit == null) {
				ResetObject();
				return;
			}
			// Clicking the already selected tile a second time opens the unit list; clicking
			// another tile moves the highlight to it.
			if(m_clickObject == minHit) {
				m_unitListPanel.OpenPanel();				
			} else {
				if(m_clickObject != null) {
					m_clickObject.VisualEnableMove(false);
				}
			
				m_clickObject = minHit;			
				m_clickObject.VisualEnableMove(true);
			}			
		}		
	}
	public void ResetObject()
	{
		if(m_clickObject != null) {			
			m_clickObject.VisualEnableMove(false);
		}
		
		m_clickObject = null;

		m_tilePopupMenu.Show(false);
	}

	public void SetTile(int verticalNum, int horizontalNum)
	{
		TileManager.Instance.SetTile(verticalNum, horizontalNum);
		TileManager.Instance.SetTileProperty(MapTerrain.Brick01);
	}

	public void Reset()
	{
		// for tile
		TileManager.Instance.Reset();
		m_clickObject = null;
	}
	

	// Load
	public void Load()
	{
		m_loadFilePanel.ShowPanel(true);
	}
	public void LoadDirection(string fileName)
	{
		m_loadFileName.text = fileName;
		SDToolControllerPanel.Instance.ParserDirection(fileName);		
	}
	public void Save()
	{
		// Saving needs a file to be loaded first, because the label text is the file name passed
		// to SaveDirection; otherwise it logs a message and returns.
		if(m_loadFileName.text == string.Empty){
			Debug.Log("로드된 파일이 없습니다. 먼저 로드 하세요.");
			return;
		}

		SDToolControllerPanel.Instance.SaveDirection(m_loadFileName.text);
	}

	public void ChangeUnit(string unitName)
	{
		// The controller is reset before the new attacker is placed on the selected tile, which is
		// the tile that was clicked twice to open the unit list.
		SDToolControllerPanel.Instance.Reset();
		PlayerGen(unitName);
	}

	public void PlayerGen(string unitName)
	{
		if(m_clickObject == null) {
			return;
		}

		// The old tile is released first; the Unit object is cloned only once and is reused by
		// Init on later calls.
		if(m_attacker != null) {
			m_attacker.GetCurrTile().UseTile(null);
		}

		if(m_attacker == null) {
			GameObject unitObject = ResourceManager.Instance.ClonePrefab("Unit");
			unitObject.transform.position = m_clickObject.pos;
			m_attacker = unitObject.GetComponent<Unit>();
		}

		m_attacker.Init(Util.ChangeFromUnitNameToUnitIndex(unitName), m_clickObject, 1, 1, TeamIndex.PLAYER);
		m_attacker.SetTrail(true);
		m_attacker.SetTrail(false);

		m_attacker._moveTile = m_clickObject;

		m_tilePopupMenu.Show(false);

		// The skill pair is refreshed and, once a defender exists, the attacker turns to face it.
		SkillManager.Instance.SetSkill(m_attacker, m_defender);
		if(m_defender) {
			m_attacker.SetRotate(m_defender.modelPos);
		}
	}

	public void EnemyGen()
	{
		if(m_clickObject == null) {
			return;
		}

		if(m_defender != null) {
			m_defender.GetCurrTile().UseTile(null);
		}

		if(m_defender == null) {
			GameObject unitObject = ResourceManager.Instance.ClonePrefab("Unit");
			unitObject.transform.position = m_clickObject.pos;
			m_defender = unitObject.GetComponent<Unit>();
		}

		// The defender is always the OrcWarrior unit.
		m_defender.Init(Util.ChangeFromUnitNameToUnitIndex("OrcWarrior"), m_clickObject, 1, 1, TeamIndex.ENEMY);
		m_defender.SetTrail(true);
		m_defender.SetTrail(false);

		m_defender._moveTile = m_clickObject;

		m_tilePopupMenu.Show(false);

		SkillManager.Instance.SetSkill(m_attacker, m_defender);
		if(m_attacker) {
			m_attacker.SetRotate(m_defender.modelPos);
		}
	}
}
