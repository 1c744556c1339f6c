/*
 * Computes normal-attack damage. It first records on the defender whether the hit was evaded,
 * critical or blocked. Stat-based skills then take a percentage of one stat and skip the rest.
 * Other skills mix physical and magical attack, each reduced by the target's defence (capped at 80
 * and cut by armor penetration). Damage is then raised by critical damage, lowered by immunities,
 * and adjusted by add/reduce-damage and level-gap percentages.
 */
using UnityEngine;

public class SkillActionNormalAttack : SkillActionBase 
{
	public override int CalcSkill(Unit defender, bool realApply = true)
	{ 
		// Returns before _damageType is reset, so it keeps its earlier value.
		if(defender._statusSwitch._noDamage)
			return 0;
		
		// _damageType is an output read by callers and by the defence branches below.
		defender._damageType = DamageType.None;
		
		SkillLevelData skillLevelData = m_skillInfo.GetSkillLevelData();
		
		// Evade, critical and block checks run only on real application against enemies, so a
		// preview with realApply false skips them.
		if(realApply && m_skillInfo.IsTargetIsEnemy())
		{
			// Counterattacks use the defender's counter-evade check instead of the normal evade.
			if(m_owner.IsCurrState(UnitState.COUNTER))
			{
				if(defender.unitStatus.IsEnableEvadeCounter())
				{
					defender._damageType = DamageType.Evade;
					return 0;
				}
			}
			else
			{
				if(defender.unitStatus.IsEnableEvade())
				{					
					defender._damageType = DamageType.Evade;
					return 0;
				}
			}
			
			// Critical takes precedence, and block is checked only when the hit is not critical.
			if(m_owner.unitStatus.IsEnableCritical())
			{
				defender._damageType = DamageType.Critical;
				
				object[] paramList = new object[]{m_owner.id};
				FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CriticalAttack, paramList);
			}
			else if(defender.unitStatus.IsEnableBlock())
				defender._damageType = DamageType.Block;
		}
		
		// Stat-based damage: the chosen stat of the attacker or the defender, times
		// _applyStatusValue and GameDefine.PERCENT, passed through Util.Lower. Defence and damage
		// modifiers are skipped.
		if(skillLevelData._applyStatus != StatusIndex.None)
		{
			Unit currUnit = null;
			
			if(skillLevelData._attackerStatus)
				currUnit = m_owner;
			else
				currUnit = defender; 
			
			float value = Util.Lower(currUnit.unitStatus.GetStatusValue(skillLevelData._applyStatus) * skillLevelData._applyStatusValue * GameDefine.PERCENT);
			
			switch(skillLevelData._useEssenceIndex)
			{
				case UseEssenceIndex.UseDamage:
					value *= m_owner.unitStatus._unitEssence;
				break;
			}
			
			// Hitting oneself clears any evade, critical or block result.
			if(m_owner.id == defender.id)
				defender._damageType = DamageType.None;
	
			if(skillLevelData._attackerStatus == false)
			{
				// Gigantic defenders take a tenth of damage based on their own stat. For example,
				// 5000 becomes Util.Lower(500).
				if(defender.IsGigantic())
					value = Util.Lower(value * 0.1f);
			}

			return ((int)value);
		}
		
		float armorPenetration = m_owner.unitStatus.GetStatusValue(StatusIndex.ArmorPenetration);
		
