/*
 * Stores the buff's value in the owner's damage reflection switch while the buff lasts and resets
 * it to zero when it ends.
 */
using UnityEngine;

// ===========================================================================
// 데미지 반사 버프.

public class DamageReflectionBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		// This replaces any earlier value rather than adding to it.
		m_owner._statusSwitch._damageReflection = m_buffData._value;
	}
	
	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._damageReflection = 0.0f;
	}

	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("DamageReflectionBuffInfo", false);
		return string.Format(script, m_buffData._value);
	}
}
