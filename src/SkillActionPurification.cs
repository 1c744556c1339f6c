/*
 * Purification action that always counts its target as friendly.
 */
using UnityEngine;

public class SkillActionPurification : SkillActionBase 
{
	public override bool IsTargetIsEnemy()
	{			
		return false;
	}
}
