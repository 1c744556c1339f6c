using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One skill of a unit: level data, remaining cooldown, and buffs applied on battle events.
/// </summary>
public class SkillInfo
{
	private SkillActionBase m_actionType;			//스킬 액션 타입
	private SkillSlotIndex m_slotIndex;				//스킬이 등록된 곳
	private SkillScript m_skillScript;				//스킬 스크립트
	private SkillLevelData m_skillLevelData;		//스킬레벨 스크립트
	private int m_skillLevel;						//스킬 레벨
	private int m_coolTime;							//스킬 남은 쿨타임

	private Unit m_owner;							//오너는 설정되어 있다.
	private UnitStatus m_ownerStat;					//오너 상태

	private List<BuffData> m_ownerBuffList = new List<BuffData>();		//버프 효과(자신)
	private List<BuffData> m_targetBuffList = new List<BuffData>();		//버프 효과(대상)
	private List<BuffData> m_tileBuffList = new List<BuffData>();		//버프 효과(타일)

	public void Init(Unit owner, UnitStatus ownerStat, SkillScript scriptData, int level, SkillSlotIndex slotIndex)
	{
		m_owner = owner;
		m_ownerStat = ownerStat;
		m_skillScript = scriptData;

        // Levels above 5 are clamped; level must be at least 1 or the index below goes out of
        // range.
        if (level > 5)
            level = 5;
		m_skillLevelData = GetSkillScript()._skillLevelData[level - 1];
		m_slotIndex = slotIndex;
		m_skillLevel = level;
		m_coolTime = 0;

		// The action class is chosen by name from "SkillAction" plus the action type.
		Util.CreateInstanceToString<SkillActionBase>(ref m_actionType, "SkillAction" + scriptData._skillActionType.ToString());
		m_actionType.Init(m_owner, this);
	}

	public void Release()
	{
		
	}

	public void UpdateFrame()
	{
		
	}

	//게임 시작시 설정해야 하는 스킬 옵션
	public void SettingStartGameSkill()
	{
		// Only buffs bound to StartGame are applied, straight to the owner.
		for (int i = 0; i < m_skillLevelData._buffList.Count; ++i)
		{
			BuffData _data = m_skillLevelData._buffList[i];
			
			if (_data._activeMessage != ActionEventMessage.StartGame)
				continue;

			m_ownerStat.AddBuff(_data, m_owner, m_skillScript._goodBuff, m_skillScript._skillIndex, m_skillScript._skillName ,true);
		}
	}

	public void StartTurn()
	{
	}

	public void EndTurn()
	{
		// Cooldown falls one per end of turn and stops at 0, which is when the skill is usable
		// again.
		if (m_coolTime > 0)
			m_coolTime--;
	}

	//스킬 발동시 필요한 연산 수행
	//방어자가 null일 수 없다!
	//realApply : true면 실제 데미지를 DefenseReport에 반영
	//주 스킬 효과에 대한 계산(ActionSkill)
	public int CalcSkill(Unit defender, bool realApply = true)
	{
		return m_actionType.CalcSkill(defender, realApply);
	}

	#region 스킬 효과 적용 킥
	//이벤트 타입으로 처리됨
	public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		//패시브가 아닐때
		if (!m_skillScript._passiveSkill)
		{
			//공격자가 내가 아닐때
			if (SkillManager.Instance.m_attacker && m_owner.id != SkillManager.Instance.m_attacker.id)
			{
				return;
			}

			//교체되어 있지 않은 스킬슬롯일때
			if (m_ownerStat._currSkillSlotIndex != m_slotIndex)
			{
				return;
			}
		}

		m_actionType.OccurEventActionMessage(msg, paramList);

