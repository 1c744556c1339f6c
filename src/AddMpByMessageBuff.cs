/*
 * Changes the owner's MP each time the configured message names the owner, by a percentage of a
 * chosen stat. It then shows the amount and a start popup.
 */
using UnityEngine;

// ===========================================================================
// 보냐 타입...
public class AddMpByMessageBuff : BuffEffectBase
{
	// ===========================================================================
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		// Example: stat 200 with _targetValue 15 gives 200 * 15 * 0.01 = 30 MP. A negative
		// _targetValue gives a negative amount.
		var add = (float)m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._targetValue * 0.01f;
		m_ownerStat.AddMp(add);

		SetBuffAlarmEffect(StatusIndex.MaxManaPoint, add);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}

	// ===========================================================================
	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("AddMpByMessageBuffInfo", false);
		return string.Format(script, Util.EventMsgToString(m_buffData._message) , Util.StatusIndexToString(m_buffData._targetStatIndex), m_buffData._targetValue);
	}
}
