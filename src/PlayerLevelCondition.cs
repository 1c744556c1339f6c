/*
 * Becomes satisfied once the player unit's level reaches the Level attribute. The level is checked
 * at Init, on every frame until the condition is satisfied, and on CompleteStage messages; once
 * the flag is set, both the frame path and the message path return early.
 */
using System.Xml;


public class PlayerLevelCondition : ActiveCondition
{
        
    int     m_level;

    public PlayerLevelCondition()
    {

    }

    public override void ParseCondition(System.Xml.XmlNode conditionNode)
    {
        int     level = 0;

        foreach (XmlAttribute attr in conditionNode.Attributes)
        {
            switch(attr.Name)
            {
                case "Level":
                    // A missing attribute keeps the target at 0.
                    level = int.Parse(attr.Value);
                    break;

                default:
                    UnityEngine.Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name));
                    break;
            }
        }

        SetTargetLevel(level);
    }

    public override void Init()
    {
        CheckPlayerLevel();
    }

    public override void UpdateFrame()
    {
        if (m_satisfyCondition)
            return;

        CheckPlayerLevel();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
            return;

        switch (msg)
        {
            case ActionEventMessage.CompleteStage:
                CheckPlayerLevel();
                break;
        }
    }

    void    CheckPlayerLevel()
    {
        // The test is inclusive: with Level=10, level 9 keeps waiting and level 10 satisfies.
        if (UserInfo.Instance.teamData.GetPlayerUnitSaveData().level < m_level)
            return;

        m_satisfyCondition = true;
    }

    public void SetTargetLevel(int level)
    {
        m_level = level;
    }
}
