/*
 * Activates its GenInfo when a chosen event message arrives, and also once more than 30 turns have
 * passed since the last activation.
 */
using UnityEngine;

public class GenUnlimitActionEvent : GenBase
{
	ActionEventMessage m_msg;
	int m_activeTurn = 0;
	int m_nextActiveTurn = 30;

	public override void Init()
	{

	}

	public override void Release()
	{

	}

	public override void UpdateFrame()
	{
		// For example, an activation at turn 10 fires again at turn 41.
		if(m_activeTurn + m_nextActiveTurn < BattleScene.Instance.totalTurn)
		{
			m_activeTurn = BattleScene.Instance.totalTurn;
			GenManager.Instance.AddActiveGen(m_genInfo);
		}
	}

	public void SetGenInfo(GenInfo info, ActionEventMessage msg)
	{
		m_genInfo = info;
		m_msg = msg;
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// AllEnemyTeamDead is checked at each EndTurn by counting enemies, so it fires on every
		// turn end while no enemies remain.
		if (m_msg == ActionEventMessage.AllEnemyTeamDead)
		{
			if (msg != ActionEventMessage.EndTurn)
			{
				return;
			}
			if (ObjectManager.Instance.GetNumEvemyTeam() > 0)
			{
				return;
			}
		}
		else
		{
			if (msg != m_msg)
			{
				return;
			}
		}

		m_activeTurn = BattleScene.Instance.totalTurn;
		GenManager.Instance.AddActiveGen(m_genInfo);
	}
}
