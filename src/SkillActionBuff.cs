/*
 * Buff action that always counts its target as friendly.
 */
using UnityEngine;

public class SkillActionBuff : SkillActionBase 
{	
	public override bool IsTargetIsEnemy()
	{			
		return false;
	}
}
