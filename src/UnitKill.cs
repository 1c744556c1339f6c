/*
 * Marks this end condition as met when, at a DeadEnd message, no units of the type named by the
 * first Init parameter remain. Its explanation shows the unit's name and its current count in the
 * UnitKill text.
 */
using UnityEngine;

public class UnitKill : GameEndCondition
{
	public override void Init(params object[] paramList)
	{
		// The first parameter is a unit index name, which is looked up among the unit scripts.
		UnitScript script = ScriptManager.Instance.GetUnitScriptByUnitIndexName((string)paramList[0]);
		m_unitIndex = script._unitIndex;
		m_unitName = script._unitName;
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(m_satisfyCondition)
		{
			return;
		}
		if(msg != ActionEventMessage.DeadEnd)
		{
			return;
		}

		if(ObjectManager.Instance.GetNumUnit(m_unitIndex) != 0)
		{
			return;
		}

		m_satisfyCondition = true;
	}

	public override string GetExplain()
	{
		int num = ObjectManager.Instance.GetNumUnit(m_unitIndex);
		string text = ScriptManager.Instance.GetText("UnitKill", false);
		return string.Format(text, m_unitName, num);
	}

	string m_unitName;
	int m_unitIndex;
}
