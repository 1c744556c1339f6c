/*
 * Becomes satisfied when a given unit, or any unit on the team if UnitIndex resolves to 0, has
 * reached at least the Level read from XML. Init checks at once, and later UnitLevelUp messages
 * trigger a recheck until the condition is met. The flag is only ever set to true.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;
using System.Xml;

public class UnitLevelCondition : ActiveCondition
{
    private int m_unitIndex;
    private int m_level;

    
    public UnitLevelCondition()
    {

    }

    public override void ParseCondition(XmlNode conditionNode)
    {
        // Both default to 0: an absent UnitIndex means any team unit, and an absent Level lets any
        // unit found pass.
        int level = 0;
        int unitIndex = 0;
        foreach (XmlAttribute variable in conditionNode.Attributes)
        {
            switch (variable.Name)
            {
                case "UnitIndex":
                    unitIndex = Util.ChangeFromUnitNameToUnitIndex(variable.Value);
                break;
                case "Level":
                    level = int.Parse(variable.Value);
                break;
                default:
                    Debug.Log(string.Format("Invalid ActioveCondition!! {0}", variable.Name));
                break;
            }
        }

        SetTargetLevel(unitIndex, level);
    }

    public override void Init()
    {
        CheckUnitLevel();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        //이미 조건이 만족된상태면 이 이벤트는 의미가 없음
        if (m_satisfyCondition)
            return;

        if (msg != ActionEventMessage.UnitLevelUp)
            return;

        CheckUnitLevel();
            
    }
    void CheckUnitLevel()
    {
        // Index 0 works as "any unit". Example: Level 10 with team units at levels 7 and 12 sets
        // the flag on the second unit; the loop goes on to the end without breaking.
        if(m_unitIndex == 0)
        {
            List<int> list = UserInfo.Instance.teamData.LoadUnitList();
            for(int i = 0; i < list.Count; ++i)
            {
                UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(list[i]);
                if (data.level >= m_level)
                    m_satisfyCondition = true;
            }
        }
        else
        {
            UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_unitIndex);
            
            // A unit that cannot be found leaves the condition unsatisfied for now, and it is
            // checked again on the next level-up message.
            if (data != null && data.level >= m_level)
                m_satisfyCondition = true;
        }
        
    }

    public void SetTargetLevel(int unitIndex, int level)
    {
        m_unitIndex = unitIndex;
        m_level = level;
    }
}
