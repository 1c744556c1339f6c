/*
 * Sets the owner's no-damage flag for the buff's duration and clears it when the buff ends.
 * ExplainBuff returns a fixed text.
 */
using UnityEngine;

//데미지 무효화.
public class NoDamageBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner._statusSwitch._noDamage = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._noDamage = false;
	}

	public override string ExplainBuff()
	{
		return ScriptManager.Instance.GetText("NoDamageBuffInfo", false);
	}
}
