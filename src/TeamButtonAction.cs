/*
 * Quest step that makes the player press one unit's entry in the team list. ParseAction stores the
 * unit index. StartAction finds that unit's button in the team list grid, highlights it with a
 * ClickButtonEffect and blocks every other click. OccurEventActionMessage flags a matching click,
 * and the next UpdateFrame lifts the block, releases the effect and completes the action.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Type = System.Type;
using Random = UnityEngine.Random;

public class TeamButtonAction : QuestAction
{
    bool m_complete = false;
    bool m_end = false;

    ClickButtonEffect m_effect = null;

    int m_unitIndex = 0;
    string m_buttonIndex = null;
    int m_arrayIndex = 0;

    public override void ParseAction(System.Xml.XmlNode node, QuestParent questBase, string phaseName)
    {
        int unitIndex = 0;

        foreach (System.Xml.XmlAttribute att in node.Attributes)
        {
            switch (att.Name)
            {
                case "UnitIndex":
                    unitIndex = Util.ChangeFromUnitNameToUnitIndex(att.Value);
                    break;
                default:
                    Debug.Log(string.Format("Invalid Parse Button Error! {0}", att.Name));
                    break;
            }
        }

        m_unitIndex = unitIndex;
    }

    /// <summary>
    /// The click handler only sets m_end; the block is lifted and the effect released here, on the
    /// following frame update.
    /// </summary>
    public override void UpdateFrame()
    {
        if (m_end == false)
        {
            return;
        }

        UIControllManager.Instance.BlockClick(false, string.Empty);
        m_effect.Release();

        CompleteAction();
    }

    public override void StartAction()
    {
        m_complete = false;
        m_end = false;

        Transform transform = TownScene.Instance.m_teamManager.m_teamListPanel.m_teamListGrid.transform;
        // Every child of the grid is expected to carry a TeamList component. The first child whose
        // unit matches supplies the button id and its index among buttons that share that id.
        for (int i = 0; i < transform.childCount; ++i)
        {
            TeamList teamList = transform.GetChild(i).GetComponent<TeamList>();

            if (teamList.unitScript._unitIndex != m_unitIndex)
            {
                continue;
            }

            m_buttonIndex = teamList.m_button.m_buttonIndex;
            m_arrayIndex = teamList.m_button.m_sameButtonArrayIndex;

            break;
        }

        // With no matching entry there is nothing to press, so the action completes at once
        // without blocking input or creating an effect.
        if(m_buttonIndex == null)
        {
            CompleteAction();
            return;
        }

        GameObject go = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
        m_effect = go.GetComponent<ClickButtonEffect>();
        m_effect.SetButton(m_buttonIndex, m_arrayIndex);

        UIControllManager.Instance.BlockClick(true, m_buttonIndex);

        // In an auto test run the target button is clicked by the code itself.
        if (AutoTestManager.Instance)
        {
            UIControllManager.Instance.GetCustomButton(m_buttonIndex, m_arrayIndex).ClickButtonMsg(m_buttonIndex);
        }
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.ClickButton)
        {
            return;
        }

        if (m_complete == true)
        {
            return;
        }

        // ClickButton messages carry the button id as a string and its array index as an int, in
        // that order.
        string buttonIndex = (string)paramList[0];
        int arrayIndex = (int)paramList[1];
        
        if(buttonIndex != m_buttonIndex)
        {
            return;
        }

        // A stored array index of 0 accepts a click on any button with this id. Otherwise the
        // indices must match, so a stored 2 ignores a click reported with 1.
        if(m_arrayIndex != 0)
        {
            if(arrayIndex != m_arrayIndex)
            {
                return;
            }
        }
        
        m_end = true;
    }

    public override string GetDetailExplain()
    {
        return string.Format("Button {0}을 누르기를 기다리고 있습니다.", m_unitIndex);
    }
}
