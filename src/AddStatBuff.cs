using UnityEngine;

// ===========================================================================
// 버프 추가.
public class AddStatBuff : BuffEffectBase
{
	/// <summary>
	/// Adds a flat _value to the stat for the buff's lifetime.
	/// </summary>
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_buffData._value);

		SetBuffAlarmEffect(m_buffData._statIndex, m_buffData._value);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}
	
	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);
	
		// Ends with the negated value, as the other stat buffs do.
		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_buffData._value);

		SetBuffAlarmEffect(m_buffData._statIndex, -m_buffData._value);

		// 마지막 턴 타격 전일 경우 숫자가 갱신되지 않는 현상이 있어 지우지 않는다.
		
		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
	}

	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("AddStatBuffInfo", false);
		return string.Format(script, Util.StatusIndexToString(m_buffData._statIndex), m_buffData._value);
	}
}
