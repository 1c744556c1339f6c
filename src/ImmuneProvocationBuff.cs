/*
 * Sets the owner's provocation immunity flag when the buff starts and clears it when the buff
 * ends.
 */
using UnityEngine;

//도발 면역 상태..
public class ImmuneProvocationBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner._statusSwitch._immuneProvocation = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._immuneProvocation = false;
	}
}
