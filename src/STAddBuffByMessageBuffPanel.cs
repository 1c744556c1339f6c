/*
 * Binds a stat popup, a value input, a keep-turn input, a good-buff toggle and an event-message
 * popup to the matching BuffData fields. Start fills both popups with enum names so that SetData
 * can parse them and ShowData can select them again by the same text. Reset puts each widget back
 * to "None", "0" or false.
 */
using UnityEngine;

public class STAddBuffByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_statList;
    public UIInput m_valueInput;
    public UIInput m_addBuffKeepTurnInput;
    public UIToggle m_addBuffGoodToggle;
    public UIPopupList m_eventMessageList;

    void Start()
    {
        m_statList.items.Clear();
        for (StatusIndex index = StatusIndex.None; index < StatusIndex.Max; ++index)
            m_statList.items.Add(string.Format("{0}", index)); 
        
        m_eventMessageList.items.Clear();
        for (ActionEventMessage index = ActionEventMessage.None; index < ActionEventMessage.Max; ++index)
            m_eventMessageList.items.Add(string.Format("{0}", index));
    }

    /// <summary>
    /// Empty inputs leave _value and _addBuffKeepTurn unchanged. Unparsable text or an unknown
    /// popup name throws.
    /// </summary>
    public override void SetData(ref BuffData currData)
    {
        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        if (!(m_valueInput.value == null || m_valueInput.value == string.Empty))
            currData._value = float.Parse(m_valueInput.value);
        currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
        // Example: "3" sets _addBuffKeepTurn to 3, while a blank field keeps the earlier number.
        if (!(m_addBuffKeepTurnInput.value == null || m_addBuffKeepTurnInput.value == string.Empty))
            currData._addBuffKeepTurn = int.Parse(m_addBuffKeepTurnInput.value);
        if (m_addBuffGoodToggle.value)
            currData._addBuffGood = m_addBuffGoodToggle.value;
    }

    public override void ShowData(ref BuffData currData)
    {
        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
        m_addBuffKeepTurnInput.value = string.Format("{0}", currData._addBuffKeepTurn);
        m_addBuffGoodToggle.value = currData._addBuffGood;
        m_eventMessageList.value = string.Format("{0}", currData._message);
    }

    /// <summary>
    /// Inputs are reset to "0", so SetData afterwards stores zeros.
    /// </summary>
    public override void Reset()
    {
        m_statList.value = string.Format("{0}", StatusIndex.None);
        m_valueInput.value = string.Format("{0}", 0);
        m_addBuffKeepTurnInput.value = string.Format("{0}", 0);
        m_addBuffGoodToggle.value = false;
        // Formatting StatusIndex.None yields the text "None", the same text as the
        // ActionEventMessage.None item.
        m_eventMessageList.value = string.Format("{0}", StatusIndex.None);
    }
}
