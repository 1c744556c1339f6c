/*
 * Sets the owner's physical immunity flag when the buff starts and clears it when the buff ends.
 */
using UnityEngine;

//물리 대상 능력 면역 상태.
public class ImmunePhysicalBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner._statusSwitch._immunePhysical = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._immunePhysical = false;
	}
}
