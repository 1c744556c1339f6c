/*
 * Base for skill calculations. It holds the owning unit and the skill info, and by default deals
 * 0.
 */
using UnityEngine;

public class SkillActionBase 
{	
	protected Unit m_owner;
	protected SkillInfo m_skillInfo;
		
	public virtual void Init(Unit owner, SkillInfo skillInfo)
	{
		m_owner     = owner;
		m_skillInfo = skillInfo;
	}
	
	public virtual int CalcSkill(Unit defender, bool realApply = true)
	{
		return 0;
	}
	
	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
	}
	
	public virtual bool IsTargetIsEnemy()
	{
		SkillScript script = m_skillInfo.GetSkillScript();
		
		// Every target type other than the two friendly kinds counts as hostile.
		if(script._skillTargetType == TargetType.FriendlyTarget || script._skillTargetType == TargetType.GlobalFriendly)
			return false;
		
		return true;
	}
	
	public virtual bool IsEnableAdditionalAttack()
	{
		return false;
	}
}
