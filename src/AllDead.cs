/*
 * Marks this end condition as met the first time an AllPlayerTeamDead message arrives and ignores
 * every later message; its explanation puts the player-team count into the AllDead text.
 */
using UnityEngine;

public class AllDead : GameEndCondition
{
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (m_satisfyCondition)
		{
			return;
		}
		if (msg != ActionEventMessage.AllPlayerTeamDead)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain()
	{
		string text = ScriptManager.Instance.GetText("AllDead", false);
		return string.Format(text, ObjectManager.Instance.GetNumPlayerTeam());
	}
}
