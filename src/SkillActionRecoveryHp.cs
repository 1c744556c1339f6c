/*
 * Computes a heal amount with no defence, evade or damage-percent steps. It adds a percentage of
 * one of the caster's stats to scaled physical and magical attack. A critical check runs on every
 * call, including previews, and multiplies all three parts by the caster's critical damage.
 */
using UnityEngine;

public class SkillActionRecoveryHp : SkillActionBase 
{		
	public override int CalcSkill(Unit defender, bool realApply = true)
	{
		// Resets the damage type so a critical can be reported through it.
		defender._damageType = DamageType.None;
		
		SkillLevelData skillLevelData = m_skillInfo.GetSkillLevelData();

		if(m_owner.unitStatus.IsEnableCritical())
		{
			defender._damageType = DamageType.Critical;
			
			object[] paramList = new object[]{m_owner.id};
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CriticalAttack, paramList);
		}
		
		float applyStatusValue = 0.0f;
			
		// Always reads the caster's stat. A heal has no defender-stat option.
		if(skillLevelData._applyStatus != StatusIndex.None)
			applyStatusValue = Util.Lower(m_owner.unitStatus.GetStatusValue(skillLevelData._applyStatus) * skillLevelData._applyStatusValue * GameDefine.PERCENT);
		
		float defenceRate = 1.0f;
		float physicalAttack = m_owner.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack) * (skillLevelData._pAtkPercent * GameDefine.PERCENT);
		
		float magicalRate = 1.0f;
		float magicalAttack = m_owner.unitStatus.GetStatusValue(StatusIndex.MagicalAttack) * (skillLevelData._mAtkPercent * GameDefine.PERCENT);
		
		if(defender._damageType == DamageType.Critical)
		{
			defenceRate *= m_owner.unitStatus.GetStatusValue(StatusIndex.CriticalDamage) * GameDefine.PERCENT;
			magicalRate *= m_owner.unitStatus.GetStatusValue(StatusIndex.CriticalDamage) * GameDefine.PERCENT;
		}
					
		// The stat part is scaled by the physical rate, so a critical boosts it too.
		int applyStatusDamage = (int)(applyStatusValue * defenceRate);	
		int nomalDamage = (int)(physicalAttack * defenceRate);	
		int magicalDamage = (int)(magicalAttack * magicalRate);	
		
		// Each part is truncated to int before summing.
		int skillDamage	= applyStatusDamage + nomalDamage + magicalDamage;
							
		return skillDamage; 
	}
	
	public override bool IsTargetIsEnemy()
	{			
		return false;
	}
}
