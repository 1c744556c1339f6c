/*
 * Binds popup lists, text inputs and toggles to the message, target-condition, tile-range and
 * added-stat fields of a BuffData. Start fills every popup with enum names, so SetData can turn
 * the selected text back into enum values with Enum.Parse, and ShowData can write them out with
 * the same "{0}" formatting. SetData copies widgets into the buff and ShowData copies the buff
 * into widgets. Reset sets all fourteen widgets to zero text, false, or the first name in their
 * list.
 */
using UnityEngine;

public class STAddBuffAroundUnitByMessageBuffPanel : STBuffBasePanel
{
    public UIPopupList m_eventMessageList;
    public UIPopupList m_targetStatList;
    // target value
    public UIInput m_targetValueInput;
    public UIToggle m_targetValueUpToggle;
    // target num
    public UIInput m_targetNumInput;
    public UIToggle m_targetNumUpToggle;

    public UIInput m_rangeXInput;
    public UIInput m_rangeZInput;    
    /// <summary>
    /// Listed from TileSizeIndex.Rhomboidal upward, so any TileSizeIndex value below Rhomboidal is
    /// never offered here.
    /// </summary>
    public UIPopupList m_rangeSizeIndexList;
    public UIToggle m_checkTeamToggle;

    public UIPopupList m_statList;
    public UIInput m_valueInput;
    public UIInput m_addBuffKeepTurnInput;
    public UIToggle m_goodBuffToggle;

    /// <summary>
    /// Each list is cleared before it is filled, so items set on the widget beforehand are dropped.
    /// Each loop stops before Max, so Max itself is never a choice.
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

        m_rangeSizeIndexList.items.Clear();
        // This list starts at Rhomboidal rather than None, which is why Reset selects Rhomboidal
        // as its default.
        for (TileSizeIndex index = TileSizeIndex.Rhomboidal; index < TileSizeIndex.Max; ++index)
            m_rangeSizeIndexList.items.Add(string.Format("{0}", index));
    }

    /// <summary>
    /// Fields are written into the caller's BuffData in place. A popup text that is not an enum
    /// name makes Enum.Parse throw, and non-numeric text in an input makes float.Parse or int.Parse
    /// throw.
    /// </summary>
    public override void SetData(ref BuffData currData)
    {
        {
            currData._message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
            currData._targetStatIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_targetStatList.value);
            // A null or empty input skips the assignment, so the field keeps its earlier value:
            // blank leaves _targetValue as it was, while "2.5" sets it to 2.5.
            if (!(m_targetValueInput.value == null || m_targetValueInput.value == string.Empty))
                currData._targetValue = float.Parse(m_targetValueInput.value);
            currData._targetValueUp = m_targetValueUpToggle.value;

            if (!(m_targetNumInput.value == null || m_targetNumInput.value == string.Empty))
                currData._targetNum = int.Parse(m_targetNumInput.value);            
            currData._targetNumUp = m_targetNumUpToggle.value;

            // X and Z are checked separately, so with X "3" and Z blank only _checkTileSize.x
            // changes, to 3.
            if (!(m_rangeXInput.value == null || m_rangeXInput.value == string.Empty))
                currData._checkTileSize.x = int.Parse(m_rangeXInput.value);
            if (!(m_rangeZInput.value == null || m_rangeZInput.value == string.Empty))
                currData._checkTileSize.z = int.Parse(m_rangeZInput.value);

            // The shape index is parsed after the two sizes but is independent of them.
            currData._checkTileSize.sizeIndex = (TileSizeIndex)System.Enum.Parse(typeof(TileSizeIndex), m_rangeSizeIndexList.value);
            currData._checkOurTeam = m_checkTeamToggle.value;

            currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
            if (!(m_valueInput.value == null || m_valueInput.value == string.Empty))
                currData._value = float.Parse(m_valueInput.value);
            if (!(m_addBuffKeepTurnInput.value == null || m_addBuffKeepTurnInput.value == string.Empty))
                currData._addBuffKeepTurn = int.Parse(m_addBuffKeepTurnInput.value);
            if (m_goodBuffToggle.value)
                currData._addBuffGood = m_goodBuffToggle.value;
        }
    }

    /// <summary>
    /// Numbers are shown with "{0}" so that SetData can parse them back; for example _targetValue
    /// 1.5 appears as "1.5" and re-reads as 1.5.
    /// </summary>
    public override void ShowData(ref BuffData currData)
    {
        m_eventMessageList.value = string.Format("{0}", currData._message);
        m_targetStatList.value = string.Format("{0}", currData._targetStatIndex);
        m_targetValueInput.value = string.Format("{0}", currData._targetValue);
        m_targetValueUpToggle.value = currData._targetValueUp;
        m_targetNumInput.value = string.Format("{0}", currData._targetNum);
        m_targetNumUpToggle.value = currData._targetNumUp;

        m_rangeXInput.value = string.Format("{0}", currData._checkTileSize.x);
        m_rangeZInput.value = string.Format("{0}", currData._checkTileSize.z);
        m_rangeSizeIndexList.value = string.Format("{0}", currData._checkTileSize.sizeIndex);
        m_checkTeamToggle.value = currData._checkOurTeam;

        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
        m_addBuffKeepTurnInput.value = string.Format("{0}", currData._addBuffKeepTurn);
        m_goodBuffToggle.value = currData._addBuffGood;
    }

    /// <summary>
    /// Inputs get the text "0" rather than an empty string, so a SetData after Reset writes zeros
    /// instead of keeping old values.
    /// </summary>
    public override void Reset()
    {
        // This literal matches the text that Start gives the ActionEventMessage.None item.
        m_eventMessageList.value = "None";
        m_targetStatList.value = string.Format("{0}", StatusIndex.None);
        m_targetValueInput.value = string.Format("{0}", 0);
        m_targetValueUpToggle.value = false;
        m_targetNumInput.value = string.Format("{0}", 0);
        m_targetNumUpToggle.value = false;

        m_rangeXInput.value = string.Format("{0}", 0);
        m_rangeZInput.value = string.Format("{0}", 0);
        m_rangeSizeIndexList.value = string.Format("{0}", TileSizeIndex.Rhomboidal);
        m_checkTeamToggle.value = false;

        m_statList.value = string.Format("{0}", StatusIndex.None);
        m_valueInput.value = string.Format("{0}", 0);
        m_addBuffKeepTurnInput.value = string.Format("{0}", 0);
        m_goodBuffToggle.value = false;
    }
}
