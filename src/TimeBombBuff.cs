/*
 * Delayed-damage debuff. When applied, it fixes the damage from the caster's stat at that moment.
 * When it ends naturally, that damage hits the owner. Purification removes it without damage.
 */
using UnityEngine;

public class TimeBombBuff : BuffEffectBase
{
	private int m_statValue;
	
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);
		
		// Stat times _value percent, truncated. For example, 800 with _value 150 gives 1200.
		m_statValue = (int)(m_caster.unitStatus.GetStatusValue(m_buffData._statIndex) * m_buffData._value * 0.01f);
	}
	
	public override void EndBuff(bool purification)
	{
		if(purification == false)
		{			
			m_owner.SetDamage(m_statValue, m_caster, false);
		}
		
		base.EndBuff(purification);
	}
}
