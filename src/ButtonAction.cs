/*
 * Makes the player press one specific UI button. StartAction spawns a highlight effect on it and
 * blocks clicks everywhere except that button, and OccurEventActionMessage flags a matching click.
 * The next UpdateFrame then unblocks clicks, releases the effect and completes the action. A click
 * matches by button name, and also by array index when ArrayIndex was given.
 */
using UnityEngine;
using Extensions;
using System.Xml;

public class ButtonAction : QuestAction
{
    //*********************************************
    private bool m_complete;         //완료조건 충족 여부
    /// <summary>
    /// Set by a matching click; the unblocking and completion are left to UpdateFrame rather than
    /// done inside the message handler.
    /// </summary>
    private bool m_end;             //모든 액션 끝난여부

    private ClickButtonEffect m_effect;

    private string m_clickIndex;
    /// <summary>
    /// -1 means any array index matches, which stays the case when the XML has no ArrayIndex
    /// attribute.
    /// </summary>
    private int m_arrayIndex = -1;
    //**************************************
    
    public ButtonAction()
    {
        
    }
    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        foreach (XmlAttribute variable in node.Attributes)
        {
            switch (variable.Name)
            {
                case "ButtonIndex":
                    m_clickIndex = variable.Value;
                break;

                case "ArrayIndex":
                    // int.Parse throws on non-numeric text.
                    m_arrayIndex = int.Parse(variable.Value);
                break;

                default:
                    Debug.Log(string.Format("Invalid Parse Button Error! {0} Name={1}" , variable.Name,questBase.questName));
                break;
            }
        }


    }

    

    public override void UpdateFrame()
    {
        if (!m_end)
            return;

        // Input is unblocked before completing, so a later action does not start with clicks still
        // restricted.
        UIControllManager.Instance.BlockClick(false, string.Empty);
        m_effect.Release();
        CompleteAction();

    }

    public override void StartAction()
    {
        m_complete = false;
        m_end = false;
        // Each start clones a new effect object, and UpdateFrame releases it once the click has
        // come in.
        GameObject obj = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
        m_effect = obj.GetComponent<ClickButtonEffect>();
        m_effect.SetButton(m_clickIndex, m_arrayIndex);

        UIControllManager.Instance.BlockClick(true, m_clickIndex);

        // In automated test runs the target button's click is issued directly, so no player is
        // needed.
        if (AutoTestManager.Instance != null)
        {
            UIControllManager.Instance.GetCustomButton(m_clickIndex,m_arrayIndex).ClickButtonMsg(m_clickIndex);
        }
    }
    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.ClickButton)
            return;

        if (m_complete)
            return;

        // The sender must pass the button name as a string at [0] and an int at [1]; any other
        // types throw InvalidCastException.
        string buttonName = (string)paramList[0];
        int arrayIndex = (int)paramList[1];
        if(buttonName != m_clickIndex)
            return;

        // Example: with ArrayIndex 2, a click reporting index 3 on the right button is ignored,
        // while index 2 sets m_end.
        if(m_arrayIndex != -1)
        {
            if (arrayIndex != m_arrayIndex)
                return;
        }

        m_end = true;
    }


    public override string GetDetailExplain()
    {
        return string.Format("Button {0}을 누르기를 기다리고 있습니다." , m_clickIndex);
    }
}
