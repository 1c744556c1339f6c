/*
 * Builds up a stat bonus one step at a time. Each time the configured event message names the
 * owner, the buff adds the configured value to a running total, capped by a positive maximum, and
 * raises the owner's stat by the part that was actually added. EndBuff removes the whole total in
 * one call, so the stat goes back to where it was before the first step.
 */
using UnityEngine;

public class AccumStatByMessageBuff : BuffEffectBase
{
	//상태이상 강도 누적값.
	float m_accumValue			= 0.0f;

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_accumValue);

		SetBuffAlarmEffect(m_buffData._statIndex, -m_accumValue);
		
		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		if (paramList.Length == 0)
		{
			Debug.Log(msg);
			return;
		}
		
		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		// A positive maximum that has already been reached stops both the count and the stat from
		// growing. A maximum of zero or below sets no cap here.
		if (m_buffData._maxValue > 0.0f && m_buffData._maxValue <= m_accumValue)
			return;

		m_numAccum++;

		float prevAccumValue = m_accumValue;
		m_accumValue += m_buffData._value;

		// Example: with value 3 and max 10, a total of 9 becomes 12, is clipped to 10, and so the
		// stat rises by only 1.
		if (m_buffData._maxValue > 0.0f && m_accumValue > m_buffData._maxValue)
			m_accumValue = m_buffData._maxValue;

		// The stat grows by the amount actually added to the stored total after clipping to the cap.
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_accumValue - prevAccumValue);

		SetBuffAlarmEffect(m_buffData._statIndex, m_accumValue - prevAccumValue);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}

	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("AccumStatByMessageBuffInfo", false);

		switch (m_buffData._statIndex)
		{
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
