/*
 * Tracks whether a completed-arbeit count has reached a threshold read from XML, either for the
 * player or for one teammate. ParseCondition fills the unit index and threshold, Init checks once,
 * and each CompleteArbeit message checks again until the inherited satisfied flag is set; from
 * then on the flag stays true.
 */
using System.Xml;


public class CheckNumArbeitCondition : ActiveCondition
{
        
    int     m_unitIndex;
    int     m_numArbeit;

    public CheckNumArbeitCondition()
    {

    }

    public override void ParseCondition(System.Xml.XmlNode conditionNode)
    {
        foreach (XmlAttribute attr in conditionNode.Attributes)
        {
            switch(attr.Name)
            {
                case "UnitIndex":
                    // Stays 0 when the attribute is absent, which makes CheckActiveCondition use
                    // the player's own count.
                    m_unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value);
                    break;

                case "Num":
                    m_numArbeit = int.Parse(attr.Value);
                    break;


                default:
                    UnityEngine.Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name));
                    break;
            }
        }
    }
    public override void Init()
    {
        CheckActiveCondition();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
            return;

        switch (msg)
        {
            case ActionEventMessage.CompleteArbeit:
                CheckActiveCondition();
                break;
        }
    }

    void    CheckActiveCondition()
    {
        // Both branches treat the threshold as inclusive: with Num=5, a count of 5 satisfies and 4
        // does not.
        if (m_unitIndex == 0)
        {
            if (m_numArbeit <= UserInfo.Instance.playerData.numCompleteArbeit)
            {
                m_satisfyCondition = true;
            }
        }
        else
        {
            UnitSaveData teamMate = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);

            // An index with no matching teammate leaves the condition unsatisfied; the next
            // CompleteArbeit message tries again.
            if (teamMate == null)
                return;

            if (teamMate.numCompleteArbeit < m_numArbeit)
                return;

            m_satisfyCondition = true;
        }
    }

}
