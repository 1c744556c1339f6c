/*
 * Summon action that keeps every base behaviour, dealing 0 and taking its target side from the
 * skill script.
 */
using UnityEngine;

public class SkillActionSummon : SkillActionBase
{	
}
