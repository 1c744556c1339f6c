using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scores, for the AI of the turn unit, the tiles it can move to with one skill. CheckStart lays
/// out the move and skill tiles and picks the target by the agro rule, AddTileCheck adds weighted
/// rules, and CheckEnd sums the rules per move tile and keeps the best one in the AI's
/// m_bestTarget, so the skills of one turn compete with each other. Distances count tiles
/// (up/down plus left/right); rules about nearness score minus the distance.
/// </summary>
public class AIManager
{
	static AIManager instance;
	public static AIManager Instance
	{
		get
		{
			if (instance == null)
				instance = new AIManager();

			return instance;
		}
	}

	BaseAI m_ai;
	Unit m_owner;
	SkillInfo m_skillInfo;
	Tile m_targetTile;
	int[] m_weight = new int[(int)AITileCheckIndex.Max];

	List<Tile> m_rangeList = new List<Tile>();
	List<Tile> m_radiusList = new List<Tile>();

	/// <summary>
	/// checkTarget false lays out movement only (patrol, march, lookout): no skill tiles, no target.
	/// </summary>
	public void CheckStart(SkillInfo skillInfo, AIAgroIndex agroIndex, bool checkTarget = true)
	{
		m_owner = BattleScene.Instance.turnUnit;
		m_ai = m_owner.GetAi();
		m_skillInfo = skillInfo;
		m_targetTile = null;
		System.Array.Clear(m_weight, 0, m_weight.Length);

		PathFinding pathFinding = TileManager.Instance.pathFinding;
		pathFinding.SettingTile(m_owner, m_owner.GetCurrTile(), m_ai.m_move, m_ai.m_range, checkTarget ? skillInfo : null);

		if (checkTarget)
		{
			if (agroIndex == AIAgroIndex.CurrTile)
			{
				//자기 자리를 중심으로 사용
				m_targetTile = m_owner.GetCurrTile();
			}
			else
			{
				List<Tile> targetList = pathFinding.GetEnableSkillTileList();
				float bestValue = float.MinValue;
				for (int i = 0; i < targetList.Count; i++)
				{
					Unit target = targetList[i].GetUseUnit();
					if (target == null)
						continue;

					float value = 0.0f;
					switch (agroIndex)
					{
					case AIAgroIndex.LowHP:
						value = -target.unitStatus._currHpPercent;
						break;
					case AIAgroIndex.HighHP:
						value = target.unitStatus._currHp;
						break;
					case AIAgroIndex.HighMana:
						value = target.unitStatus._currMp;
						break;
					case AIAgroIndex.ManyTarget:
						value = CountTarget(targetList[i], m_owner.GetCurrTile());
						break;
					case AIAgroIndex.NoDebuff:
						// A debuffed unit always ranks below one without, then the lower hp first.
						value = -target.unitStatus._currHpPercent - (target.unitStatus.IsAlreadyDeBuff() ? 1.0f : 0.0f);
						break;
					}

					//도발한 유닛이 사거리 안에 있으면 무조건 대상
					if (target == m_owner._statusSwitch._provocationTarget)
						value = float.MaxValue;

					if (value > bestValue)
					{
						bestValue = value;
						m_targetTile = targetList[i];
					}
				}
			}
		}

		m_ai.DicideAction(m_targetTile);
	}

	public void AddTileCheck(AITileCheckIndex index, int weight)
	{
		m_weight[(int)index] += weight;
	}

