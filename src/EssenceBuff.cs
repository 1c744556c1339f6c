/*
 * On each matching message, replaces the stat bonus with the owner's current essence times the
 * buff's value, removing the previous bonus first.
 */
using UnityEngine;

//에센스 스텟 적용.
public class EssenceBuff : BuffEffectBase
{
	//적용된 수치.
	float m_applyValue			= 0.0f;

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_applyValue);
		
		// Example: 4 essence with value 2.5 gives a bonus of 10.
		m_applyValue = m_owner.unitStatus._unitEssence * m_buffData._value;
		
		m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_applyValue);

		SetBuffAlarmEffect(m_buffData._statIndex, m_applyValue);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}
}
