/*
 * Becomes satisfied once the player's loss count reaches the NumLose attribute. The count is
 * checked at Init and again on each FailStage message, and once the flag is set it is never
 * cleared here.
 */
using System.Xml;


public class CheckNumLoseCondition : ActiveCondition
{
        
    int     m_numLose;

    public CheckNumLoseCondition()
    {

    }

    public override void ParseCondition(System.Xml.XmlNode conditionNode)
    {
        foreach (XmlAttribute attr in conditionNode.Attributes)
        {
            switch(attr.Name)
            {
                case "NumLose":
                    // A missing attribute keeps the threshold at 0, so any count of 0 or more
                    // satisfies at Init.
                    m_numLose = int.Parse(attr.Value);
                    break;

                default:
                    UnityEngine.Debug.Log(string.Format("Invalid CheckNumLoseCondition!! {0}", attr.Name));
                    break;
            }
        }
    }
    public override void Init()
    {
        if (UserInfo.Instance.playerData.numLose >= m_numLose)
        {
            m_satisfyCondition = true;
        }
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
            return;

        switch (msg)
        {
            // Uses the same inclusive test as Init: NumLose=3 is met by a count of 3.
            case ActionEventMessage.FailStage:
                if (UserInfo.Instance.playerData.numLose >= m_numLose)
                {
                    m_satisfyCondition = true;
                }
                break;
        }
    }
}
