/*
 * Sets the owner's magical immunity flag when the buff starts and clears it when the buff ends.
 */
using UnityEngine;

//마법 면역 상태..
public class ImmuneMagicalBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner._statusSwitch._immuneMagical = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._immuneMagical = false;
	}
}
