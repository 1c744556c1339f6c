/*
 * Sleep debuff. It sets the owner's sleep flag while active and clears it on end. The owner wakes
 * when a DamageStart message carries the owner's id.
 */
using UnityEngine;

public class SleepBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);
		
		m_owner._statusSwitch._sleep = true;
	}
	
	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);
		
		m_owner._statusSwitch._sleep = false;
	}
		
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(msg != ActionEventMessage.DamageStart)
			return;
		
		// paramList[0] must be a boxed int defender id.
		int defenderId = (int)paramList[0];
		if(m_owner.id != defenderId)
			return;

		EndBuff(false);
	}
	
	public override string ExplainBuff()
	{
		string explan = ScriptManager.Instance.GetText("SleepBuffInfo", false);
				
		return explan;
	}		
}
