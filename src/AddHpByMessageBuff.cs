/*
 * Changes the owner's HP when the configured message names the owner. The change is a percentage
 * (_targetValue) of the stat chosen by _targetStatIndex, and it is passed to SetDamage with its
 * sign flipped.
 */
using UnityEngine;

// ===========================================================================
// 특정 메세지 테스트...

public class AddHpByMessageBuff : BuffEffectBase
{
	// ===========================================================================
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		var add = (float)m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._targetValue * 0.01f;
		// A loss on a gigantic owner is cut to a tenth and then limited to 1500. Example: stat
		// 50000 with value -40 gives -20000, then -2000, then -1500.
		if (m_owner.IsGigantic() && add < 0)
		{
			// 대형이면 10% 데미지로 적용 받음.
			add *= 0.1f;

			if (add < -1500.0f)
			{
				add = -1500.0f;
			}
		}

		m_owner.SetDamage(-(int)add, m_caster);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}

	// ===========================================================================
	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("AddHpByMessageBuffInfo", false);
		return string.Format(script, Util.EventMsgToString(m_buffData._message) , Util.StatusIndexToString(m_buffData._targetStatIndex), m_buffData._targetValue);
	}
}
