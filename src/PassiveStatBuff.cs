/*
 * Applies a percentage stat increase through AddStatusPercent when the buff starts. This class has
 * no EndBuff override.
 */
using UnityEngine;

//패시브 스텟 올림.
public class PassiveStatBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_ownerStat.AddStatusPercent(m_buffData._statIndex, m_buffData._value); 
	}

	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("PassiveBuffInfo", false);

		// Defence stats are described with no unit suffix, while every other stat gets a percent
		// sign.
		switch (m_buffData._statIndex)
		{
		case StatusIndex.PhysicalDefence:
		case StatusIndex.MagicalDefence:
			// 물리, 마력 방어력이 소수 두 자리
			return string.Format(script, m_skillName, ScriptManager.Instance.GetText(m_buffData._statIndex.ToString(), false), m_buffData._value, string.Empty);

		default:
			// 나머지 수치
			return string.Format(script, m_skillName, ScriptManager.Instance.GetText(m_buffData._statIndex.ToString(), false), m_buffData._value, "%");
		}
	}
}
