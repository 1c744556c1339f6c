/*
 * Represents one cell of the battle grid: it records the unit standing on it, per-selection flags
 * used for movement weighting and targeting, its terrain, and at most one tile buff. Awake clones
 * four overlay objects under the tile, and the Visual* methods switch them on and off and swap
 * their materials. UseTile sets occupancy; for a gigantic unit it also claims the surrounding
 * tiles and frees them again when set to null. Neighbours are found by the vertical and horizontal
 * index given in SetTileIndex, so that call must come before SetUnitWeight. A buff placed by
 * SetBuff lasts until OccurEventActionMessage sees that enough total turns have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tile : BasicTileNode
{
	/// <summary>
	/// Starts at zero and is only raised by AddLevel; exposed read-only through tileLevel.
	/// </summary>
	private int m_level;

	//이펙트
	private GameObject m_tileRange;
	private GameObject m_moveTrail;
	private GameObject m_alertRange;
	private GameObject m_sightRange;

	private Transform m_tileTransform;
	private Transform m_tileRangeTransform;
	private Transform m_tileMoveTrailTransform;
	private Transform m_alertRangeTransform;
	private Transform m_sightRangeTransform;

	private Renderer m_tileRangeRenderer;
	private Renderer m_moveTrailRenderer;

	private TileManager m_tileManager;

	//플레이어 이동을 위한 타일 가중치
	private bool m_unitWeight;
	/// <summary>
	/// SetProperty sets these flags relative to a selected unit, and ReSetProperty clears all four.
	/// m_unitWeight is also written on neighbouring tiles by SetUnitWeight.
	/// </summary>
	private bool m_enemyTile;
	private bool m_friendlyTile;
	private bool m_turnUnitTile;	//턴제 캐릭터가 타일에 있는가
	public bool enableDisposition { get; set; }

	/// <summary>
	/// Written by UseTile; every tile in a gigantic unit's footprint points to the same unit.
	/// </summary>
	public Unit m_useUnit;

	//자신의 인덱스 값
	private int m_horizonIndex;
	private int m_verticalIndex;

	protected MapTerrain m_terrain;

	private bool m_alert;
	private bool m_sight;

	//타일 버프
	public class TileBuff
	{
		public int _startTurn;
		public Unit _caster;
		public int _value;
		public GameObject _buffEffect;
		public BuffData _buffData;
	}
	/// <summary>
	/// A tile holds at most one buff, because SetBuff destroys the previous one before storing the
	/// new one.
	/// </summary>
	private TileBuff m_buff;

	//거대몹 사용 타일리스트
	private List<Tile> m_giganticTileList = new List<Tile>();

	public int tileLevel
	{
		get { return m_level; }
	}

	public GameObject tileRange
	{
		get { return m_tileRange; }
	}

	public GameObject moveTrail
	{
		get { return m_moveTrail; }
	}

	/// <summary>
	/// All four overlays come from the same "TileRange" prefab and are parented to this tile. Alert
	/// and sight get their fixed materials here, while the range and trail materials are set on
	/// each Visual* call.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_tileTransform = transform;

		m_tileRange = ResourceManager.Instance.ClonePrefab("TileRange");
		m_tileRange.SetActive(false);
		m_tileRange.transform.parent = m_tileTransform;
		m_tileRangeTransform = m_tileRange.transform;
		m_tileRangeRenderer = m_tileRange.GetComponent<Renderer>();

		m_moveTrail = ResourceManager.Instance.ClonePrefab("TileRange");
		m_moveTrail.SetActive(false);
		m_moveTrail.transform.parent = m_tileTransform;
		m_tileMoveTrailTransform = m_moveTrail.transform;
		m_moveTrailRenderer = m_moveTrail.GetComponent<Renderer>();

		m_alertRange = ResourceManager.Instance.ClonePrefab("TileRange");
		m_alertRange.GetComponent<Renderer>().material = (Material)(Resources.Load("Materials/Tile/AlertTile"));
		m_alertRange.SetActive(false);
		m_alertRange.transform.parent = m_tileTransform;
		m_alertRangeTransform = m_alertRange.transform;

		m_sightRange = ResourceManager.Instance.ClonePrefab("TileRange");
		m_sightRange.GetComponent<Renderer>().material = (Material)(Resources.Load("Materials/Tile/SightTile"));
		m_sightRange.SetActive(false);
		m_sightRange.transform.parent = m_tileTransform;
		m_sightRangeTransform = m_sightRange.transform;
	}

	public void UpdateFrame()
	{
	}

	//회전
	public void SetRotate(int angle)
	{
		// Transform.Rotate turns the tile around its own y axis, so repeated calls add up rather
		// than set an absolute angle.
		m_tileTransform.Rotate(new Vector3(0, angle, 0));
	}

	public void SetRotate(Vector3 targetPos)
	{
		// Giving the target the tile's own height makes LookAt turn only around the vertical axis,
		// with no tilt.
		targetPos.y = pos.y;
		m_tileTransform.LookAt(targetPos);
	}

	public override Vector3 pos
	{
		get { return m_tileTransform.position; }
		set
		{
			// Child overlays are moved explicitly to the new position. After the first assignment,
			// the getter returns the value just written.
			m_tileTransform.position = value;
			m_tileRangeTransform.position = pos;
			m_tileMoveTrailTransform.position = pos;
			m_alertRangeTransform.position = pos;
			m_sightRangeTransform.position = pos;
		}
	}

	public MapTerrain terrain
	{
		get { return m_terrain; }
		set { m_terrain = value; }
	}

	/// <summary>
	/// SetUnitWeight reads m_tileManager, so this must run before any weighting is applied.
	/// </summary>
	public virtual void SetTileIndex(TileManager manager, int verticalIndex, int horizonIndex)
	{
		m_verticalIndex = verticalIndex;
		m_horizonIndex = horizonIndex;
		m_tileManager = manager;
	}

	public int horizonIndex
	{
		get { return m_horizonIndex; }
	}

	public int verticalIndex
	{
		get { return m_verticalIndex; }
	}

	#region 유닛, 차지속성
	/// <summary>
	/// For a gigantic unit the eight surrounding tiles are collected and each is given the same
	/// unit with recursion true, so they do not expand further. Passing null frees each collected
	/// tile and empties the list. A neighbour freed this way has an empty list of its own, so the
	/// release stops there.
	/// </summary>
	public void UseTile(Unit unit, bool recursion = false)
	{
		m_useUnit = unit;

		//타일 속성 설정
		if (unit == null)
		{
			for (int i = 0; i < m_giganticTileList.Count; ++i)
			{
				m_giganticTileList[i].UseTile(null, true);
			}
			m_giganticTileList.Clear();
			return;
		}

		//거대몹이면 근처타일 사용됨으로 설정
		if (!recursion && unit.IsGigantic())
		{
			CollectNearTile(m_giganticTileList, true);

			for (int i = 0; i < m_giganticTileList.Count; ++i)
			{
				m_giganticTileList[i].UseTile(unit, true);
			}
		}
	}

	//타일 속성 설정 초기화
	public void ReSetProperty()
	{
		SetUnitWeight(false);
		SetEnemyTile(false);
		SetFriendlyTile(false);
		SetTurnUnitTile(false);
	}

	/// <summary>
	/// Flags are set from the selected unit's point of view. Its own tile becomes the turn-unit
	/// tile, a teammate's tile becomes friendly, and any other occupied tile becomes an enemy tile
	/// that also weights its four orthogonal neighbours.
	/// </summary>
	public void SetProperty(Unit selectUnit)
	{
		if (m_useUnit == null)
			return;

		if (m_useUnit == selectUnit)
		{
			SetTurnUnitTile(true);
			return;
		}

		if (selectUnit.IsSameTeam(m_useUnit))
		{
			SetFriendlyTile(true);
			return;
		}

		SetEnemyTile(true);
		SetUnitWeight(true);
	}

	//죽을 때
	public void SetDead()
	{
		ReSetProperty();
	}

	public void SetEnemyTile(bool enable)
	{
		m_enemyTile = enable;
	}

	public void SetFriendlyTile(bool enable)
	{
		m_friendlyTile = enable;
	}

	public void SetTurnUnitTile(bool enable)
	{
		m_turnUnitTile = enable;
	}
	#endregion

	//이동할 수 있는 타입인지 확인
	public bool CheckEnableMoveMapType()
	{
		// Water01 and Soil01 are the only terrains that block movement.
		if (m_terrain == MapTerrain.Water01 || m_terrain == MapTerrain.Soil01)
			return false;

		return true;
	}

	public Unit GetUseUnit()
	{
		return m_useUnit;
	}

	public bool IsTurnUnitTile()
	{
		return m_turnUnitTile;
	}

	public bool IsFriendlyTile()
	{
		return m_friendlyTile;
	}

	public bool IsEnemyTile()
	{
		return m_enemyTile;
	}
	
	/// <summary>
	/// With the default recursion true, the flag is written here and on the four orthogonal
	/// neighbours, each called with recursion false, so the spread is exactly one step. Clearing
	/// spreads the same way.
	/// </summary>
	public void SetUnitWeight(bool unitWeight, bool recursion = true)
	{
		m_unitWeight = unitWeight;

		if (!recursion)
			return;

		Tile node = m_tileManager.GetTile(m_verticalIndex - 1, m_horizonIndex);
		if (node)
			node.SetUnitWeight(unitWeight, false);

		node = m_tileManager.GetTile(m_verticalIndex + 1, m_horizonIndex);
		if (node)
			node.SetUnitWeight(unitWeight, false);

		node = m_tileManager.GetTile(m_verticalIndex, m_horizonIndex - 1);
		if (node)
			node.SetUnitWeight(unitWeight, false);

		node = m_tileManager.GetTile(m_verticalIndex, m_horizonIndex + 1);
		if (node)
			node.SetUnitWeight(unitWeight, false);
	}

	private void SetVisualUnitWeight()
	{
		if (m_tileRange == null)
			return;

		m_tileRangeRenderer.material = (Material)(Resources.Load("Materials/Tile/Editor/NoMoveTile"));
	}

	/// <summary>
	/// This shares m_tileRange with VisualEnableMove and the skill-range visuals, so whichever is
	/// called last decides its material and visibility.
	/// </summary>
	public void SetDispositionTile(bool active)
	{
		if (m_tileRange == null)
			return;

		if (active)
		{
			m_tileRange.SetActive(true);
			m_tileRangeRenderer.material = (Material)(Resources.Load("Materials/Tile/DispositionTile"));
            enableDisposition = true;
		}
		else
		{
			m_tileRange.SetActive(false);
            enableDisposition = false;
		}
	}

	#region 플레이어 이동을 위한 함수군
	public bool IsUnitWeight()
	{
		return m_unitWeight;
	}

	public bool IsTerrainWeight()
	{
		return false;
	}

	//거리 재기
	public float CalcDest(Tile currTile)
	{
		// Straight-line world distance, so any height difference between tiles counts too.
		return Vector3.Distance(currTile.pos, pos);
	}
	#endregion
	
	//거대몹 타일 정리
	public void CollectNearTile(List<Tile> tileList, bool eight)
	{
		Tile tile = null;
		if (eight)
		{
			tile = TileManager.Instance.GetTile(verticalIndex - 1, horizonIndex - 1);
			if (tile != null)
			{
				tileList.Add(tile);
			}
				
			tile = TileManager.Instance.GetTile(verticalIndex - 1, horizonIndex + 1);
			if (tile != null) 
			{
				tileList.Add(tile);
			}

			tile = TileManager.Instance.GetTile(verticalIndex + 1, horizonIndex - 1);
			if (tile != null) 
			{
				tileList.Add(tile);
			}

			tile = TileManager.Instance.GetTile(verticalIndex + 1, horizonIndex + 1);
			if (tile != null) 
			{
				tileList.Add(tile);
			}
		}
		
		tile = TileManager.Instance.GetTile(verticalIndex - 1, horizonIndex);
		if (tile != null) 
		{
			tileList.Add(tile);
		}
		
		tile = TileManager.Instance.GetTile(verticalIndex, horizonIndex - 1);
		if (tile != null) 
		{
			tileList.Add(tile);
		}

		tile = TileManager.Instance.GetTile(verticalIndex, horizonIndex + 1);
		if (tile != null) 
		{
			tileList.Add(tile);
		}

		tile = TileManager.Instance.GetTile(verticalIndex + 1, horizonIndex);
		if (tile != null) 
		{
			tileList.Add(tile);
		}
	}

	//타겟 타일의 방향각을 반환
	public Tile GetDirectionTile(Tile origin, int directionAngle)
	{
		// The y components are zeroed so the angle is measured on the ground plane only.
		Vector3 myPos = pos;
		myPos.y = 0;
		Vector3 targetPos = origin.pos;
		targetPos.y = 0;

		List<Tile> nearTileList = new List<Tile>();
		CollectNearTile(nearTileList, false);

		Vector3 originDir = (myPos - targetPos);
		originDir.Normalize();

		for (int i = 0; i < nearTileList.Count; ++i)
		{
			Tile tile = nearTileList[i];
			Vector3 nearTileDir = tile.pos;
			nearTileDir.y = 0;
			Vector3 nearDir = myPos - nearTileDir;
			nearDir.Normalize();
			// The direction from origin to this tile is compared with each orthogonal neighbour's
			// direction toward this tile. The first neighbour whose angle equals directionAngle
			// exactly is returned; if none matches, the result is null.
			double degree = Util.GetDegreeBetweenTwoVectors(originDir, nearDir, false);
			if (degree != directionAngle)
				continue;
			
			return tile;
		}
		
		return null;
	}

	//이동할 수 있는 타일인지를 확인
	public Tile CheckNearTileForMove(Tile currTile)
	{
		// An empty tile is itself the answer. Otherwise the nearest unoccupied orthogonal
		// neighbour to currTile is chosen.
		if (m_useUnit == null)
			return this;

		ArrayList nearTileList = new ArrayList();
		
		Tile tile = TileManager.Instance.GetTile(verticalIndex - 1, horizonIndex);
		if (tile != null && tile.GetUseUnit() == null)
			nearTileList.Add(tile);

		tile = TileManager.Instance.GetTile(verticalIndex, horizonIndex + 1);
		if (tile != null && tile.GetUseUnit() == null)
			nearTileList.Add(tile);

		tile = TileManager.Instance.GetTile(verticalIndex + 1, horizonIndex);
		if (tile != null && tile.GetUseUnit() == null)
			nearTileList.Add(tile);

		tile = TileManager.Instance.GetTile(verticalIndex, horizonIndex - 1);
		if (tile != null && tile.GetUseUnit() == null)
			nearTileList.Add(tile);

		if (nearTileList.Count == 0)
			return null;

		Tile nearestTile = null;
		for (int i = 0; i < nearTileList.Count; ++i)
		{
			tile = (Tile)(nearTileList[i]);
			if (nearestTile == null)
			{
				nearestTile = tile;
				continue;
			}

			float distance1 = Vector3.Distance(currTile.pos, tile.pos);
			float distance2 = Vector3.Distance(currTile.pos, nearestTile.pos);
			// Strict less-than keeps the earlier tile on a tie, in the order up, right, down,
			// left.
			if (distance1 < distance2)
			{
				nearestTile = tile;
			}
		}

		return nearestTile;
	}

	//거대몹이 이동할 수 있는 곳인가?
	//갈 수 없는곳 카운트 중지
	public bool IsEnableMoveGigantic()
	{
		// A tile held by the turn unit counts as free, so a gigantic unit can move into space
		// overlapping its own current footprint.
		if (m_useUnit != null && m_useUnit.id != BattleScene.Instance.turnUnit.id)
			return false;

		if (!CheckEnableMoveMapType())
			return false;

		List<Tile> nearTileList = new List<Tile>();

		CollectNearTile(nearTileList, true);

		//거대몹을 이동시킬 타일의 부족
		if (nearTileList.Count < 8)
		{
			nearTileList.Clear();
			nearTileList = null;
			return false;
		}

		bool isAllEnable = true;
		for (int i = 0; i < nearTileList.Count; ++i)
		{
			//턴인 유닛은 간과하고 넘어간다.
			if (nearTileList[i].GetUseUnit() != null && nearTileList[i].GetUseUnit().id != BattleScene.Instance.turnUnit.id)
			{
				isAllEnable = false;
				break;
			}

			if (!nearTileList[i].CheckEnableMoveMapType())
			{
				isAllEnable = false;
				break;
			}
		}
		
		nearTileList.Clear();
		nearTileList = null;
		
		return isAllEnable;
	}

	#region 타일 이펙트
	//이동 가능한 타일 비쥬얼
	public void VisualEnableMove(bool enable)
	{
		if (m_tileRange == null)
			return;

		if (enable)
		{
			m_tileRange.SetActive(true);
			m_tileRangeRenderer.material = (Material)(Resources.Load("Materials/Tile/EnableMove"));
		}
		else
		{
			m_tileRange.SetActive(false);
		}
	}

	//이동 경로 비쥬얼
	public void VisualMoveTrail(bool enable, int arrowIndex = 0)
	{
		if (m_moveTrail == null)
			return;

		if (enable)
		{
			m_moveTrail.SetActive(true);
			m_moveTrailRenderer.material = (Material)(Resources.Load("Materials/Tile/MoveTrail"));
			string path = "Textures/World/";
			// 0 gives the start arrow and 5 the end arrow; 1, 3, 7 and 9 give the oblique arrow,
			// and 2, 4, 6 and 8 the straight one. Any other value leaves only the folder prefix as
			// the load path.
			switch (arrowIndex)
			{
				case 0: path += "ArrowStart"; break;
				case 5: path += "ArrowEnd"; break;

				case 1: path += "ArrowOblic"; break;
				case 3: path += "ArrowOblic"; break;
				case 7: path += "ArrowOblic"; break;
				case 9: path += "ArrowOblic"; break;

				case 2: path += "ArrowLine"; break;
				case 4: path += "ArrowLine"; break;
				case 6: path += "ArrowLine"; break;
				case 8: path += "ArrowLine"; break;
			}
			// The texture goes onto the MoveTrail material assigned just above, so that assignment
			// must come first.
			m_moveTrailRenderer.material.mainTexture = (Texture2D)(Resources.Load(path, typeof(Texture2D)));
		}
		else
		{
			m_moveTrail.SetActive(false);
		}
	}

	//경계 범위 표시(상시)
	public void VisualAlertRange(bool enable)
	{
		if (m_alertRange == null)
			return;

		// The flag is stored even when the call only hides the overlay, so IsAlertRange reports
		// the last request.
		m_alert = enable;

		if (enable)
		{
			m_alertRange.SetActive(true);
		}
		else
		{
			m_alertRange.SetActive(false);
		}
	}

	public bool IsAlertRange()
	{
		return m_alert;
	}

	//시전 가능 범위 표시(상시)
	public void VisualSightRange(bool enable)
	{
		if (m_sightRange == null)
			return;

		m_sight = enable;

		if (enable)
		{
			m_sightRange.SetActive(true);
		}
		else
		{
			m_sightRange.SetActive(false);
		}
	}

	public bool IsSightRange()
	{
		return m_sight;
	}

	//스킬 범위 표시(유동)
	public void VisualSkillRange(bool enable)
	{
		if (m_tileRange == null)
			return;

		if (enable)
		{
			m_tileRange.SetActive(true);
			m_tileRangeRenderer.material = (Material)Resources.Load("Materials/Tile/SkillRange");
		}
		else
		{
			m_tileRange.SetActive(false);
		}
	}

	//스킬 범위 표시(유동)
	public void VisualSkillSize(bool enable, SkillInfo skillInfo = null)
	{
		if (m_tileRange == null)
			return;

		if (enable)
		{
			m_tileRange.SetActive(true);
			// skillInfo is dereferenced whenever enable is true, so callers must pass one in that
			// case.
			if (skillInfo.IsTargetIsEnemy())
			{
				m_tileRangeRenderer.material = (Material)Resources.Load("Materials/Tile/SkillEnemyTile");
			}
			else
			{
				m_tileRangeRenderer.material = (Material)Resources.Load("Materials/Tile/SkillFriendlyTile");
			}
		}
		else
		{
			m_tileRange.SetActive(false);
		}
	}

	//공격 가능 타깃 표식
	public void VisualEnableAttack(bool enable, SkillInfo skillInfo = null)
	{
		// This tints the occupying unit, not the tile: red if the skill targets enemies, green
		// otherwise. The turn unit's own tile is left untinted.
		if (m_useUnit == null)
			return;

		if (IsTurnUnitTile())
			return;

		if (enable)
		{
			if (skillInfo == null)
				return;

			if (skillInfo.IsTargetIsEnemy())
			{
				m_useUnit.SetVisualShader(Color.red);
			}
			else
			{
				m_useUnit.SetVisualShader(Color.green);
			}
		}
		else
		{
			m_useUnit.ReSetVisualShader();
		}
	}
	#endregion

	#region 버프 이펙트 문제로 서비스에서 제외
	//레벨++
	public void AddLevel()
	{
		// After the level changes, the overlays are re-placed at the tile's current position.
		m_level++;
		m_tileRangeTransform.position = pos;
		m_tileMoveTrailTransform.position = pos;
		m_alertRangeTransform.position = pos;
		m_sightRangeTransform.position = pos;
	}
	#endregion

	//이펙트 표시 이후 오브젝트 반환
	public GameObject PlayEffect(string effectName)
	{
		// A null or empty name yields no effect object, and SetBuff then stores null as the buff
		// effect.
		if (effectName == null || effectName.Equals(string.Empty))
			return null;

		GameObject effect = ResourceManager.Instance.ClonePrefab(effectName);
		effect.transform.parent = m_tileTransform;
		effect.transform.localPosition = Vector3.zero;

		return effect;
	}

	public void SetBuff(Unit caster, BuffData data)
	{
		//새로운 버프 적용시 기존 제거
		if (m_buff != null)
		{
			Destroy(m_buff._buffEffect);
			m_buff = null;
		}

		m_buff = new TileBuff();
		m_buff._caster = caster;
		m_buff._buffData = data;
		// The start turn comes from the battle's total turn count, which the expiry check in
		// OccurEventActionMessage compares against.
		m_buff._startTurn = BattleScene.Instance.totalTurn;
		m_buff._buffEffect = PlayEffect(m_buff._buffData._effectName);
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// Only messages ordered at or before StartTurn trigger the expiry check.
		if (msg > ActionEventMessage.StartTurn)
			return;

		// The buff is removed once the turns elapsed reach _keepTurn. For example, with _startTurn
		// 3 and _keepTurn 2, at total turn 4 the difference is 1 and the buff stays; at turn 5 the
		// difference is 2 and it is destroyed.
		if (m_buff == null)
			return;

		//버프 턴 검사
		if (BattleScene.Instance.totalTurn - m_buff._startTurn < m_buff._buffData._keepTurn)
			return;

		//버프 파괴
		Destroy(m_buff._buffEffect);
		m_buff = null;
	}

	//타일 버프 상태 확인
	public void CheckTileBuff(Unit owner)
	{
		if (m_buff == null)
			return;
	}
}
