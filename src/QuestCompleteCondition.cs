/*
 * Becomes satisfied once the quest data reports the configured quest through IsRemoveQuest. The
 * check runs at Init and again on each RecieveQuestReward message, and after the flag is set
 * further messages are ignored.
 */
using System.Xml;


public class QuestCompleteCondition : ActiveCondition
{
        
    int     m_questIndex;

    public QuestCompleteCondition()
    {

    }

    public override void ParseCondition(System.Xml.XmlNode conditionNode)
    {
        int     questIndex = 0;

        foreach (XmlAttribute attr in conditionNode.Attributes)
        {
            switch(attr.Name)
            {
                case "QuestIndex":
                    // The quest name is resolved to an index here; a missing attribute leaves the
                    // index at 0.
                    questIndex = Util.ChangeFromQuestNameToQuestIndex(attr.Value);
                    break;

                default:
                    UnityEngine.Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name));
                    break;
            }
        }

        SetTargetQuest(questIndex);
    }

    public override void Init()
    {
        CheckQuestComplete();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
            return;

        switch (msg)
        {
            case ActionEventMessage.RecieveQuestReward:
                CheckQuestComplete();
                break;
        }
    }

    void    CheckQuestComplete()
    {
        // A false result leaves the flag unset, so the next RecieveQuestReward message can try
        // again.
        if (!UserInfo.Instance.questData.IsRemoveQuest(m_questIndex))
            return;

        m_satisfyCondition = true;
    }

    public void SetTargetQuest(int index)
    {
        m_questIndex = index;
    }
}
