using UnityEngine;

/// <summary>
/// A quest of the quest list: a QuestParent read from GameData/Quest that knows its QuestScript row.
/// </summary>
public class QuestBase : QuestParent
{
	QuestScript m_questScript;
	public QuestScript questScript
	{
		get { return m_questScript; }
	}

	public QuestBase()
	{
	}

	public void SetQuestInfo(QuestScript questScript)
	{
		m_questScript = questScript;
	}

	public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// 시작 전에는 시작 조건이 이벤트를 받는다.
		if (IsStart() == false)
		{
			for (int index = 0; index < m_activeConditionList.Count; index++)
			{
				m_activeConditionList[index].OccurEventActionMessage(msg, paramList);
			}
			return;
		}
		if (completeQuest == true)
			return;

		m_currAction.OccurEventActionMessage(msg, paramList);
	}
}
