/*
 * Groups the effect components of one cast on a unit. Init stores the owner, caster and skill,
 * then AddBuff is called once per BuffData to add a matching component to the owner's object, and
 * StartBuff starts them all. Turn, frame and message calls go on only to effects that have not
 * ended, and the queries look at running effects only. Once every effect has ended, UpdateFrame
 * calls Release, which destroys the components and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One buff on a unit: the effects of one cast (one per BuffData of the skill), which share the
/// caster, the skill and whether the buff is good. UpdateFrame answers true once every effect has
/// ended, and the unit's status then drops the buff.
/// </summary>
public class Buff
{
	Unit m_owner;
	UnitStatus m_ownerStat;
	Unit m_caster;
	int m_castSkillIndex;
	bool m_goodBuff;
	bool m_noPurification;

	/// <summary>
	/// Ended effects stay in this list until Release, so every loop checks isEnd before it touches
	/// or counts an effect.
	/// </summary>
	List<BuffEffectBase> m_effectList = new List<BuffEffectBase>();

	/// <summary>
	/// Must run before AddBuff, which reads m_owner's object and hands the stored caster and skill
	/// index to each new effect.
	/// </summary>
	public void Init(Unit owner, UnitStatus ownerStat, Unit caster, int castSkillIndex, bool goodBuff, bool noPurification)
	{
		m_owner = owner;
		m_ownerStat = ownerStat;
		m_caster = caster;
		m_castSkillIndex = castSkillIndex;
		m_goodBuff = goodBuff;
		m_noPurification = noPurification;
	}

	public void AddBuff(BuffData buffData, string skillName)
	{
		GameObject go = m_owner.gameObject;
		BuffEffectBase effect = null;
		// Each BuffType adds its own component class to the owner's object, so two effects of one
		// type give two separate components.
		switch (buffData._buffType)
		{
		case BuffType.AddStatBuff:						effect = go.AddComponent<AddStatBuff>(); break;
		case BuffType.AddPercentStatBuff:				effect = go.AddComponent<AddPercentStatBuff>(); break;
		case BuffType.PassiveStatBuff:					effect = go.AddComponent<PassiveStatBuff>(); break;
		case BuffType.AddBuffAroundUnitByMessageBuff:	effect = go.AddComponent<AddBuffAroundUnitByMessageBuff>(); break;
		case BuffType.AccumStatByMessageBuff:			effect = go.AddComponent<AccumStatByMessageBuff>(); break;
		case BuffType.AccumStatBuff:					effect = go.AddComponent<AccumStatBuff>(); break;
		case BuffType.AddTargetStatByMessageBuff:		effect = go.AddComponent<AddTargetStatByMessageBuff>(); break;
		case BuffType.AddHpByMessageBuff:				effect = go.AddComponent<AddHpByMessageBuff>(); break;
		case BuffType.AddMpByMessageBuff:				effect = go.AddComponent<AddMpByMessageBuff>(); break;
		case BuffType.DontActionBuff:					effect = go.AddComponent<DontActionBuff>(); break;
		case BuffType.AddBuffByMessageBuff:				effect = go.AddComponent<AddBuffByMessageBuff>(); break;
		case BuffType.RestraintBuff:					effect = go.AddComponent<RestraintBuff>(); break;
		case BuffType.FixDamageBuff:					effect = go.AddComponent<FixDamageBuff>(); break;
		case BuffType.KillInstanceBuff:					effect = go.AddComponent<KillInstanceBuff>(); break;
		case BuffType.AddStackBuff:						effect = go.AddComponent<AddStackBuff>(); break;
		case BuffType.EssenceBuff:						effect = go.AddComponent<EssenceBuff>(); break;
		case BuffType.InstanceMpTargetStatBuff:			effect = go.AddComponent<InstanceMpTargetStatBuff>(); break;
		case BuffType.InstanceHpTargetStatBuff:			effect = go.AddComponent<InstanceHpTargetStatBuff>(); break;
		case BuffType.ConfusionBuff:					effect = go.AddComponent<ConfusionBuff>(); break;
		case BuffType.NoDamageBuff:						effect = go.AddComponent<NoDamageBuff>(); break;
		case BuffType.SleepBuff:						effect = go.AddComponent<SleepBuff>(); break;
		case BuffType.DamageReflectionBuff:				effect = go.AddComponent<DamageReflectionBuff>(); break;
		case BuffType.ProvocationBuff:					effect = go.AddComponent<ProvocationBuff>(); break;
		case BuffType.ImmuneProvocationBuff:			effect = go.AddComponent<ImmuneProvocationBuff>(); break;
		case BuffType.ImmuneStunBuff:					effect = go.AddComponent<ImmuneStunBuff>(); break;
		case BuffType.ImmunePhysicalBuff:				effect = go.AddComponent<ImmunePhysicalBuff>(); break;
		case BuffType.ImmuneMagicalBuff:				effect = go.AddComponent<ImmuneMagicalBuff>(); break;
		case BuffType.TimeBombBuff:						effect = go.AddComponent<TimeBombBuff>(); break;
		case BuffType.PathFinding:						effect = go.AddComponent<PathFindingBuff>(); break;
		default:
			// The percent accumulation types have no effect class.
			Debug.Log(string.Format("Buff!! no effect for {0}", buffData._buffType));
			// Nothing is added to the list. If no type of the skill is supported, the list is
			// empty, IsEnd is true at once, and the first UpdateFrame releases the buff.
			return;
		}

		// Init copies _keepTurn, so the countdown starts from the data's value.
		effect.Init(m_owner, m_ownerStat, m_caster, buffData, m_castSkillIndex, skillName);
		m_effectList.Add(effect);
	}

	/// <summary>
	/// Starts with the visual; an effect that already shows one does not play a second.
	/// </summary>
	public void StartBuff()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			m_effectList[i].StartBuff();
		}
	}

	/// <summary>
	/// Ends what still runs, as a cleanse would (a time bomb does not go off), and removes the
	/// effects from the owner.
	/// </summary>
	public void Release()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].EndBuff(true);

			// Clearing the list afterwards makes a second Release do nothing.
			Object.Destroy(m_effectList[i]);
		}
		m_effectList.Clear();
	}

	public bool UpdateFrame()
	{
		// For example, with effect A ended last turn and effect B ended at this EndTurn, both are
		// skipped and end stays true; if B still runs, end turns false.
		bool end = true;
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (m_effectList[i].isEnd)
				continue;

			m_effectList[i].UpdateFrame();
			if (!m_effectList[i].isEnd)
				end = false;
		}

		if (end)
			Release();

		return end;
	}

	public void StartTurn()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].StartTurn();
		}
	}

	/// <summary>
	/// This drives the countdown: each effect loses one turn and ends at 0 or below, so a keep turn
	/// of 2 ends at the second EndTurn.
	/// </summary>
	public void EndTurn()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].EndTurn();
		}
	}

	public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].OccurEventActionMessage(msg, paramList);
		}
	}

	/// <summary>
	/// One running effect that forbids action is enough. An empty or fully ended buff allows
	/// action.
	/// </summary>
	public bool IsEnableAction()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd && !m_effectList[i].IsEnabelAction())
				return false;
		}
		return true;
	}

	//혼란 상태면 조종 불가
	public bool IsEnableControll()
	{
		return !IsAlreadyBuff(BuffType.ConfusionBuff);
	}

	public bool IsRestraint()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd && m_effectList[i].IsRestraint())
				return true;
		}
		return false;
	}

	public bool IsFixDamage()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd && m_effectList[i].IsFixDamage())
				return true;
		}
		return false;
	}

	public bool IsAlreadyBuff(BuffType type)
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd && m_effectList[i].m_buffData._buffType == type)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True for a bad buff that still has at least one running effect.
	/// </summary>
	public bool IsAlreadyDeBuff()
	{
		return !m_goodBuff && !IsEnd();
	}

	/// <summary>
	/// Matches a still running buff from the same skill index. An ended buff never matches, even if
	/// its components are not yet released.
	/// </summary>
	public bool IsDuplicateBuff(int castSkillIndex)
	{
		return m_castSkillIndex == castSkillIndex && !IsEnd();
	}

	/// <summary>
	/// The base effect resets its caster and keep turn without playing its visual again. SetOverlap
	/// below also starts the effect once more, without the visual.
	/// </summary>
	public void SetDuplicate(Unit caster)
	{
		m_caster = caster;
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].SetDuplicate(caster);
		}
	}

	public void SetOverlap(Unit caster)
	{
		m_caster = caster;
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].SetOverlap(caster);
		}
	}

	//해제 가능한 디버프인지
	public bool IsEnablePurification()
	{
		return !m_goodBuff && !m_noPurification && !IsEnd();
	}

	/// <summary>
	/// Effects end as cleansed but their components stay. The next UpdateFrame sees them all ended
	/// and calls Release, which skips EndBuff because isEnd is already set.
	/// </summary>
	public void Purification()
	{
		if (!IsEnablePurification())
			return;

		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				m_effectList[i].EndBuff(true);
		}
	}

	/// <summary>
	/// An empty list counts as ended.
	/// </summary>
	bool IsEnd()
	{
		for (int i = 0; i < m_effectList.Count; i++)
		{
			if (!m_effectList[i].isEnd)
				return false;
		}
		return true;
	}
}
