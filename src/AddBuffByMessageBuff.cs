/*
 * Adds a further buff through AddBuff each time the configured event message arrives with the
 * owner's id as its first parameter. Other messages and other units are ignored.
 */
using UnityEngine;

// ===========================================================================
// 특정 이벤트 메세지로 인해 버프를 추가하는 버프.

public class AddBuffByMessageBuff : BuffEffectBase
{
	// ===========================================================================
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		AddBuff();
	}
}
