/*
 * Raises a stat by a percentage of its own value when the buff starts. The computed amount is kept
 * in m_value so that EndBuff removes that same amount.
 */
using UnityEngine;

//일정 퍼센트의 스텟을 올린다.
public class AddPercentStatBuff : BuffEffectBase
{
	float m_value						= 0.0f;

	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);
		
		// The stat is read before the bonus is added. Example: stat 80 with value 25 adds 20.
		m_value = m_ownerStat.GetStatusValue(m_buffData._statIndex) * m_buffData._value * 0.01f;
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_value);

		SetBuffAlarmEffect(m_buffData._statIndex, m_value);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);
	
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_value);

		SetBuffAlarmEffect(m_buffData._statIndex, -m_value);

		// 마지막 턴 타격 전일 경우 숫자가 갱신되지 않는 현상이 있어 지우지 않는다.

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
	}
}
