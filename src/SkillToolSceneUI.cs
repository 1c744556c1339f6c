/*
 * Provides the editing widgets for one skill and a panel for picking a connection skill.
 * STSkillInfo.ShowData copies one level of a SkillScript into the toggles, popups and buff panels,
 * and SetData reads them back into that level. m_level remembers which level is on screen, and
 * each handler that changes the level or the buff list first calls SetData at the old level, so
 * edits are not lost. Popup values are enum names and are parsed back with Enum.Parse.
 * ConnectionSkillPanel lists all skills as buttons and hides those whose type doesn't match the
 * chosen skill type.
 */
using UnityEngine;
using System;

public class STSkillInfo : FFMonoBehaviour
{
    public CustomLabel m_skillIndexLabel;
    public CustomLabel m_skillIndexNameLabel;
    public CustomLabel m_skillNameLabel;
    public UIPopupList m_skillLevelList;
    public UIToggle m_passiveSkillToggle;
    public UIPopupList m_skillTypeList;
    public UIToggle m_enableLearnToggle;
    
    public UIPopupList m_skillTargetTypeList;
    public UIPopupList m_skillActionTypeList;

    public CustomLabel m_skillDirectionLabel;

    public UIToggle m_noDuplicateToggle;        // 중첩불가
    public UIToggle m_noPurificationToggle;     // 퓨리피케이션 불가
    public UIToggle m_noRegistToggle;           // 레지스트 불가
    public UIToggle m_overlapToggle;            // 해당 턴 중첩 불가
    public UIToggle m_goodBuffToggle;           // 버프인지
    public UIToggle m_noAdditionalBuffToggle;   // 버프 연계 불가

    public UIPopupList m_activeBuffMessageList;
    public UIPopupList m_targetIndexList;

    public UIGrid m_buffListGrid;

    public STSkillLevelInfo m_skillLevelInfo;

    /// <summary>
    /// Level on screen, from 1 to 5. Level data index is m_level - 1.
    /// </summary>
    int m_level = 1;
    private void Start()
    {
        // Fills each popup with enum names from its first listed member up to Max, not including
        // Max. SetData and AddBuff parse these names back, so item text must stay the bare enum
        // name.
        m_skillTypeList.items.Clear();
        for ( SkillType skillType = SkillType.EssentialSkill; skillType < SkillType.Max; skillType++ )
        {
            m_skillTypeList.items.Add( string.Format( "{0}", skillType ) );
        }
        m_skillTargetTypeList.items.Clear();
        for ( TargetType targetType = TargetType.EnemyTarget; targetType < TargetType.Max; targetType++ )
        {
            m_skillTargetTypeList.items.Add( string.Format( "{0}", targetType ) );
        }
        m_skillActionTypeList.items.Clear();
        for ( SkillActionType actionType = SkillActionType.NormalAttack; actionType < SkillActionType.Max; actionType++ )
        {
            m_skillActionTypeList.items.Add( string.Format( "{0}", actionType ) );
        }
        m_activeBuffMessageList.items.Clear();
        for ( ActionEventMessage eventMessage = ActionEventMessage.None; eventMessage < ActionEventMessage.Max; eventMessage++ )
        {
            m_activeBuffMessageList.items.Add( string.Format( "{0}", eventMessage ) );
        }
        m_targetIndexList.items.Clear();
        for ( BuffTargetIndex bti = BuffTargetIndex.None; bti < BuffTargetIndex.Max; bti++ )
        {
            m_targetIndexList.items.Add( string.Format( "{0}", bti ) );
        }
    }
    /// <summary>
    /// Writes the shared skill flags and the given 1-based level's data. The level's buff list is
    /// then replaced by one BuffData for each child of the buff grid, in child order. Each child
    /// needs an STBuffInfo component. Enum.Parse throws if a popup holds text that is not an enum
    /// name.
    /// </summary>
    public void SetData( ref SkillScript currData, int level )
    {
        currData._passiveSkill = m_passiveSkillToggle.value;
        currData._skillType = ( SkillType )Enum.Parse( typeof( SkillType ), m_skillTypeList.value );
        currData._enableLearn = m_enableLearnToggle.value;
        currData._skillTargetType = ( TargetType )Enum.Parse( typeof( TargetType ), m_skillTargetTypeList.value );
        currData._skillActionType = ( SkillActionType )Enum.Parse( typeof( SkillActionType ), m_skillActionTypeList.value );
        currData._noDuplicate = m_noDuplicateToggle.value;
        currData._noPurification = m_noPurificationToggle.value;
        currData._noRegist = m_noRegistToggle.value;
        currData._overlap = m_overlapToggle.value;
        currData._goodBuff = m_goodBuffToggle.value;
        currData._noAdditional = m_noAdditionalBuffToggle.value;
        
        m_skillLevelInfo.SetData( ref currData._skillLevelData[ level - 1 ] );

        // The buff list is cleared and rebuilt, so buffs whose panels are gone from the grid are
        // dropped.
        currData._skillLevelData[ level - 1 ]._buffList.Clear();
        for ( int i = 0; i < m_buffListGrid.transform.childCount; i++ )
        {
            BuffData data = new BuffData();
            data.Reset();

            GameObject go = m_buffListGrid.transform.GetChild( i ).gameObject;
            STBuffInfo buffInfo = go.GetComponent< STBuffInfo >();

            buffInfo.SetData( ref data );

            currData._skillLevelData[ level - 1 ]._buffList.Add( data );
        }
        
    }

