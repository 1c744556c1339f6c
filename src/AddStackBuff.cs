/*
 * Adds essence to the owner each time the configured message names the owner, up to _maxValue. It
 * then refreshes the status bar and sends ChangeEssence with the owner's id.
 */
using UnityEngine;

public class AddStackBuff : BuffEffectBase
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= m_buffData._message)
			return;

		int owner = (int)paramList[0];

		if (m_owner.id != owner)
			return;

		// For AttackTarget, no essence is gained when the current skill uses essence or does not
		// target an enemy.
		if (msg == ActionEventMessage.AttackTarget)
		{
			if (m_owner.unitStatus.GetSkillInfoByCurrUse().GetSkillLevelData()._useEssence == true)
				return;

			if (m_owner.unitStatus.GetSkillInfoByCurrUse().IsTargetIsEnemy() == false)
				return;
		}

		if (m_owner.unitStatus._unitEssence >= m_buffData._maxValue)
			return;

		m_owner.unitStatus._unitEssence += (int)m_buffData._value;

		if (m_owner.unitStatus._unitEssence >= m_buffData._maxValue)
			m_owner.unitStatus._unitEssence = (int)m_buffData._maxValue;

		// UI Refresh.
		m_owner.m_statusBar.Refresh();

		object[] param = new object[1];
		param[0] = m_owner.id;
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChangeEssence, param);
	}
}
