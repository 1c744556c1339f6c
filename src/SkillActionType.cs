/*
 * Skill action kinds with no None entry: NormalAttack is 0 and Max is 7.
 */
using UnityEngine;

public enum SkillActionType
{
	NormalAttack,
	RecoveryHp,
	RecoveryMp,
	Buff,
	Debuff,
	Purification,
    Summon,

	Max
}