    /// <summary>
    /// Sets m_level first, so later commits go to the level being shown. The buff grid is rebuilt
    /// from scratch from the prefab, once for each stored buff.
    /// </summary>
    public void ShowData( SkillScript data, int level )
    {
        m_level = level;

        m_skillIndexLabel.SetTextArgument( "스킬인덱스 : {0}", data._skillIndex );
        m_skillIndexNameLabel.SetTextArgument( "스킬인덱스네임 : {0}", data._skillIndexName );
        m_skillNameLabel.SetTextArgument( "스킬네임 : {0}", data._skillName );
        m_passiveSkillToggle.value = data._passiveSkill;
        m_skillTypeList.value = string.Format( "{0}", data._skillType );
        m_enableLearnToggle.value = data._enableLearn;
        m_skillLevelList.value = string.Format( "{0}", level );
        m_skillTargetTypeList.value = string.Format( "{0}", data._skillTargetType );
        m_skillActionTypeList.value = string.Format( "{0}", data._skillActionType );
        m_skillDirectionLabel.SetText( data._skillIndexName );
        m_noDuplicateToggle.value = data._noDuplicate;
        m_noPurificationToggle.value = data._noPurification;
        m_noRegistToggle.value = data._noRegist;
        m_overlapToggle.value = data._overlap;
        m_goodBuffToggle.value = data._goodBuff;
        m_noAdditionalBuffToggle.value = data._noAdditional;

        m_skillLevelInfo.ShowData( ref data._skillLevelData[ level - 1 ] );

        // buff
        Util.RemoveGridChild( m_buffListGrid );
        for ( int i = 0; i < data._skillLevelData[ level - 1 ]._buffList.Count; i++ )
        {
            GameObject go = ResourceManager.Instance.ClonePrefab( "BuffPanel" );
            STBuffInfo newBuffinfo = go.GetComponent< STBuffInfo >();
            // Each panel gets its position in the level's buff list.
            newBuffinfo.Init( i );
            newBuffinfo.ShowData( data._skillLevelData[ level - 1 ]._buffList[ i ] );
            Util.AddGridChild( go, m_buffListGrid );
        }
        // Asks the grid to lay out its new children again.
        m_buffListGrid.repositionNow = true;
    }

    /// <summary>
    /// Clears the widgets and returns to level 1. The target index popup is not reset.
    /// </summary>
    public void Reset()
    {
        m_level = 1;
        m_skillIndexLabel.SetText( "스킬인덱스 :" );
        m_skillIndexNameLabel.SetText( "스킬인덱스네임 :" );
        m_skillNameLabel.SetText( "스킬네임 :" );
        m_passiveSkillToggle.value = false;
        m_skillTypeList.value = string.Format( "{0}", SkillType.None );
        m_enableLearnToggle.value = false;
        m_skillLevelList.value = string.Format( "{0}", 1 );
        m_skillTargetTypeList.value = string.Format( "{0}", TargetType.EnemyTarget );
        m_skillActionTypeList.value = string.Format( "{0}", SkillActionType.NormalAttack );
        m_skillDirectionLabel.SetText( string.Empty );
        m_noDuplicateToggle.value = false;
        m_noPurificationToggle.value = false;
        m_noRegistToggle.value = false;
        m_overlapToggle.value = false;
        m_goodBuffToggle.value = false;
        m_noAdditionalBuffToggle.value = false;
        m_activeBuffMessageList.value = string.Format( "{0}", ActionEventMessage.None );

        m_skillLevelInfo.Reset();

        Util.RemoveGridChild( m_buffListGrid );
    }

