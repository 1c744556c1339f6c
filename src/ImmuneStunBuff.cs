/*
 * Sets the owner's stun immunity flag when the buff starts and clears it when the buff ends.
 */
using UnityEngine;

//행동 불능 면역 상태..
public class ImmuneStunBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner._statusSwitch._immuneStun = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._immuneStun = false;
	}
}
