/*
 * Recomputes a stat bonus on each matching message from how much HP or MP the owner has lost. The
 * previous bonus is removed before the new one is added, so only one bonus stays applied, and
 * EndBuff removes the last one.
 */
using UnityEngine;

public class AddTargetStatByMessageBuff : BuffEffectBase
{
	//적용된 수치.
	float m_applyValue			= 0.0f;

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_applyValue);

		SetBuffAlarmEffect(m_buffData._statIndex, -m_applyValue);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		// Removing the old amount first keeps repeated messages from stacking.
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_applyValue);

		//현재 체력 비율로 증감 수치 갱신.
		if (m_buffData._targetStatIndex == StatusIndex.MaxHealthPoint)
			m_applyValue = (1.0f - ((float)m_ownerStat._currHp / (float)m_ownerStat.GetStatusValue(StatusIndex.MaxHealthPoint))) * m_buffData._value;
		else if (m_buffData._targetStatIndex == StatusIndex.MaxManaPoint)
			m_applyValue = (1.0f - ((float)m_ownerStat._currMp / (float)m_ownerStat.GetStatusValue(StatusIndex.MaxManaPoint))) * m_buffData._value;
		else
		{
			Debug.Log("여기 들어 오냐? 여기 들어 오면 확인 해봐야 한다.");
			// Any other stat gives that stat's value times _value, with no percentage scaling.
			m_applyValue = (float)m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._value;
		}

		// Example for the HP case: 300 of 1000 HP with value 20 gives (1 - 0.3) * 20 = 14, which
		// is added here.
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_applyValue);

		SetBuffAlarmEffect(m_buffData._statIndex, m_applyValue);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}
}
