/*
 * Edits a buff's target stat, target value and event message through two enum popups and one text
 * input. Start lists the enum names, SetData parses the selections back into BuffData, and
 * ShowData selects them again from the buff's fields.
 */
using UnityEngine;

public class STAddHpTargetStatByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_targetStatList;        
    public UIInput m_targetValueInput;
    public UIPopupList m_eventMessageList;

    void Start()
    {   
        m_targetStatList.items.Clear();
        for (StatusIndex index = StatusIndex.None; index < StatusIndex.Max; ++index)
            m_targetStatList.items.Add(string.Format("{0}", index));    

        m_eventMessageList.items.Clear();
        for (ActionEventMessage index = ActionEventMessage.None; index < ActionEventMessage.Max; ++index)
            m_eventMessageList.items.Add(string.Format("{0}", index));
    }

    /// <summary>
    /// A blank target-value input keeps the previous _targetValue. A non-numeric value or an
    /// unknown enum name throws.
    /// </summary>
    public override void SetData(ref BuffData currData)
    {
        currData._targetStatIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_targetStatList.value);
        if (!(m_targetValueInput.value == null || m_targetValueInput.value == string.Empty))
            currData._targetValue = float.Parse(m_targetValueInput.value);        
        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
    }

    public override void ShowData(ref BuffData currData)
    {   
        m_targetStatList.value = string.Format("{0}", currData._targetStatIndex);
        m_targetValueInput.value = string.Format("{0}", currData._targetValue);      
        m_eventMessageList.value = string.Format("{0}", currData._message);
    }

    /// <summary>
    /// Each popup is set to the text "None", matching its None item, and the input is set to "0",
    /// so a later SetData stores zero.
    /// </summary>
    public override void Reset()
    {
        m_targetStatList.value = string.Format("{0}", StatusIndex.None);
        m_targetValueInput.value = string.Format("{0}", 0);
        m_eventMessageList.value = string.Format("{0}", StatusIndex.None);        
    }
}