    public void SkillLevelUp()
    {
        SkillScript currData = SkillToolScene.Instance.GetCurrSkillData();
        
        if ( currData == null )
        {
            return;
        }
        // Wraps around, so 5 goes to 1. Only the popup value changes here, and m_level is updated
        // later by ChangeLevel.
        int level = m_level + 1;
        if ( level > 5 )
        {
            level = 1;
        }
        m_skillLevelList.value = string.Format( "{0}", level );
    }

    public void SKillLevelDown()
    {
        SkillScript currData = SkillToolScene.Instance.GetCurrSkillData();

        if ( currData == null )
        {
            return;
        }

        // Wraps the other way, so 1 goes to 5.
        int level = m_level - 1;
        if ( level < 1 )
        {
            level = 5;
        }
        m_skillLevelList.value = string.Format( "{0}", level );
    }

    /// <summary>
    /// Switches the level shown to the one selected in the popup. For example, with m_level 2 and
    /// the popup at "3", the panel is committed into level 2, m_level becomes 3, and level 3 is
    /// shown. When the popup already matches m_level, nothing happens.
    /// </summary>
    public void ChangeLevel()
    {
        SkillScript currData = SkillToolScene.Instance.GetCurrSkillData();
        
        if ( currData == null )
        {
            return;
        }
        if ( m_level == int.Parse( m_skillLevelList.value ) )
        {
            return;
        }

        SetData( ref currData, m_level );
        // The popup value must parse as an integer, which is always the case for values set in
        // this class.
        m_level = int.Parse(m_skillLevelList.value);

        ShowData( currData, m_level );
    }

    public void SaveData()
    {
        SkillScript currData = SkillToolScene.Instance.GetCurrSkillData();

        if ( currData == null )
        {
            return;
        }

        SetData( ref currData, m_level );
    }

    /// <summary>
    /// Adds a buff to the current level with the chosen event message and target. Nothing is added
    /// while the message popup is None.
    /// </summary>
    public void AddBuff()
    {
        ActionEventMessage activeMessage = ( ActionEventMessage )Enum.Parse( typeof( ActionEventMessage ), m_activeBuffMessageList.value );
        if ( activeMessage == ActionEventMessage.None )
        {
            return;
        }

        SkillScript currData = SkillToolScene.Instance.GetCurrSkillData();

        if ( currData == null )
        {
            return;
        }

        BuffData buff = new BuffData();
        buff.Reset();

        buff._activeMessage = activeMessage;
        buff._targetIndex = ( BuffTargetIndex )Enum.Parse( typeof( BuffTargetIndex ), m_targetIndexList.value );
     
        // The panel's edits are stored first, so the buff panels rebuilt below keep them.
        SetData( ref currData, m_level );
        currData._skillLevelData[ m_level - 1 ]._buffList.Add( buff );

        Util.RemoveGridChild( m_buffListGrid );
        // Rebuilds only the buff grid, so the panels for existing buffs show the values that were
        // just committed.
        for ( int i = 0; i < currData._skillLevelData[ m_level - 1 ]._buffList.Count; i++ )
        {
            GameObject go = ResourceManager.Instance.ClonePrefab( "BuffPanel" );
            STBuffInfo buffInfo = go.GetComponent< STBuffInfo >();
            buffInfo.Init( i );
            buffInfo.ShowData( currData._skillLevelData[ m_level - 1 ]._buffList[ i ] );
            Util.AddGridChild( go, m_buffListGrid );
        }
        m_buffListGrid.repositionNow = true;
    }

    /// <summary>
    /// Commits the panel, removes the buff at arrayIndex from the current level, and redraws the
    /// whole level. An index outside the list throws.
    /// </summary>
    public void RemoveBuff( int arrayIndex )
    {
        SkillScript currData = SkillToolScene.Instance.GetCurrSkillData();

        if ( currData == null )
        {
            return;
        }

        SetData( ref currData, m_level );
        currData._skillLevelData[ m_level - 1 ]._buffList.RemoveAt( arrayIndex );
        ShowData( currData, m_level );
    }

