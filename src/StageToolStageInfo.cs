/*
 * Binds a stage-editing form to one StageScript record. Start fills the popup lists: stage types
 * from the enum, except-member choices from soul-stone units behind a leading blank, and
 * next-stage choices from the keys of Story stages. ShowData copies a record into the controls,
 * SetData parses the controls back into the same record, and Reset puts every control back to its
 * default. The controls hold enum names and numbers as text, so SetData only works if they contain
 * values that Enum.Parse and int.Parse accept.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageToolStageInfo : FFMonoBehaviour
{
    public CustomLabel m_indexLabel;
    public CustomLabel m_indexNameLabel;
    public CustomLabel m_nameLabel;
    public UIPopupList m_stageTypeList;
    public UIPopupList m_maxEntryList;
    public UIToggle m_enableRandomToggle;
    public UIToggle m_enableShowMapToggle;
    public UIPopupList m_useActionPointList;
    public UIPopupList m_useStaminaList;
    public UIPopupList m_nextStageList;
    public UIPopupList m_monsterLevelList;
    public UIPopupList m_openTimeList;
    /// <summary>
    /// Slot i of this array pairs with _exceptMember[i] in SetData and ShowData, so the record's
    /// array must have at least six entries.
    /// </summary>
    public UIPopupList[] m_exceptMemberList = new UIPopupList[6];

    void Start()
    {
        m_stageTypeList.items.Clear();
        // The loop stops before Max, so the sentinel is never offered. Entries are the enum names,
        // which lets Enum.Parse in SetData turn the selection back into a StageType.
        for( StageType setType = StageType.None; setType < StageType.Max; setType++ )
        {
            m_stageTypeList.items.Add( string.Format("{0}", setType));
        }

        for( int i = 0; i < m_exceptMemberList.Length; i++ )
        {
            m_exceptMemberList[i].items.Clear();
            // The blank first entry lets a slot be left empty, and Reset selects it.
            m_exceptMemberList[i].items.Add( string.Empty );
        }

        Dictionary<int, UnitScript> unitScriptDataList = ScriptManager.Instance.GetUnitScriptList();
        var iterUnitScriptData = unitScriptDataList.GetEnumerator();
        while( iterUnitScriptData.MoveNext() )
        {
            // Only units flagged _soulStone can be picked as except members.
            if( iterUnitScriptData.Current.Value._soulStone == false )
            {
                continue;
            }

            for( int i = 0; i < m_exceptMemberList.Length; i++ )
            {
                // The same name is added to all six lists, so every slot offers the same choices.
                m_exceptMemberList[i].items.Add( iterUnitScriptData.Current.Value._unitIndexName );
            }
        }

        m_nextStageList.items.Clear();
        SortedDictionary<string, StageScript> currStageList = StageToolScene.Instance.GetStagedataList();
        var iterStageList = currStageList.GetEnumerator();
        while( iterStageList.MoveNext() )
        {
            // Only Story stages can be chosen as the next stage. They come from a
            // SortedDictionary, so they appear in key order.
            if( iterStageList.Current.Value._type != StageType.Story )
            {
                continue;
            }

            m_nextStageList.items.Add( string.Format("{0}", iterStageList.Current.Key) );   
        }
    }

    public void SetData( ref StageScript currData )
    {
        // Enum.Parse and each int.Parse below throw if a control holds text they cannot parse,
        // which leaves the record partly written.
        currData._type = (StageType)Enum.Parse( typeof(StageType), m_stageTypeList.value );
        currData._maxEntry = int.Parse( m_maxEntryList.value );
        currData._enableRandom = m_enableRandomToggle.value;
        currData._enableShowMap = m_enableShowMapToggle.value;
        currData._useActionPoint = int.Parse( m_useActionPointList.value );
        currData._useStamina = int.Parse( m_useStaminaList.value );

        // "0" is the value Reset puts here for no next stage. In that case _nextStageIndex keeps
        // whatever it already held.
        if( m_nextStageList.value != "0" )
        {
            currData._nextStageIndex = Util.ChangeFromStageNameToStageIndex( m_nextStageList.value );
        }

        currData._monsterLevel = int.Parse( m_monsterLevelList.value );
        currData._openTime = int.Parse( m_openTimeList.value );

        for( int i = 0; i < m_exceptMemberList.Length; i++ )
        {
            // Every slot is written on every call, blank ones included.
            currData._exceptMember[i] = Util.ChangeFromUnitNameToUnitIndex( m_exceptMemberList[i].value );
        }
    }

    public void ShowData( ref StageScript data )
    {
        m_indexLabel.SetTextArgument( "인덱스 : {0}", data._stageIndex );
        m_indexNameLabel.SetTextArgument( "인덱스이름 : {0}", data._stageIndexName );
        m_nameLabel.SetTextArgument( "이름 : {0}", data._stageName );
        m_stageTypeList.value = string.Format( "{0}", data._type );
        m_maxEntryList.value = string.Format( "{0}", data._maxEntry );
        m_enableRandomToggle.value = data._enableRandom;
        m_enableShowMapToggle.value = data._enableShowMap;
        m_useActionPointList.value = string.Format( "{0}", data._useActionPoint );
        m_useStaminaList.value = string.Format( "{0}", data._useStamina );

        // An index of 0 means no next stage. The popup is then left as it was, so calling Reset
        // before ShowData makes it show "0".
        if( data._nextStageIndex != 0 )
        {
            m_nextStageList.value = ScriptManager.Instance.GetStageScript( data._nextStageIndex )._stageIndexName;
        }

        m_monsterLevelList.value = data._monsterLevel.ToString();
        m_openTimeList.value = data._openTime.ToString();

        for( int i = 0; i < m_exceptMemberList.Length; i++ )
        {
            // Zero entries leave that slot's popup unchanged, which after a Reset is the blank
            // entry.
            if( data._exceptMember[i] == 0 )
            {
                continue;
            }

            UnitScript unitScript = ScriptManager.Instance.GetUnitScript( data._exceptMember[i] );
            m_exceptMemberList[i].value = unitScript._unitIndexName;
        }
    }

    public void Reset()
    {
        // The defaults are chosen so they parse back: "None" is a StageType name, and the numeric
        // fields hold digits for int.Parse.
        m_indexLabel.SetTextArgument( "인덱스 :" );
        m_indexNameLabel.SetTextArgument( "인덱스이름 :" );
        m_nameLabel.SetTextArgument( "이름 :" );
        m_stageTypeList.value = "None";
        m_maxEntryList.value = "1";
        m_enableRandomToggle.value = false;
        m_enableShowMapToggle.value = false;
        m_useActionPointList.value = "0";
        m_useStaminaList.value = "0";
        m_nextStageList.value = "0";
        m_monsterLevelList.value = "0";
        m_openTimeList.value = "0";

        for( int i = 0; i < m_exceptMemberList.Length; i++ )
        {
            m_exceptMemberList[i].value = string.Empty;
        }
    }
}
