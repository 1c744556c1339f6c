/*
 * Marks this end condition as met at the first EndTurn where the total turn count reaches the
 * target turn; its explanation shows the target and the current turn.
 */
using UnityEngine;

public class ReachTotalTurn : GameEndCondition
{
	public int m_turn;

	public override void Init(params object[] paramList)
	{
		// The first parameter must be numeric text, or Int32.Parse throws.
		m_turn = System.Int32.Parse((string)(paramList[0]));
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (m_satisfyCondition)
		{
			return;
		}
		if (msg != ActionEventMessage.EndTurn)
		{
			return;
		}
		if (BattleScene.Instance.totalTurn < m_turn)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain()
	{
		string text = ScriptManager.Instance.GetText("ReachTotalTurn", false);
		return string.Format(text, m_turn, BattleScene.Instance.totalTurn);
	}
}
