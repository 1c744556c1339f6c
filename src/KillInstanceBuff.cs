/*
 * Counts down the keep-turn value at the start of each turn. When it reaches zero, the buff ends
 * and the owner takes damage.
 */
using UnityEngine;

//n턴의 시간이 지나면 즉시 사망기능.
//죽은자도 되살리는 미친 사제도 비웃으리라?
public class KillInstanceBuff : BuffEffectBase
{
	int m_remainTurn			= 0;

	public override void Init(Unit owner, UnitStatus unitStat, Unit caster, BuffData buffData, int castSkillIndex, string skillName)
	{
		base.Init(owner, unitStat, caster, buffData, castSkillIndex, skillName);

		m_remainTurn = buffData._keepTurn;
	}

	public override void StartTurn()
	{
		m_remainTurn--;

		// Example: a keep-turn of 3 fires on the third StartTurn.
		if (m_remainTurn > 0)
			return;

		EndBuff(false);

		// 대형이면 최대 체력의 5%
		if (m_owner.IsGigantic())
		{
			// A gigantic owner takes 5% of max HP, at most 10000. Example: 300000 max HP gives
			// 15000, which is cut to 10000.
			int damage = Util.Lower(m_owner.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint) * 0.05f);
			if (damage > 10000)
			{
				damage = 10000;
			}
			m_owner.SetDamage(damage, m_caster);
		}
		else
		{
			m_owner.SetDamage(99999, m_caster);
		}
	}

	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("KillInstanceBuffInfo", false);
		return string.Format(script, m_remainTurn);
	}
}
