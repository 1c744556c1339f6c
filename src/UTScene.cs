/*
 * Unit-editor scene. The UTScene singleton holds every unit, keyed by index name, plus a pool of
 * free unit indices. Start loads the units from ScriptManager and takes their indices out of the
 * pool. The selected unit is named by m_currUnitIndexName, and the UTUnitInfo and UTGradeInfo
 * forms show it through ShowData and write it back through SetData. SaveButton commits the forms
 * and rewrites the ROOT of the UnitScriptList XML from the whole list. UTAddPanel takes an index
 * from the pool plus a name, and AddData creates the unit, optionally as a copy of m_copyData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class UTAddPanel : GuiPanel
{
    int m_unitIndex = 0;
    public CustomLabel m_unitIndexLabel;
    public UIInput m_unitIndexNameInput;

    public void OpenPanel()
    {
        ShowPanel();

        // The index leaves the pool at the moment the panel opens; ClosePanel does not return it.
        m_unitIndex = UTScene.Instance.GenerateUnitIndex();
        m_unitIndexLabel.SetTextArgument( "UnitIndex : {0}", m_unitIndex );
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_unitIndexLabel.SetArgument( string.Empty );
        m_unitIndexNameInput.value = string.Empty;
    }

    void OKButton()
    {
        // An empty name is refused, and so is a name that is already in the unit list.
        if( m_unitIndexNameInput.value == string.Empty )
        {
            Debug.Log( "유닛인덱스 네임을 입력 해 주세요." );
            return;
        }

        if( UTScene.Instance.GetUnitData( m_unitIndexNameInput.value ) != null )
        {
            Debug.Log( "Unit index name already exists." );
            return;
        }

        UTScene.Instance.AddData( m_unitIndex, m_unitIndexNameInput.value );
        ClosePanel();
    }
}

public class UTScene : FFMonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null before that.
    /// </summary>
    static UTScene instance;

    public UTUnitInfo m_unitInfo;
    public UTGradeInfo m_skillInfo;
    public UnitScript m_copyData;
    public UTAddPanel m_addPanel;
    public UTLoadPanel m_loadPanel;

    SortedDictionary<string, UnitScript> m_unitList = new SortedDictionary<string,UnitScript>();

    /// <summary>
    /// Kept in ascending order, so GenerateUnitIndex always hands out the lowest free index.
    /// </summary>
    List<int> m_unitIndexPool = new List<int>();

    string m_currUnitIndexName = string.Empty;

    public static UTScene Instance
    {
        get { return instance; }
    }

    public override void Awake()
    {
        base.Awake();

        instance = this;
        ResourceManager.Instance.LoadAllPrefab();

        // Fills the pool with 1 through 4999; 0 is never handed out.
        for( int i = 1; i < 5000; i++ )
        {
            m_unitIndexPool.Add( i );
        }
    }

	void Start ()
    {
        SortedDictionary<string, UnitScript> srcDataList = ScriptManager.Instance.GetUnitScriptListByUnitIndexName();
        var iterator = srcDataList.GetEnumerator();
        while( iterator.MoveNext() )
        {
            UnitScript srcData = iterator.Current.Value;
            UnitScript initData = new UnitScript();
            // The assignment replaces the new object, so the list holds the same UnitScript
            // objects that ScriptManager returned.
            initData = srcData;
            m_unitList.Add( initData._unitIndexName, initData );

            // List.Remove drops the first match and does nothing when the index is not in the
            // pool, for example 5000 or above.
            m_unitIndexPool.Remove( initData._unitIndex );
        }
	}

    void LoadButton()
    {
        if( m_unitList.Count == 0 )
        {
            return;
        }

        // The selection and both forms are cleared before the load panel opens.
        m_currUnitIndexName = string.Empty;
        m_unitInfo.Reset();
        m_skillInfo.Reset();

        m_loadPanel.OpenPanel();
    }

    public void SaveButton()
    {
        // The forms are written into the selected unit first, so unsaved edits reach the file.
        UnitScript currData = UTScene.Instance.GetCurrUnitData();
        if( currData != null )
        {
            m_unitInfo.SetData( ref currData );
            m_skillInfo.SetData( ref currData );
        }

        // The existing file is loaded only to reuse its document. RemoveAll clears ROOT's children
        // and attributes before every unit is appended again.
        TextAsset xmlFile = (TextAsset)Resources.Load( "GameData/UnitScriptList" );

        XmlDocument doc = new XmlDocument();
        doc.LoadXml( xmlFile.text );

        XmlNode rootNode = doc.SelectSingleNode( "ROOT" ); 
        rootNode.RemoveAll();

        // Units are written in key order, which is their index names sorted.
        var iterator = m_unitList.GetEnumerator();
        while( iterator.MoveNext() )
        {
            UnitScript data = iterator.Current.Value;

            XmlElement unitScriptElement = doc.CreateElement("UnitScript");
            unitScriptElement.SetAttribute( "Index", string.Format("{0}", data._unitIndex) );
            unitScriptElement.SetAttribute( "IndexName", string.Format("{0}", data._unitIndexName)  );
            unitScriptElement.SetAttribute( "StartGrade", string.Format("{0}", data._startGrade)  );
            unitScriptElement.SetAttribute( "MaxGrade", string.Format("{0}", data._maxGrade) );
            unitScriptElement.SetAttribute( "PotentialGrade", string.Format("{0}", data._potentialGrade) );
            unitScriptElement.SetAttribute( "Type", string.Format("{0}", data._unitType) );

            SaveDetailInfo( ref doc, ref unitScriptElement, data );
            SaveGradeInfo( ref doc, ref unitScriptElement, data );

            rootNode.AppendChild(unitScriptElement);
        }

        // The path is relative to the process's working directory.
        doc.Save( "Assets/Resources/GameData/UnitScriptList.xml" );
    }

    void SaveDetailInfo( ref XmlDocument doc, ref XmlElement parentElement, UnitScript data )
    {
        XmlElement detailInfoElement = doc.CreateElement("DetailInfo");
        detailInfoElement.SetAttribute( "Combination", string.Format("{0}", data._combination) );
        detailInfoElement.SetAttribute( "SoulStone", string.Format("{0}", data._soulStone) );
        detailInfoElement.SetAttribute( "StartLevel", string.Format("{0}", data._startLevel) );
        detailInfoElement.SetAttribute( "Left", string.Format("{0}", data._left) );
        detailInfoElement.SetAttribute( "Right", string.Format("{0}", data._right) );
        detailInfoElement.SetAttribute( "Gender", string.Format("{0}", data._gender) );
        detailInfoElement.SetAttribute( "Category1", string.Format("{0}", data._category1) );
        detailInfoElement.SetAttribute( "AIType", string.Format("{0}", data._aiType) );
        detailInfoElement.SetAttribute( "Image1", string.Format("{0}", data._haveImage[0]) );
        detailInfoElement.SetAttribute( "Image2", string.Format("{0}", data._haveImage[1]) );
        detailInfoElement.SetAttribute( "Image3", string.Format("{0}", data._haveImage[2]) );
        detailInfoElement.SetAttribute( "Image4", string.Format("{0}", data._haveImage[3]) );
        detailInfoElement.SetAttribute( "Image5", string.Format("{0}", data._haveImage[4]) );
        detailInfoElement.SetAttribute( "Image6", string.Format("{0}", data._haveImage[5]) );

        parentElement.AppendChild( detailInfoElement );
    }

    void SaveGradeInfo( ref XmlDocument doc, ref XmlElement parentElement, UnitScript data )
    {
        // Writes six elements, GradeData_1 through GradeData_6, one per _gradeScript entry.
        for( int i = 0; i < 6; i++ )
        {
            XmlElement gradeInfoElement = doc.CreateElement( string.Format( "GradeData_{0}", i+1 ) );
            gradeInfoElement.SetAttribute( "Enhance", data._gradeScript[i]._enhanceNum.ToString() );
            gradeInfoElement.SetAttribute( "SkillSlot", data._gradeScript[i]._numSkillSlot.ToString() );

            for( SkillSlotIndex slotIndex = SkillSlotIndex.Start; slotIndex < (SkillSlotIndex)15; slotIndex++ )
            {
                int setIndex = data._gradeScript[i]._skillIndex[(int)slotIndex];

                // Empty slots are left out. The attribute name is the SkillSlotIndex enum name of
                // the slot.
                if( setIndex == 0 )
                {
                    continue;
                }

                string str = string.Format( "{0}", slotIndex );
                gradeInfoElement.SetAttribute( str, string.Format( "{0}", setIndex) );
            }

            parentElement.AppendChild( gradeInfoElement );
        }
    }


    public void RemoveButton()
    {
        // Does nothing when no unit is selected. The removed unit's index is not put back into the
        // pool.
        if( m_unitList.ContainsKey( m_currUnitIndexName ) == false )
        {
            return;
        }

        m_unitList.Remove( m_currUnitIndexName );
        m_currUnitIndexName = string.Empty;
        m_unitInfo.Reset();
        m_skillInfo.Reset();
    }

    public void CopyButton()
    {
        UnitScript currData = UTScene.Instance.GetCurrUnitData();
        if( currData == null )
        {
            return;
        }

        // Only a reference is kept here. AddData copies from it and then clears it.
        m_copyData = currData;
        AddButton();
    }

    void AddButton()
    {
        m_currUnitIndexName = string.Empty;
        m_unitInfo.Reset();
        m_skillInfo.Reset();

        m_addPanel.OpenPanel();
    }

    public void SelectData( string unitIndexName )
    {
        if( m_unitList.ContainsKey( unitIndexName ) == false )
        {
            return;
        }

        UnitScript data = m_unitList[unitIndexName];

        m_currUnitIndexName = data._unitIndexName;
        m_unitInfo.ShowData( ref data );
        m_skillInfo.ShowData( ref data );
    }

    public void AddData( int unitIndex, string unitIndexName )
    {
        // The unit is selected before it is added. SortedDictionary.Add throws on a duplicate key,
        // which UTAddPanel checks for before calling this.
        m_currUnitIndexName = unitIndexName;

        // 생성
        UnitScript data = new UnitScript();
        data.Reset();

        // 복사할데이터가 있으면 복사
        if( m_copyData != null )
        {
            data.CopyData( m_copyData );
            m_copyData = null;
        }

        data._unitIndex = unitIndex;
        data._unitIndexName = unitIndexName;
        // The display name is looked up as text by the index name.
        data._unitName = ScriptManager.Instance.GetText( unitIndexName, false );

        // 현재 리스트에 추가
        m_unitList.Add( unitIndexName, data );

        // 화면 갱신
        m_unitInfo.ShowData( ref data );
        m_skillInfo.ShowData( ref data );
    }

    public int GenerateUnitIndex()
    {
        // Takes the front of the pool. It throws ArgumentOutOfRangeException once the pool is
        // empty.
        int index = m_unitIndexPool[0];
        m_unitIndexPool.RemoveAt(0);
        return index;
    }

    public UnitScript GetCurrUnitData()
    {
        // With no unit selected, the empty name is not a key, so this returns null.
        if( m_unitList.ContainsKey( m_currUnitIndexName ) == false )
        {
            return null;
        }

        return m_unitList[m_currUnitIndexName];
    }

    public UnitScript GetUnitData( string key )
    {
        if( m_unitList.ContainsKey( key ) == false )
        {
            return null;
        }

        return m_unitList[key];
    }

    public SortedDictionary<string, UnitScript> GetUnitdataList()
    {
        return m_unitList;
    }
}
