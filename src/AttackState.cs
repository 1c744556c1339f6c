/*
 * Runs a unit's attack. Enter broadcasts the attack-start messages, turns the unit toward the
 * skill tile and centres the camera between the unit and that tile. When a BeginAttack message
 * reaches this state, it starts the skill on the unit at the skill tile. Each frame after that, it
 * waits for the skill direction to finish and spends the skill. It then either queues an
 * additional attack or moves the unit to ACTION_END. Exit closes the attack and hides the line
 * effect.
 */
using UnityEngine;

public class AttackState : StateMachine
{
	private GameObject 	m_addAttackEffect;
	
	private bool		m_addAttack;
	/// <summary>
	/// Only the BeginAttack message sets this, and Exit clears it, so UpdateFrame does nothing
	/// until the attack has really started.
	/// </summary>
	private bool		m_beginAttack;
	private bool		m_endAttack;
	
	public override void Enter ()
	{
		object[] param = new object[1];
		param[0] = m_owner.id;
		
		// FirstBeginAttack goes out only while _duplicateAttack is false; this state sets the flag
		// and never clears it.
		if (m_owner._statusSwitch._duplicateAttack == false)
		{
			m_owner._statusSwitch._duplicateAttack = true;
			FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.FirstBeginAttack, param);
		}

		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.BeginAttack, param);
		
		m_owner.SetRotate (m_owner._skillTile.pos);
		BattleCamera.Instance.SelectPos ((m_owner.pos + m_owner._skillTile.pos) / 2.0f);
		
		m_addAttackEffect	= null;	
		m_addAttack			= false;
		m_endAttack			= false;
	}

	public override void  Exit ()
	{
		SkillManager.Instance.EndAttack();
		BattleScene.Instance.GetLineEffect().Show (false, null);

		m_beginAttack = false;
	}

	public override void UpdateFrame ()
	{
		if (!m_beginAttack)
			return;

		if (m_endAttack)
			return;

		// A queued extra attack re-enters ATTACK once m_addAttackEffect is null, which runs Exit
		// and Enter again.
		if (m_addAttack)
		{
			if (null == m_addAttackEffect)
			{
				m_owner.SetState (UnitState.ATTACK);
			}
			
			return;
		}

		if (false == SkillDirectionManager.Instance.IsEnd ())
		{
			return;
		}
		
		m_owner.unitStatus.UseSkill();
		
		Unit target = m_owner._skillTile.GetUseUnit();
		// An extra attack needs a living unit on the skill tile and IsEnableAdditionalAttack to
		// accept the count of extra attacks already taken. That count goes up before the next
		// attack.
		if
		(
			target != null &&
			!target.IsCurrState(UnitState.DEAD)&&
			m_owner.unitStatus.IsEnableAdditionalAttack (m_owner._statusSwitch._addAttack)
		)
		{
			m_owner._statusSwitch._addAttack ++;
			m_addAttack = true;

			return;
		}
		else
		{
			m_owner.SetState (UnitState.ACTION_END);
			m_owner.ResetTrail ();

			m_endAttack = true;
		}
	}
	
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg == ActionEventMessage.BeginAttack)
		{
			SkillManager.Instance.StartAttack (m_owner, m_owner._skillTile.GetUseUnit());

			m_beginAttack = true;
		}
	}
}
