/*
 * Skill families, from None (0) through MonsterSkill (9), with Max at 10.
 */
using UnityEngine;

public enum SkillType
{
	None,

	EssentialSkill,
	DefenderSkill,
	AttackerSkill,
	RangerSkill,
	HealerSkill,
	MagicianSkill,
	DogSkill,
	CommonSkill,
    MonsterSkill,

	Max,
}