	public void CheckEnd()
	{
		PathFinding pathFinding = TileManager.Instance.pathFinding;
		Tile currTile = m_owner.GetCurrTile();
		List<Tile> targetList = pathFinding.GetEnableSkillTileList();

		List<Tile> moveList = new List<Tile>(pathFinding.GetEnableMoveTileList());
		if (!moveList.Contains(currTile))
			moveList.Add(currTile);

		List<Unit> enemyList = new List<Unit>();
		List<Unit> friendList = new List<Unit>();
		Unit lowHpEnemy = null;
		Unit lowHpFriend = null;
		Unit nexus = null;
		List<Unit> unitList = ObjectManager.Instance.GetUnitList();
		for (int i = 0; i < unitList.Count; i++)
		{
			Unit unit = unitList[i];
			if (unit == m_owner || unit.IsCurrState(UnitState.DEAD))
				continue;

			if (m_owner.IsSameTeam(unit))
			{
				friendList.Add(unit);
				if (lowHpFriend == null || unit.unitStatus._currHpPercent < lowHpFriend.unitStatus._currHpPercent)
					lowHpFriend = unit;
			}
			else
			{
				enemyList.Add(unit);
				if (lowHpEnemy == null || unit.unitStatus._currHpPercent < lowHpEnemy.unitStatus._currHpPercent)
					lowHpEnemy = unit;
				if (unit.IsNexus())
					nexus = unit;
			}
		}

		Tile wayPointTile = null;
		if (m_ai.m_nextWayPoint != null)
			wayPointTile = m_ai.m_nextWayPoint._Tile;

		BaseAI.TargetInfo best = m_ai.m_bestTarget;
		for (int i = 0; i < moveList.Count; i++)
		{
			Tile moveTile = moveList[i];
			if (moveTile.GetUseUnit() != null && moveTile.GetUseUnit() != m_owner)
				continue;

			m_rangeList.Clear();
			if (targetList.Count != 0 || m_targetTile != null)
				pathFinding.CollectTileListByRange(m_rangeList, moveTile, null, m_ai.m_range);

			float score = 0.0f;
			Tile skillTile = null;
			for (AITileCheckIndex index = AITileCheckIndex.StayCurrTile; index < AITileCheckIndex.Max; index++)
			{
				int weight = m_weight[(int)index];
				if (weight == 0)
					continue;

				float value = 0.0f;
				switch (index)
				{
				case AITileCheckIndex.StayCurrTile:
					if (moveTile == currTile)
					{
						value = 1.0f;
						if (m_targetTile == currTile)
							skillTile = currTile;
					}
					break;
				case AITileCheckIndex.FindBestAttackSkillTile:
					if (m_targetTile != null && m_rangeList.Contains(m_targetTile))
					{
						value = 1.0f;
						if (skillTile == null)
							skillTile = m_targetTile;
					}
					break;
				case AITileCheckIndex.FindBestMoveTileNumTarget:
					{
						Tile numTile = null;
						for (int j = 0; j < m_rangeList.Count; j++)
						{
							if (!targetList.Contains(m_rangeList[j]))
								continue;

							int num = CountTarget(m_rangeList[j], moveTile);
							if (num > value)
							{
								value = num;
								numTile = m_rangeList[j];
							}
						}
						if (skillTile == null)
							skillTile = numTile;
					}
					break;
				case AITileCheckIndex.DangerousTile:
					// Share of the enemies that can walk up and strike this tile.
					for (int j = 0; j < enemyList.Count; j++)
					{
						if (Distance(enemyList[j].GetCurrTile(), moveTile) <= enemyList[j].unitStatus.GetMoveSize() + 1)
							value += 1.0f;
					}
					if (enemyList.Count != 0)
						value /= enemyList.Count;
					break;
				case AITileCheckIndex.EnemyNearTile:
					value = -NearestDistance(enemyList, moveTile);
					break;
				case AITileCheckIndex.FriendlyNearTile:
					value = -NearestDistance(friendList, moveTile);
					break;
				case AITileCheckIndex.LowHpEnemyNearTile:
					if (lowHpEnemy != null)
						value = -Distance(lowHpEnemy.GetCurrTile(), moveTile);
					break;
				case AITileCheckIndex.LowHpFriendlyNearTile:
					if (lowHpFriend != null)
						value = -Distance(lowHpFriend.GetCurrTile(), moveTile);
					break;
				case AITileCheckIndex.MarchNexus:
					if (nexus != null)
						value = -Distance(nexus.GetCurrTile(), moveTile);
					break;
				case AITileCheckIndex.TargetWayPoint:
					if (wayPointTile != null)
						value = -Distance(wayPointTile, moveTile);
					break;
				}
				score += weight * value;
			}

			if (score > best.score)
			{
				best.score = score;
				best.moveTile = moveTile;
				best.skillTile = skillTile;
				best.useSkillSlotIndex = m_skillInfo.GetSlotIndex();
			}
		}
	}

	/// <summary>
	/// Number of valid targets the skill's area covers when cast on center from ownerTile.
	/// </summary>
	int CountTarget(Tile center, Tile ownerTile)
	{
		List<Tile> targetList = TileManager.Instance.pathFinding.GetEnableSkillTileList();

		m_radiusList.Clear();
		TileManager.Instance.pathFinding.CollectTileListByRange(m_radiusList, center, ownerTile, m_skillInfo.GetSkillLevelData()._radiusSize);

		int num = 0;
		for (int i = 0; i < m_radiusList.Count; i++)
		{
			if (targetList.Contains(m_radiusList[i]))
				num++;
		}
		return num;
	}

	static int NearestDistance(List<Unit> unitList, Tile tile)
	{
		int nearest = 0;
		for (int i = 0; i < unitList.Count; i++)
		{
			int distance = Distance(unitList[i].GetCurrTile(), tile);
			if (i == 0 || distance < nearest)
				nearest = distance;
		}
		return nearest;
	}

	static int Distance(Tile a, Tile b)
	{
		return System.Math.Abs(a.verticalIndex - b.verticalIndex) + System.Math.Abs(a.horizonIndex - b.horizonIndex);
	}
}
