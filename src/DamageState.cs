/*
 * Plays a unit's hit reaction over a single update. Enter sounds the damage, clears the one-kill
 * flag and broadcasts DamageStart, plus FirstDamage while _duplicateDamage is false. The first
 * UpdateFrame broadcasts DamageEnd, and also CriticalDamageEnd for a critical hit, then moves to
 * ACTION_END.
 */
using UnityEngine;

public class DamageState : StateMachine
{
	public override void Enter ()
	{
		m_owner.PlayDamageSound();
		
		m_owner._statusSwitch._oneKill = false;
		
		object[] param = new object[1];
		param[0] = m_owner.id;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.DamageStart, param);
		
		if (m_owner._statusSwitch._duplicateDamage == false)
		{
			m_owner._statusSwitch._duplicateDamage = true;
			FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.FirstDamage, param);
		}
	}

	public override void Exit ()
	{
		// Clearing happens on Exit, after UpdateFrame has read the type to decide on the critical
		// message.
		m_owner._damageType = DamageType.None;
	}
	
	public override void UpdateFrame ()
	{
		object[] param = new object[1];
		param[0] = m_owner.id;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.DamageEnd, param);
		
		if (m_owner._damageType == DamageType.Critical)
		{
			FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.CriticalDamageEnd, param);
		}

		m_owner.SetState (UnitState.ACTION_END);
	}
}