		//스킬 레벨 버프 리스트 스캔
		for (int i = 0; i < m_skillLevelData._buffList.Count; ++i)
		{
			BuffData _data = m_skillLevelData._buffList[i];

			if (_data._activeMessage != msg)
				continue;

			// paramList[0] must be a boxed int unit id for every message that has matching buffs.
			int unitId = (int)paramList[0];
			switch (_data._targetIndex)
			{
				case BuffTargetIndex.Owner:
				{
					if (unitId != m_owner.id)
						continue;

					m_ownerBuffList.Add(_data);
				}break;

				case BuffTargetIndex.TargetUnit:
				{
					//자신이 턴을 가진 유닛일때만 타겟버프 가능
					if (m_owner.id != BattleScene.Instance.turnUnit.id)
						continue;

					m_targetBuffList.Add(_data);
				}break;

				case BuffTargetIndex.Tile:
				{
					m_tileBuffList.Add(_data);
				}break;
			}
		}
		
		// Each list is handed on and emptied before AddBuff: a buff that sends a unit message as it
		// starts (Stun, ChangeMP) comes back here.
		List<BuffData> ownerBuffList = new List<BuffData>(m_ownerBuffList);
		List<BuffData> targetBuffList = new List<BuffData>(m_targetBuffList);
		//버퍼 초기화
		m_ownerBuffList.Clear();
		m_targetBuffList.Clear();

		//자신에게 버프
		if (ownerBuffList.Count != 0)
		{
			//저항 가능한 버프이고 || 기예 버프이고 || 저항 속성이 아닐때 적용
			if (m_skillScript._noRegist || m_skillScript._goodBuff || !m_owner.unitStatus.IsEnableRegistEffect())
			{
				m_owner.unitStatus.AddBuff(m_owner, ownerBuffList, m_skillScript._skillIndex);
			}
		}

		//타겟에게 버프
		if (targetBuffList.Count != 0)
		{
			List<Unit> targetList = SkillManager.Instance.GetTargetList();
			for (int i = 0; i < targetList.Count; ++i)
			{
				int unitId = (int)paramList[0];
				if (unitId != targetList[i].id)
					continue;

				//저항 가능한 버프이고 || 기예 버프이고 || 저항 속성이 아닐때 적용
				if (m_skillScript._noRegist || m_skillScript._goodBuff || !targetList[i].unitStatus.IsEnableRegistEffect())
				{
					targetList[i].unitStatus.AddBuff(m_owner, targetBuffList, m_skillScript._skillIndex);
				}
			}
		}

		//타일에게 버프
		if (m_tileBuffList.Count != 0)
		{
			// Each tile buff goes to every tile in the radius; since a tile keeps only one buff,
			// the last entry in the list is the one that stays.
			List<Tile> radiusList = SkillManager.Instance.GetRadiusList();
			for (int i = 0; i < m_tileBuffList.Count; ++i)
			{
				for (int r = 0; r < radiusList.Count; ++r)
				{
					Tile tile = radiusList[r];
					tile.SetBuff(m_owner, m_tileBuffList[i]);
				}
			}
		}
		m_tileBuffList.Clear();
	}
	#endregion

	public void UseSkill()
	{
		//쿨타임 적용
		if (m_skillLevelData._coolTime != 0)
			m_coolTime = m_skillLevelData._coolTime;
	}

	public bool IsTargetIsEnemy()
	{
		return m_actionType.IsTargetIsEnemy();
	}

	public bool IsEnableSkillCoolTime()
	{
		if (m_coolTime == 0)
			return true;

		return false;
	}

	public int GetCoolTime()
	{
		return m_coolTime;
	}

	public SkillSlotIndex GetSlotIndex()
	{
		return m_slotIndex;
	}

	public SkillScript GetSkillScript()
	{
		return m_skillScript;
	}

	public SkillLevelData GetSkillLevelData()
	{
		return m_skillLevelData;
	}

	public string GetSkillName()
	{
		return m_skillScript._skillName;
	}

	public int GetSkillLevel()
	{
		return m_skillLevel;
	}

	public bool IsEnableAdditionalAttack()
	{
		if (m_skillScript._noAdditional)
			return false;

		return m_actionType.IsEnableAdditionalAttack();
	}

	public bool IsEnableClickTile()
	{
		//자신대상
		if (GetSkillLevelData()._rangeSize.IsSizeZero())
			return true;

		//연계버프
		if (m_skillLevelData._connectionTurn != 0)
			return true;

		return false;
	}
}
