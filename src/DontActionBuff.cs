/*
 * Stops the owner acting: IsEnabelAction returns false, and starting the buff cancels casting and
 * sends Stun.
 */
using UnityEngine;

//행동 막힘 버프.
public class DontActionBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		// A stun-immune owner shows the resist effect and the buff ends at once.
		if (m_owner._statusSwitch._immuneStun)
		{
			m_owner.PlayEffect("RegistEffect");
			SoundManager.Instance.PlayActionSound("RegistEffect");

			EndBuff(false);
			return;
		}

		m_owner.CancelCasting();

		object[] param = new object[1];
		param[0] = m_owner.id;
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.Stun, param);
	}

	public override bool IsEnabelAction()
	{
		return false;
	}

	public override string ExplainBuff()
	{
		return ScriptManager.Instance.GetText("DontActionBuffInfo", false);
	}
}
