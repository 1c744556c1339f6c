/*
 * MP recovery action that always counts its target as friendly.
 */
using UnityEngine;

public class SkillActionRecoveryMp : SkillActionBase 
{	
	public override bool IsTargetIsEnemy()
	{			
		return false;
	}
}