    /// <summary>
    /// Opens the connection panel only while a skill is selected.
    /// </summary>
    public void ConnectionSkill()
    {
        if ( SkillToolScene.Instance.GetCurrSkillData() == null )
        {
            return;
        }

        SkillToolScene.Instance.m_connectionSkillPanel.OpenPanel();
    }

    public void SelectConnectionSkill( string skillName )
    {
    }
}

public class ConnectionSkillPanel : GuiPanel
{
    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_skillTypeList;
    /// <summary>
    /// Keyed by display name (_skillName), not by index name. When two skills share a display name,
    /// only the first in SkillToolScene's key order is listed.
    /// </summary>
    public System.Collections.Generic.SortedDictionary< string, SkillScript > m_skillList = new System.Collections.Generic.SortedDictionary< string, SkillScript >();


    public void Start()
    {
        // Appends names starting at None without clearing, so None is a choice here and shows
        // every skill.
        for ( SkillType type = SkillType.None; type < SkillType.Max; type++ )
        {
            m_skillTypeList.items.Add( string.Format( "{0}", type ) );
        }
    }

    public void OpenPanel()
    {
        ShowPanel();

        foreach ( SkillScript scriptData in SkillToolScene.Instance.GetSkilldataList().Values )
        {
            if ( m_skillList.ContainsKey( scriptData._skillName ) )
            {
                Debug.Log( string.Format( "Skill Duplicate!! Index={0}, Name={1}", scriptData._skillIndexName, scriptData._skillName) );
                continue;
            }
            m_skillList.Add( scriptData._skillName, scriptData );
        }

        foreach ( SkillScript key in m_skillList.Values )
        {
            GameObject loadButtonObj = ResourceManager.Instance.ClonePrefab( "CustomButton" );
            // Each button is named by the skill's index name. ChangeSkillType looks it up with
            // that name, and a click passes it on.
            loadButtonObj.name = key._skillIndexName;
            CustomButton loadButton = loadButtonObj.GetComponent< CustomButton >();
            loadButton.m_text.SetText( key._skillName );

            Util.AddGridChild( loadButtonObj, m_buttolList );

            UIEventListener eventListener = UIEventListener.Get( loadButtonObj );
            eventListener.onClick += SkillLoadButtonClick;
        }

        // This string is parsed as a SkillType in ChangeSkillType, so it must match an enum name
        // exactly.
        m_skillTypeList.value = "ConnectionSkill";
        ChangeSkillType();

        m_buttolList.repositionNow = true;
    }


    public override void ClosePanel()
    {
        base.ClosePanel();

        // Clears the dictionary and the buttons, so the next OpenPanel rebuilds the list from the
        // current skills.
        m_skillList.Clear();

        Util.RemoveGridChild( m_buttolList );
    }

    private void SkillLoadButtonClick( GameObject clickObject )
    {
        SkillToolScene.Instance.m_skillInfo.SelectConnectionSkill( clickObject.name );

        ClosePanel();
    }

    /// <summary>
    /// Makes every button visible again, then hides those whose skill type differs from the chosen
    /// one. With None, all stay visible. A button whose name matches no skill is logged and stays
    /// visible.
    /// </summary>
    public void ChangeSkillType()
    {
        if ( m_skillTypeList.value == string.Empty )
        {
            return;
        }

        Util.ResetDragPanelPosition( m_dragPanel );

        SkillType skillType = ( SkillType )Enum.Parse( typeof( SkillType ), m_skillTypeList.value );

        for ( int i = 0; i < m_buttolList.transform.childCount; i++ )
        {
            m_buttolList.transform.GetChild( i ).gameObject.SetActive( true );
        }

        if ( skillType != SkillType.None )
        {
            for ( int i = 0; i < m_buttolList.transform.childCount; i++ )
            {
                GameObject go = m_buttolList.transform.GetChild( i ).gameObject;

                SkillScript script = SkillToolScene.Instance.GetSkillData( go.name );
                if ( script == null )
                {
                    Debug.Log( string.Format( "LoadButtonname is Invalid ={0}", go.name ) );
                    continue;
                }

                if ( script._skillType != skillType )
                {
                    go.SetActive( false );
                }     
            }
        }

        m_buttolList.repositionNow = true;
    }

    private void Exit()
    {
        ClosePanel();
    }
}
