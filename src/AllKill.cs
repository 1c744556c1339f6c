/*
 * Marks this end condition as met the first time an AllEnemyTeamDead message arrives and ignores
 * every later message; its explanation puts the enemy-team count into the AllKill text.
 */
using UnityEngine;

public class AllKill : GameEndCondition
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (m_satisfyCondition)
		{
			return;
		}
		if (msg != ActionEventMessage.AllEnemyTeamDead)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain()
	{
		string text = ScriptManager.Instance.GetText("AllKill", false);
		return string.Format(text, ObjectManager.Instance.GetNumEvemyTeam());
	}
}
