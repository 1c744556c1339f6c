/*
 * Edits a stat and value together with a target stat, a target value and an event message. Start
 * lists the StatusIndex and ActionEventMessage names in three popups. SetData parses the
 * selections and numbers into BuffData, ShowData formats them back the same way, and Reset returns
 * everything to "None" and "0".
 */
using UnityEngine;

public class STAddTargetStatByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_statList;
    public UIInput m_valueInput;
    public UIPopupList m_targetStatList;
    public UIInput m_targetValueInput;
    public UIPopupList m_eventMessageList;

    /// <summary>
    /// Both stat popups get the same StatusIndex names, from None up to but not including Max.
    /// </summary>
    void Start()
    {
        m_statList.items.Clear();
        for (StatusIndex index = StatusIndex.None; index < StatusIndex.Max; ++index)
            m_statList.items.Add(string.Format("{0}", index));

        m_targetStatList.items.Clear();
        for (StatusIndex index = StatusIndex.None; index < StatusIndex.Max; ++index)
            m_targetStatList.items.Add(string.Format("{0}", index));

        m_eventMessageList.items.Clear();
        for (ActionEventMessage index = ActionEventMessage.None; index < ActionEventMessage.Max; ++index)
            m_eventMessageList.items.Add(string.Format("{0}", index));
    }

    /// <summary>
    /// Only non-empty inputs are parsed, so a blank value or target value keeps its earlier number.
    /// Bad numeric text or an unknown enum name throws.
    /// </summary>
    public override void SetData(ref BuffData currData)
    {
        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        if (!(m_valueInput.value == null || m_valueInput.value == string.Empty))
            currData._value = float.Parse(m_valueInput.value);
        currData._targetStatIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_targetStatList.value);
        if (!(m_targetValueInput.value == null || m_targetValueInput.value == string.Empty))
            currData._targetValue = float.Parse(m_targetValueInput.value);
        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
    }

    /// <summary>
    /// Writing values with "{0}" keeps them in the form that SetData's parsers read back.
    /// </summary>
    public override void ShowData(ref BuffData currData)
    {
        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
        m_targetStatList.value = string.Format("{0}", currData._targetStatIndex);
        m_targetValueInput.value = string.Format("{0}", currData._targetValue);
        m_eventMessageList.value = string.Format("{0}", currData._message);
    }

    /// <summary>
    /// Setting inputs to "0" rather than blank means a following SetData overwrites the values with
    /// zero.
    /// </summary>
    public override void Reset()
    {
        m_statList.value = string.Format("{0}", StatusIndex.None);
        m_valueInput.value = string.Format("{0}", 0);
        m_targetStatList.value = string.Format("{0}", StatusIndex.None);
        m_targetValueInput.value = string.Format("{0}", 0);
        m_eventMessageList.value = string.Format("{0}", StatusIndex.None);
    }
}
