/*
 * Becomes satisfied when a DeadEnd message reports the configured unit as the dead one. Nothing is
 * checked at setup, so the condition turns true only through an event, and once true it ignores
 * further messages.
 */
using System.Xml;


public class DeadUnitCondition : ActiveCondition
{
        
    int     m_unitIndex;

    public DeadUnitCondition()
    {

    }

    public override void ParseCondition(System.Xml.XmlNode conditionNode)
    {
        int     unitIndex = 0;

        foreach (XmlAttribute attr in conditionNode.Attributes)
        {
            switch(attr.Name)
            {
                case "UnitIndex":
                    unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value);
                    break;

                default:
                    UnityEngine.Debug.Log(string.Format("Invalid ActioveCondition!! {0}", attr.Name));
                    break;
            }
        }

        // Without a UnitIndex attribute the target stays 0, so only a dead unit reported as index
        // 0 matches.
        SetUnitIndex(unitIndex);
    }

    

    // param : 0 -> regionIndex
    //         1 -> questIndex
    //         2 -> unitIndex
    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
            return;

        switch (msg)
        {
            case ActionEventMessage.DeadEnd:
                // The unboxing cast needs paramList[2] to be a boxed int; any other type throws
                // InvalidCastException.
                int deadUnitIndex = (int)paramList[2];

                if (m_unitIndex != deadUnitIndex)
                    return;

                m_satisfyCondition = true;
                break;
        }
    }

    public void SetUnitIndex(int index)
    {
        m_unitIndex = index;
    }
}
