/*
 * Holds the state of the skill being used and applies it to targets. StartAttack reads the
 * attacker's current skill and fills m_targetList in one of three ways: enemies collected by
 * ObjectManager, the attacker alone, or living units on tiles within the skill radius, filtered by
 * team. It then starts the skill's direction unless the skill is passive, and adds attacker and
 * targets to the cutscene. SetAttackTag runs ProcessSkill on targets, IsEnd waits for targets to
 * reach ACTION_END, and EndAttack spends essence and clears the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : FFMonoBehaviour
{
	private static SkillManager instance;

	public static SkillManager Instance
	{
		get
		{
			return instance;
		}
	}

	public SkillInfo m_currUseSkillInfo;
	public Unit m_attacker;
	public Unit m_defender;
	public Tile m_skillTile;
	public List<Unit> m_targetList = new List<Unit>();
	public List<Tile> m_radiusList = new List<Tile>();

	public MeleeWeaponTrail m_playerTrail;
	public MeleeWeaponTrail m_enemyTrail;

	public override void Awake()
	{
		base.Awake();
		instance = this;

		// Two trail components are added with blue and red materials, and they are reachable
		// through these public fields.
		m_playerTrail = gameObject.AddComponent<MeleeWeaponTrail>();
		m_playerTrail.material = (Material)Resources.Load("Materials/TrailBlue00");
		m_playerTrail.SetTrail("Player`s Trail");

		m_enemyTrail = gameObject.AddComponent<MeleeWeaponTrail>();
		m_enemyTrail.material = (Material)Resources.Load("Materials/TrailRed");
		m_enemyTrail.SetTrail("Enemy`s Trail");
	}

	public void Update()
	{
	}

	public bool IsEnd()
	{
		// Null entries are skipped, so an empty list, or one holding only nulls, counts as ended.
		for (int i = 0; i < this.m_targetList.Count; i++)
		{
			Unit unit = this.m_targetList[i];
			if (unit == null)
			{
				continue;
			}

			if (!unit.IsCurrState(UnitState.ACTION_END))
			{
				return false;
			}
		}

		return true;
	}

	public void StartAttack(Unit attacker, Unit defender)
	{
		this.m_attacker = attacker;
		this.m_defender = defender;

		this.m_currUseSkillInfo = this.m_attacker.unitStatus.GetSkillInfoByCurrUse();

		// Only the radius list is cleared here. Targets added earlier, for example by SetSkill,
		// stay in the list, and the global and self branches append without a duplicate check.
		this.m_radiusList.Clear();

		if (this.m_currUseSkillInfo.GetSkillScript()._skillTargetType == TargetType.GlobalEnemy)
		{
			ObjectManager.Instance.CollectTargetList(this.m_attacker, this.m_targetList);
		}
		else if (this.m_currUseSkillInfo.GetSkillScript()._skillTargetType == TargetType.SelfTarget)
		{
			this.m_targetList.Add(attacker);
		}
		else
		{
			TileManager.Instance.pathFinding.CollectTileListByRange(this.m_radiusList, attacker._skillTile, attacker._moveTile, this.m_currUseSkillInfo.GetSkillLevelData()._radiusSize);
			for (int i = 0; i < this.m_radiusList.Count; i++)
			{
				Unit unit = this.m_radiusList[i].GetUseUnit();
				if (null == unit)
				{
					continue;
				}

				if (unit.IsCurrState(UnitState.DEAD))
				{
					continue;
				}

				if (m_currUseSkillInfo.IsTargetIsEnemy())
				{
					if (m_attacker.IsSameTeam(unit))
					{
						continue;
					}
				}
				else
				{
					if (!m_attacker.IsSameTeam(unit))
					{
						continue;
					}
				}

				if (this.m_targetList.Contains(unit))
				{
					continue;
				}

				this.m_targetList.Add(unit);
			}
		}

		// 스킬 연출 설정
		if (!this.m_currUseSkillInfo.GetSkillScript()._passiveSkill)
		{
			SkillDirectionManager.Instance.SetDirection(this.m_currUseSkillInfo.GetSkillScript()._skillIndexName);
		}

		CutSceneManager.Instance.ActiveCutScene(true);
		CutSceneManager.Instance.AddCutsceneObject(m_attacker.gameObject);//넘어오면 cutscene 해제할때 active를 풀지 않는다
		for (int i = 0; i < this.m_targetList.Count; i++)
		{
			Unit unit = this.m_targetList[i];
			if (unit == null)
			{
				continue;
			}

			CutSceneManager.Instance.AddCutsceneObject(unit.gameObject);//넘어오면 cutscene 해제할때 active를 풀지 않는다

			//IsCurrState(UnitState.ATTACK) 현재 유닛의 상태 (함정 범위여부)
			if (this.m_attacker.IsCurrState(UnitState.ATTACK))
			{
				FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AttackTarget, this.m_attacker.id, unit.id);
			}
		}
	}

	public void EndAttack()
	{
		// Essence is zeroed only when the skill level data has _useEssence, and ChangeEssence is
		// sent so that listeners see the new value.
		if (this.m_currUseSkillInfo.GetSkillLevelData()._useEssence)
		{
			this.m_attacker.unitStatus._unitEssence = 0;
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChangeEssence, this.m_attacker.id);
		}

		this.m_targetList.Clear();
	}

	// 스킬정보를 세팅한다.
	public void SetSkill(Unit attacker, Unit defender)
	{
		this.m_attacker = attacker;
		this.m_defender = defender;

		// 스킬을 사용한 타겟유닛을 출동시킨다
		if (defender != null)
		{
			// A null defender leaves the target list untouched.
			this.m_targetList.Clear();
			this.m_targetList.Add(defender);
			defender._skillTile = defender.GetCurrTile();
		}
	}

	public void SetAttackTag(Unit target = null)
	{
		// With no target, every listed unit is processed in list order. With a target, only that
		// unit is processed, whether or not it is in the list.
		if (target == null)
		{
			for (int i = 0; i < this.m_targetList.Count; i++)
			{
				Unit unit = this.m_targetList[i];
				ProcessSkill(unit);
			}
		}
		else
		{
			ProcessSkill(target);
		}
	}

	// Attack 태그가 설정됐을때 데미지처리한다
	private void ProcessSkill(Unit defender)
	{
		//시체는 데미지 n
		if (defender.IsCurrState(UnitState.DEAD))
			return;

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.SkillTarget, defender.id);

		this.m_attacker.unitStatus.CheckEnableStun(defender, m_currUseSkillInfo.GetSkillScript()._skillIndex);

		if (m_currUseSkillInfo.IsTargetIsEnemy())
		{
			this.m_attacker.unitStatus.CheckEnableKillInstance(defender, m_currUseSkillInfo.GetSkillScript()._skillIndex);
		}

		// For the Purification action type, purification replaces damage entirely, but the stun
		// and instant-kill checks above still run first.
		if (this.m_currUseSkillInfo.GetSkillScript()._skillActionType == SkillActionType.Purification)
		{
			defender.unitStatus.Purification();
		}
		else
		{
			// 스킬 데미지 계산해 주는 부분
			int damage = this.m_currUseSkillInfo.CalcSkill(defender, true);

			// For skills not aimed at enemies the calculated value is negated. For example,
			// CalcSkill returning 120 becomes SetDamage(-120).
			if (!this.m_currUseSkillInfo.IsTargetIsEnemy())
			{
				damage *= -1;
			}

			defender.SetDamage(damage, this.m_attacker, true);

			if (defender._statusSwitch._damageReflection != 0.0f)
			{
				// Reflection is a percentage of the dealt value, truncated toward zero by the
				// cast. For example, damage 150 with reflection 15 sends (int)22.5 = 22 back to
				// the attacker, and a negated value reflects as a negative amount.
				this.m_attacker.SetDamage((int)(damage * defender._statusSwitch._damageReflection * 0.01f), defender, false);
			}
		}
	}

	/// <summary>
	/// Gets the target list.
	/// </summary>
	/// <returns>The target list.</returns>
	public List<Unit> GetTargetList()
	{
		// The field itself is returned, so the caller sees later Add and Clear calls, and any
		// change the caller makes alters the targets.
		return this.m_targetList;
	}

	/// <summary>
	/// 범위 리스트
	/// </summary>
	/// <returns>The radius list.</returns>
	public List<Tile> GetRadiusList()
	{
		return this.m_radiusList;
	}
}
