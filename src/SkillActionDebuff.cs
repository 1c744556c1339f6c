/*
 * Debuff action that always counts its target as hostile.
 */
using UnityEngine;

public class SkillActionDebuff : SkillActionBase 
{	
	public override bool IsTargetIsEnemy()
	{			
		return true;
	}
}
