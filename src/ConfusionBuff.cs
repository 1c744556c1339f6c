/*
 * Puts the owner under automatic control and sets the confusion flag while the buff lasts.
 */
using UnityEngine;

//혼란 상태 버프.
public class ConfusionBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner.autoPlayer = true;

		m_owner._statusSwitch._confusion = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		// On end, auto control is restored from the auto-battle button, not from its earlier
		// value.
		m_owner.autoPlayer = BattleScene.Instance.m_autoBattleButton.onOff;

		m_owner._statusSwitch._confusion = false;
	}

	public override string ExplainBuff()
	{
		return ScriptManager.Instance.GetText("ConfusionBuffInfo", false);
	}
}