		float defenceRate = 1.0f;
		float physicalAttack = m_owner.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack) * (skillLevelData._pAtkPercent * GameDefine.PERCENT);
		
		// Defence applies only to enemies without fixed damage. Otherwise the rate stays 1.0.
		if(m_skillInfo.IsTargetIsEnemy() && defender.unitStatus.IsFixDamage() == false)
		{
			float physicalDefence = defender.unitStatus.GetStatusValue(StatusIndex.PhysicalDefence);
			
			// A block doubles the defence stat before it is converted to a percentage.
			if(defender._damageType == DamageType.Block)
				physicalDefence *= 2.0f;
				
			float pDefendPercent = Util.CalcDefense(physicalDefence, m_owner.unitStatus.GetLevel());
			// The defence percent is capped at 80, scaled by the penetration factor and floored at
			// 0. The share that gets through is 100 minus it. For example, 90 caps to 80, a
			// penetration factor of 0.75 makes it 60, and 40 then passes.
			if(pDefendPercent > 80)
				pDefendPercent = 80;
			
			pDefendPercent *= (1.0f - armorPenetration * GameDefine.PERCENT);
			if(pDefendPercent < 0)  pDefendPercent = 0;
				
			pDefendPercent = 100.0f - pDefendPercent;
			defenceRate *= (GameDefine.PERCENT * pDefendPercent);
			
			if(defenceRate < 0) defenceRate = 0.0f;
		}
		
		float magicalRate = 1.0f;
		float magicalAttack = m_owner.unitStatus.GetStatusValue(StatusIndex.MagicalAttack) * (skillLevelData._mAtkPercent * GameDefine.PERCENT);
		
		// Mirrors the physical branch using magical defence.
		if(m_skillInfo.IsTargetIsEnemy() && defender.unitStatus.IsFixDamage() == false)
		{
			float magicalDefence = defender.unitStatus.GetStatusValue(StatusIndex.MagicalDefence);
		
			if(defender._damageType == DamageType.Block)
				magicalDefence *= 2.0f;
				
			float mDefendPercent = Util.CalcDefense(magicalDefence, m_owner.unitStatus.GetLevel());
			if(mDefendPercent > 80) 
				mDefendPercent = 80;
		
			mDefendPercent *= (1.0f - armorPenetration * GameDefine.PERCENT);
			if(mDefendPercent < 0) mDefendPercent = 0;
			
			mDefendPercent = 100.0f - mDefendPercent;
			magicalRate *= (GameDefine.PERCENT * mDefendPercent);
			
			if(magicalRate < 0) magicalRate = 0.0f;
		}
		
		if(defender._damageType == DamageType.Critical)
		{
			// Critical damage multiplies both the physical and magical rates.
			defenceRate *= m_owner.unitStatus.GetStatusValue(StatusIndex.CriticalDamage) * GameDefine.PERCENT;
			magicalRate *= m_owner.unitStatus.GetStatusValue(StatusIndex.CriticalDamage) * GameDefine.PERCENT;
		}
		
		// Immunity scales a rate by GameDefine.PERCENT * 10 rather than zeroing it.
		if(defender._statusSwitch._immunePhysical)
			defenceRate *= GameDefine.PERCENT * 10.0f;
		
		if(defender._statusSwitch._immuneMagical)
			magicalRate *= GameDefine.PERCENT * 10.0f;
		
		// Each part is truncated to int separately before summing.
		int nomalDamage = (int)(physicalAttack * defenceRate);	
		int magicalDamage = (int)(magicalAttack * magicalRate);	
		int skillDamage = nomalDamage + magicalDamage;
		
		if(m_skillInfo.IsTargetIsEnemy())
		{
			float AddDamagePercent    = m_owner.unitStatus.GetStatusValue(StatusIndex.AddDamage) * GameDefine.PERCENT;
			float reduceDamagePercent = defender.unitStatus.GetStatusValue(StatusIndex.ReduceDamage) * GameDefine.PERCENT;	
						
			float levelDistance = 0.0f;
			
			// The level-gap adjustment is skipped in endless training.
			if(UserInfo.Instance.stageData.endlessTraining == false)
			{
				// Attacker level minus defender level. A gap of 5 or more gives 0.7, 3 to 4 gives
				// 0.4, -3 to -4 gives -0.4, -5 or less gives -0.7, and anything else 0. For
				// example, level 12 against level 8 gives 0.4.
				int level = m_owner.unitStatus._unitLevel - defender.unitStatus._unitLevel;
				if(level >= 5)
					levelDistance = 0.7f;
				else if(level >= 3)
					levelDistance = 0.4f;
				else if(level <= -5)
					levelDistance = -0.7f;
				else if(level <= -3)
					levelDistance = -0.4f;
				
				// Only a team-0 attacker gains from a positive gap, capped at 80 * PERCENT.
				if((int)m_owner.GetTeamIndex() == 0 && levelDistance > 0.0f)
				{
					AddDamagePercent += levelDistance;
					
					if(AddDamagePercent > GameDefine.PERCENT * 80.0f) AddDamagePercent = GameDefine.PERCENT * 80.0f;
				}
					
				// Only a team-0 defender gains from a negative gap. Subtracting a negative raises
				// the reduction, again capped at 80 * PERCENT.
				if((int)defender.GetTeamIndex() == 0 && levelDistance < 0.0f)		
				{
					reduceDamagePercent -= levelDistance;
						
						if(reduceDamagePercent > GameDefine.PERCENT * 80.0f) reduceDamagePercent = GameDefine.PERCENT * 80.0f;
				}
			}	
			
			if(defender.unitStatus.IsFixDamage())
			{
				reduceDamagePercent = 0.0f;
			}

			// Only the lower bound is clamped, so the net reduction stops at 80 * PERCENT while
			// increases have no cap here.
			float finalPercent = AddDamagePercent - reduceDamagePercent;
			
			if(finalPercent < -GameDefine.PERCENT * 80.0f)
				finalPercent = -GameDefine.PERCENT * 80.0f;
						
			// Damage is scaled by (1 + finalPercent) through Util.Lower, then clamped so it never
			// goes below 0.
			skillDamage = Util.Lower(skillDamage + skillDamage * finalPercent);
						
			if(skillDamage < 0)
				skillDamage = 0;
		}

		return skillDamage; 
	}
	
	public override bool IsEnableAdditionalAttack()
	{
		return true;
	}
}
