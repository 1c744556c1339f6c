/*
 * Plays a unit's death. Enter spawns the death effect at the unit, turns off its AI and disables
 * the turn-end button if this is the turn unit. UpdateFrame waits until the effect object is gone,
 * then runs its block once. That block broadcasts DeadEnd and KillEnd, marks the tile dead, flags
 * a dead turn unit, closes the info panel outside auto battle and removes the unit from the object
 * manager.
 */
using UnityEngine;

public class DeadState : StateMachine
{
	private GameObject m_deadObject;
	
	/// <summary>
	/// Makes the message block run once; Enter resets it.
	/// </summary>
	private bool	m_sendMessage;
	
	public override void Enter ()
	{
		m_deadObject = ResourceManager.Instance.ClonePrefab ("DeadEffect");
		m_deadObject.transform.position = m_owner.pos;
		
		m_sendMessage = false;
		
		if (m_owner.GetAi())
		{
			m_owner.GetAi().enableAI = false;
		}

		if (m_owner.id == BattleScene.Instance.turnUnit.id)
		{
			BattleScene.Instance.GetTurnEndButton().SetEnable (false);
		}
	}

	public override void Exit ()
	{
	}
	
	public override void UpdateFrame ()
	{
		if (m_sendMessage)
			return;
		
		// Unity's overloaded comparison treats a destroyed object as null, so this waits until the
		// effect object has been destroyed.
		if (m_deadObject != null)
			return;
		
		m_sendMessage = true;
		
		object[] param = new object[3];
		param[0] = m_owner.id;
		param[1] = m_owner.GetTeamIndex();
		// DeadEnd carries id, team index and unit index in that order; KillEnd carries only the
		// killer's id from _killId.
		param[2] = m_owner.unitStatus._unitScript._unitIndex;
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.DeadEnd, param);
		
		param = new object[1];
		param[0] = m_owner._killId;
		FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.KillEnd, param);
		
		m_owner.GetCurrTile().SetDead();

		if (BattleScene.Instance.turnUnit && m_owner.id == BattleScene.Instance.turnUnit.id)
		{
			BattleScene.Instance.m_deadTurnUnit = true;
			
			if (!UserInfo.Instance.stageData.autoBattleSystem)
			{
				BattleInfoPanel.Instance.ClosePanel ();
			}
		}
		
		ObjectManager.Instance.RemoveObject (m_owner);
	}
}
