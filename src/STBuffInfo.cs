/*
 * Edits one buff entry in a list. It holds the shared header widgets (keep turns, buff type,
 * effect, active message, target index) and one panel chosen by buff type for the type-specific
 * fields. ChangeType must run after the buff type changes: it hides the old panel, picks the new
 * one, and shows it. SetData, ShowData and Reset then handle the header fields and pass the rest
 * of the work to that panel. RemoveBuff uses the index set by Init to ask the scene's skill info
 * to drop this entry.
 */
using UnityEngine;

public class STBuffInfo : FFMonoBehaviour
{
    /// <summary>
    /// Position of this entry in the skill's buff list. Init sets it, and RemoveBuff passes it on.
    /// </summary>
    public int m_arrayIndex;
    
    public UIInput m_keepTurnInput;

    public UIPopupList m_buffTypeList;
    public UIPopupList m_effectList;
    
    public UIPopupList m_activeMessageList;
    public UIPopupList m_targetIndexList;

    /// <summary>
    /// Panel for the current buff type. It stays null until ChangeType picks one, and also for buff
    /// types ChangeType does not map.
    /// </summary>
    STBuffBasePanel m_currPanel;
    public STAddStatBuffPanel m_addStatBuffPanel;
    public STAddBuffAroundUnitByMessageBuffPanel m_addBuffAroundUnitByMessageBuffPanel;
    public STAccumStatByMessageBuffPanel m_accumStatByMessageBuffPanel;
    public STAddTargetStatByMessageBuffPanel m_addTargetStatByMessageBuffPanel;
    public STAddHpTargetStatByMessageBuffPanel m_addHpTargetStatByMessagBuffPanel;
    public STAddBuffByMessageBuffPanel m_addBuffByMessageBuffPanel;

    /// <summary>
    /// Fills the type, message, target and effect lists with enum names. The type and message lists
    /// are not cleared first, so they add to any items the widgets already had.
    /// </summary>
    void Start()
    {
        for (BuffType index = BuffType.None; index < BuffType.Max; ++index)
        {
            m_buffTypeList.items.Add(string.Format("{0}", index));
        }

        for (ActionEventMessage index = ActionEventMessage.None; index < ActionEventMessage.Max; ++index)
        {
            m_activeMessageList.items.Add(string.Format("{0}", index));
        }

        m_targetIndexList.items.Clear();
        for (BuffTargetIndex index = BuffTargetIndex.None; index < BuffTargetIndex.Max; ++index)
        {
            m_targetIndexList.items.Add(string.Format("{0}", index));
        }

        m_effectList.items.Clear();
        // An empty first item means no effect, and it is the value that Reset selects.
        m_effectList.items.Add(string.Empty);
        // foreach casts each loaded asset to GameObject, and the prefab names become the
        // selectable effect names.
        foreach (GameObject iter in Resources.LoadAll("Prefabs/BattlePrefab/BuffFx"))
            m_effectList.items.Add(iter.name);
    }

    public void Init(int arrayIndex)
    {
        m_arrayIndex = arrayIndex;
    }

    /// <summary>
    /// Resets the buff before filling it, then writes the header fields. The active panel, if any,
    /// writes its own fields last, on the same BuffData.
    /// </summary>
    public void SetData(ref BuffData currData)
    {
        currData.Reset();
        // A blank keep-turn input leaves _keepTurn at whatever value currData.Reset left.
        if (!(m_keepTurnInput.value == null || m_keepTurnInput.value == string.Empty))
            currData._keepTurn = int.Parse(m_keepTurnInput.value);

        currData._buffType = (BuffType)System.Enum.Parse(typeof(BuffType), m_buffTypeList.value);
        currData._effectName = m_effectList.value;

        currData._activeMessage = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), m_activeMessageList.value);
        currData._targetIndex = (BuffTargetIndex)System.Enum.Parse(typeof(BuffTargetIndex), m_targetIndexList.value);

        if (m_currPanel != null)
        {
            m_currPanel.SetData(ref currData);
        }
    }

    /// <summary>
    /// Fills the header widgets, then lets the active panel show its fields. This assumes
    /// ChangeType has already selected the panel for this buff's type.
    /// </summary>
    public void ShowData(BuffData currData)
    {        
        m_buffTypeList.value = currData._buffType.ToString();
        m_keepTurnInput.value = currData._keepTurn.ToString();
        m_effectList.value = currData._effectName;

        m_activeMessageList.value = currData._activeMessage.ToString();
        m_targetIndexList.value = currData._targetIndex.ToString();

        if (m_currPanel != null)
            m_currPanel.ShowData(ref currData);
    }

    /// <summary>
    /// The target index list is not touched here, so it keeps its current selection.
    /// </summary>
    public void Reset()
    {
        m_keepTurnInput.value = string.Format("{0}", 0);
        m_buffTypeList.value = string.Format("{0}", BuffType.None);
        m_effectList.value = string.Format("{0}", string.Empty);

        m_activeMessageList.value = "None";


        if (m_currPanel != null)
            m_currPanel.Reset();
    }

    /// <summary>
    /// Maps each buff type to the panel that edits its extra fields; for example, TimeBombBuff uses
    /// the stat panel. Only the chosen panel is left active.
    /// </summary>
    public void ChangeType()
    {
        if (m_currPanel != null)
            m_currPanel.gameObject.SetActive(false);

        // Reads the newly selected type text, so this must run after m_buffTypeList changes. An
        // unknown name throws.
        BuffType type = (BuffType)System.Enum.Parse(typeof(BuffType), m_buffTypeList.value);
        switch (type)
        {
            case BuffType.AddStatBuff:
            case BuffType.AddPercentStatBuff:
            case BuffType.PassiveStatBuff:
            case BuffType.FixDamageBuff:
            case BuffType.DamageReflectionBuff:
            case BuffType.ProvocationBuff:
            case BuffType.TimeBombBuff:
                m_currPanel = m_addStatBuffPanel;
                break;
            case BuffType.AddBuffAroundUnitByMessageBuff:
                m_currPanel = m_addBuffAroundUnitByMessageBuffPanel;
                break;
            case BuffType.AccumStatByMessageBuff:
            case BuffType.AccumPercentStatByMessageBuff:
            case BuffType.AccumStatBuff:
            case BuffType.AccumPercentStatBuff:
            case BuffType.AddStackBuff:
            case BuffType.EssenceBuff:
                m_currPanel = m_accumStatByMessageBuffPanel;
                break;  
            case BuffType.AddTargetStatByMessageBuff:
                m_currPanel = m_addTargetStatByMessageBuffPanel;
                break; 
            case BuffType.AddHpByMessageBuff:
            case BuffType.AddMpByMessageBuff:
            case BuffType.InstanceMpTargetStatBuff:
            case BuffType.InstanceHpTargetStatBuff:
            case BuffType.SleepBuff:
                m_currPanel = m_addHpTargetStatByMessagBuffPanel;
                break;
            case BuffType.AddBuffByMessageBuff:
                m_currPanel = m_addBuffByMessageBuffPanel;
                break;
            default:
                // Types without a panel only have header fields, so SetData and ShowData skip the
                // panel step.
                m_currPanel = null;
                break;
        }

        if (m_currPanel != null)
            m_currPanel.gameObject.SetActive(true);

    }

    /// <summary>
    /// Relies on Init having set m_arrayIndex to this entry's position in the skill info's buff
    /// list.
    /// </summary>
    public void RemoveBuff()
    {
        SkillToolScene.Instance.m_skillInfo.RemoveBuff( m_arrayIndex );
    }
}
