/*
 * A quest flow used in battle. Before it starts, action events go to its start conditions. After
 * it starts and until it completes, events and the stop query go to its current action.
 */
using UnityEngine;

public class BattleFlow : QuestParent
{
    public BattleFlow()
    {
    }
    
    public void Release()
    {
    }

    /// <summary>
    /// False before start or after completion, so an idle flow never blocks the manager from
    /// starting waiting flows.
    /// </summary>
    public bool IsStopProcessByQuest()
    {
        if (IsStart() == false)
            return false;

        if (completeQuest == true)
            return false;

        return m_currAction.IsStopProcessByQuest();
    }
    public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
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
