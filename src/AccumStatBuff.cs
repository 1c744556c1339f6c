using UnityEngine;

/// <summary>
/// Each StartBuff adds one more step of _value, capped at _maxValue; EndBuff removes the whole
/// accumulated amount at once.
/// </summary>
public class AccumStatBuff : BuffEffectBase
{	
	//상태이상 강도 누적값.
	float m_accumValue			= 0.0f;

	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		// A positive cap that is already reached ignores further stacks, so the count and stat
		// stop growing.
		if (m_buffData._maxValue > 0.0f && m_buffData._maxValue <= m_accumValue)
			return;

		m_numAccum++;
		float prevAccumValue = m_accumValue;
		m_accumValue += m_buffData._value;

		// A positive cap limits growth upward, a negative cap limits it downward; zero means no
		// cap. Example: value 5, cap 12 gives 5, 10, 12.
		if (m_buffData._maxValue > 0.0f)
		{
			if (m_accumValue > m_buffData._maxValue)
				m_accumValue = m_buffData._maxValue;
		}
		else if (m_buffData._maxValue < 0.0f)
		{
			if (m_accumValue < m_buffData._maxValue)
				m_accumValue = m_buffData._maxValue;
		}

		// Only the actual growth of the stored total is added to the stat, so the sum added always
		// matches the total later removed.
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_accumValue - prevAccumValue);

		SetBuffAlarmEffect(m_buffData._statIndex, m_buffData._value);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		// Removes the stored total, not the per-stack value, so several stacks are undone by one
		// call.
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_accumValue);

		SetBuffAlarmEffect(m_buffData._statIndex, -m_accumValue);

		// 마지막 턴 타격 전일 경우 숫자가 갱신되지 않는 현상이 있어 지우지 않는다.
		
		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
	}


	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("AccumStatByMessageBuffInfo", false);

		switch (m_buffData._statIndex)
		{
		// Defence values are shown without a percent sign; every other stat gets "%".
		case StatusIndex.PhysicalDefence:
		case StatusIndex.MagicalDefence:
			// 물리, 마력 방어력이 소수 두 자리
			return string.Format(script, m_skillName, m_numAccum, Util.StatusIndexToString(m_buffData._statIndex), m_accumValue, string.Empty);

		default:
			// 나머지 수치
			return string.Format(script, m_skillName, m_numAccum, Util.StatusIndexToString(m_buffData._statIndex), m_accumValue, "%");
		}
	}
}
