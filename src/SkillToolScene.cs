/*
 * Runs the skill editor scene, holding every skill script in memory under its index name and
 * writing them all back to the skill XML resource. Awake publishes the singleton and fills a pool
 * of index numbers 1 to 4999. Start loads the scripts from ScriptManager and takes their indexes
 * out of that pool. The button handlers change which skill is current through
 * m_currSkillIndexName, and STSkillInfo shows that skill and reads the edits back. Saving first
 * commits the panel's edits, then rebuilds the whole XML from m_skillList, with one LevelData
 * element for each of five levels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using LitJson;

public class SkillToolScene : FFMonoBehaviour
{
    private static SkillToolScene instance;
    public STSkillInfo m_skillInfo;
    public SkillScript m_copyData;
    /// <summary>
    /// Keyed by _skillIndexName and sorted by that key, so SaveButton writes skills in key order.
    /// SortedDictionary.Add throws on a duplicate key, both at Start and in AddData.
    /// </summary>
    private SortedDictionary<string, SkillScript> m_skillList = new SortedDictionary<string, SkillScript>();
    public SkillAddPanel m_addPanel;
    public SkillLoadPanel m_loadPanel;

    public ConnectionSkillPanel m_connectionSkillPanel;


    /// <summary>
    /// Free skill indexes in ascending order. GenerateSkillIndex hands out the head of the list.
    /// </summary>
    List<int> m_skillIndexPool = new List<int>();

    /// <summary>
    /// Index name of the skill on screen, or empty when none is selected. Every lookup of the
    /// current skill goes through this key.
    /// </summary>
    string m_currSkillIndexName = string.Empty;
    public static SkillToolScene Instance
    {
        get { return instance; }
    }
    

    public override void Awake()
    {
        base.Awake();
		// Set in Awake so that components calling Instance from their own Start already find it.
		instance = this;
        ResourceManager.Instance.LoadAllPrefab();

        // Fills the pool with 1..4999. The loop stops before 5000, so it holds 4999 values.
        for ( int skillIndex = 1; skillIndex < 5000; skillIndex++ )
        {
            m_skillIndexPool.Add( skillIndex );
        }
    }
    private void Start()
    {
        // The dictionary stores the same SkillScript objects that ScriptManager returns, so edits
        // here change those objects too.
        foreach ( SkillScript sciptData in ScriptManager.Instance.GetSkillScriptListBySkillIndexName().Values )
        {
            SkillScript pushScript = new SkillScript();

            pushScript = sciptData;

            m_skillList.Add( pushScript._skillIndexName, pushScript );
            // Takes indexes already used by loaded skills out of the pool. For example, if the
            // loaded skills use 1, 2 and 4, then 3 is the first index handed out.
            m_skillIndexPool.Remove( pushScript._skillIndex );
        }

        
    }

    void Update()
    {
        if(m_skillInfo != null)
        {
            // 스킬 레벨 증가
            if(Input.GetKeyDown(KeyCode.PageUp))
            {
                // The level keys only change the level popup's value. STSkillInfo.ChangeLevel
                // reads that value to commit and switch levels, and the keys do nothing while no
                // skill is selected.
                m_skillInfo.SkillLevelUp();
            }
            // 스킬 레벨 감소
            else if (Input.GetKeyDown(KeyCode.PageDown))
            {
                m_skillInfo.SKillLevelDown();
            }
        }
    }

    void LoadButton()
    {
        // With no skills loaded, the load panel is not opened at all.
        if ( m_skillList.Count == 0 )
        {
            return;
        }

        // Clearing the selection before Reset means later edits can't be committed into the skill
        // that was previously shown.
        m_currSkillIndexName = string.Empty;
        m_skillInfo.Reset();

        m_loadPanel.OpenPanel();

        
    }

    public void SaveButton()
    {
        // Commits the panel's unsaved edits into the current skill at its shown level, so they are
        // included in the XML built below.
        m_skillInfo.SaveData();

        // 기존 데이타
        TextAsset oldAsset = Resources.Load("GameData/SkillScriptList") as TextAsset; 

        // The old asset is read only to get a document with a ROOT node. RemoveAll then drops
        // every child and attribute of ROOT before the skills are written again.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml( oldAsset.text );

        // 기존것은 날리고 새롭게 만든다
        XmlNode rootNode = xmlDoc.SelectSingleNode("ROOT");
        rootNode.RemoveAll();

        
        foreach ( SkillScript skill in m_skillList.Values )
        {
            XmlElement skillElement = xmlDoc.CreateElement("SkillScript");
            skillElement.SetAttribute( "Index", string.Format( "{0}", skill._skillIndex ) );
            skillElement.SetAttribute( "IndexName", string.Format( "{0}", skill._skillIndexName ) );

            // Boolean flags are written only when true and appear as "True". A missing attribute
            // stands for false.
            if ( skill._passiveSkill == true ) skillElement.SetAttribute( "PassiveSkill", string.Format( "{0}", skill._passiveSkill ) );
            skillElement.SetAttribute( "Type", string.Format( "{0}", skill._skillType ) );
            if ( skill._enableLearn == true ) skillElement.SetAttribute( "EnableLearn", string.Format( "{0}", skill._enableLearn ) );
            skillElement.SetAttribute( "Target", string.Format( "{0}", skill._skillTargetType ) );
            skillElement.SetAttribute( "ActionType", string.Format( "{0}", skill._skillActionType ) );
            if ( skill._noDuplicate == true ) skillElement.SetAttribute( "NoDuplicate", string.Format( "{0}", skill._noDuplicate ) );
            if ( skill._noPurification == true ) skillElement.SetAttribute( "NoPurification", string.Format( "{0}", skill._noPurification ) );
            if ( skill._noRegist == true ) skillElement.SetAttribute( "NoRegist", string.Format( "{0}", skill._noRegist ) );
            if ( skill._overlap == true ) skillElement.SetAttribute( "Overlap", string.Format( "{0}", skill._overlap ) );
            if ( skill._goodBuff == true ) skillElement.SetAttribute( "GoodBuff", string.Format( "{0}", skill._goodBuff ) );
            if ( skill._noAdditional == true ) skillElement.SetAttribute( "NoAdditional", string.Format( "{0}", skill._noAdditional ) );

            // Writes exactly five levels, so each skill's _skillLevelData needs at least five
            // entries.
            for ( int i = 0; i < 5; i++ )
            {
                SaveLevelData( ref xmlDoc, ref skillElement, i, skill._skillLevelData[ i ] );
            }
                
            rootNode.AppendChild( skillElement );
        }
        // The path is relative to the process's working directory, which puts the file under the
        // project's Assets folder.
        xmlDoc.Save("Assets/Resources/GameData/SkillScriptList.xml");
    }

    /// <summary>
    /// Appends one LevelData element with a 1-based Level attribute. It holds a SkillData element
    /// with every nonzero or set value, followed by one Buff element for each buff, as siblings in
    /// list order.
    /// </summary>
    void SaveLevelData( ref XmlDocument doc, ref XmlElement parentElement, int level, SkillLevelData data )
    {
        XmlElement levelElement = doc.CreateElement( "LevelData" );
        // Level data index 0 is written as Level="1".
        levelElement.SetAttribute( "Level", string.Format( "{0}", level + 1 ) );

        XmlElement skillElement = doc.CreateElement( "SkillData" );

        if ( data._coolTime != 0 ) skillElement.SetAttribute( "CoolTime", string.Format( "{0}", data._coolTime ) );    
        if ( data._useMana != 0 ) skillElement.SetAttribute( "UseMana", string.Format( "{0}", data._useMana ) );    
        if ( data._skillValue1 != 0 ) skillElement.SetAttribute( "SkillValue1", string.Format( "{0}", data._skillValue1 ) );    
        if ( data._skillValue2 != 0 ) skillElement.SetAttribute( "SkillValue2", string.Format( "{0}", data._skillValue2 ) );    
        if ( data._skillValue3 != 0 ) skillElement.SetAttribute( "SkillValue3", string.Format( "{0}", data._skillValue3 ) );    
        if ( data._skillValue4 != 0 ) skillElement.SetAttribute( "SkillValue4", string.Format( "{0}", data._skillValue4 ) );    
        // Physical and magic attack percentages use the short attribute names PD and MD.
        if ( data._pAtkPercent != 0 ) skillElement.SetAttribute( "PD", string.Format( "{0}", data._pAtkPercent ) );    
        if ( data._mAtkPercent != 0 ) skillElement.SetAttribute( "MD", string.Format( "{0}", data._mAtkPercent ) );    
        if ( data._attackerStatus != false ) skillElement.SetAttribute( "AttackerStatus", data._attackerStatus.ToString() );    
        if ( data._applyStatus != 0 ) skillElement.SetAttribute( "ApplyStatus",  data._applyStatus.ToString() );    
        if ( data._applyStatusValue != 0f ) skillElement.SetAttribute( "ApplyStatusValue", data._applyStatusValue.ToString() );    
        if ( data._connectionTurn != 0 ) skillElement.SetAttribute( "ConnectionTurn", data._connectionTurn.ToString() );    
        
        // Range and radius sizes are written as a group of three attributes, and only when marked
        // IsSetting. An unset size leaves out all three.
        if ( data._rangeSize.IsSetting == true )
        {
            skillElement.SetAttribute( "RangeX", string.Format( "{0}", data._rangeSize.x ) );    
            skillElement.SetAttribute( "RangeZ", string.Format( "{0}", data._rangeSize.z ) );    
            skillElement.SetAttribute( "RangeSizeIndex", string.Format( "{0}", data._rangeSize.sizeIndex ) );    
        }

        if ( data._radiusSize.IsSetting == true )
        {
            skillElement.SetAttribute( "RadiusX", string.Format( "{0}", data._radiusSize.x ) );    
            skillElement.SetAttribute( "RadiusZ", string.Format( "{0}", data._radiusSize.z ) );    
            skillElement.SetAttribute( "RadiusSizeIndex", string.Format( "{0}", data._radiusSize.sizeIndex ) );    
        }

        if ( data._cameraZoom != 0 ) skillElement.SetAttribute( "CameraZoom", string.Format( "{0}", data._cameraZoom ) );    
        if ( data._cameraShakingPower != 0 ) skillElement.SetAttribute( "CameraShakingPower", string.Format( "{0}", data._cameraShakingPower ) );    
        if ( data._cameraShakingTime != 0 ) skillElement.SetAttribute( "CameraShakingTime", string.Format( "{0}", data._cameraShakingTime ) );    

        if ( data._activeSkillMessage != 0 ) skillElement.SetAttribute( "ActiveSkillMessage", string.Format( "{0}", data._activeSkillMessage ) );    

        if ( data._useEssence == true ) skillElement.SetAttribute( "UseEssence", string.Format( "{0}", data._useEssence ) );    
        if ( data._useEssenceIndex != 0 ) skillElement.SetAttribute( "UseEssenceIndex", string.Format( "{0}", data._useEssenceIndex ) );    

        levelElement.AppendChild( skillElement );

        for ( int i = 0; i < data._buffList.Count; i++ )
        {
            SaveBuffData( "Buff", ref doc, ref levelElement, data._buffList[ i ] );
        }

 
        parentElement.AppendChild( levelElement );
        
    }

    /// <summary>
    /// Builds one buff element named by buffName, leaving out zero, false and empty values. Enum
    /// fields compare against 0 and are written by their enum names through ToString.
    /// </summary>
    void SaveBuffData( string buffName, ref XmlDocument doc, ref XmlElement parentElement, BuffData data )
    {
        XmlElement buffElement = doc.CreateElement( buffName );
        
        if ( data._keepTurn != 0 ) buffElement.SetAttribute( "KeepTurn", data._keepTurn.ToString() );    
        if ( data._buffType != 0 ) buffElement.SetAttribute( "Type", data._buffType.ToString() );    
        if ( data._effectName != string.Empty ) buffElement.SetAttribute( "Effect", data._effectName );    
        if ( data._activeMessage != 0 ) buffElement.SetAttribute( "ActiveMessage", data._activeMessage.ToString() );    
        if ( data._targetIndex != 0 ) buffElement.SetAttribute( "TargetIndex", data._targetIndex.ToString() );    
        if ( data._statIndex != 0 ) buffElement.SetAttribute( "Status", data._statIndex.ToString() );    
        if ( data._value != 0f ) buffElement.SetAttribute( "Value", data._value.ToString() );    
        if ( data._maxValue != 0f ) buffElement.SetAttribute( "MaxValue", data._maxValue.ToString() );    
        if ( data._addValue != 0f ) buffElement.SetAttribute( "AddValue", data._addValue.ToString() );    
        // Like the skill range, the check-tile size writes its three attributes only when
        // IsSetting is true.
        if ( data._checkTileSize.IsSetting == true )
        {
            buffElement.SetAttribute( "CheckTileSizeX", data._checkTileSize.x.ToString() );
            buffElement.SetAttribute( "CheckTileSizeZ", data._checkTileSize.z.ToString() );
            buffElement.SetAttribute( "CheckTileSizeIndex", data._checkTileSize.sizeIndex.ToString() );
        }

        if ( data._targetStatIndex != 0 ) buffElement.SetAttribute( "TargetStatus", data._targetStatIndex.ToString() );    
        if ( data._targetValue != 0f ) buffElement.SetAttribute( "TargetValue", data._targetValue.ToString() );    
        if ( data._targetValueUp != false ) buffElement.SetAttribute( "TargetValueUp", data._targetValueUp.ToString() );    
        if ( data._targetNum != 0 ) buffElement.SetAttribute( "TargetNum", data._targetNum.ToString() );    
        if ( data._targetNumUp != false ) buffElement.SetAttribute( "TargetNumUp", data._targetNumUp.ToString() );    

        if ( data._message != 0 ) buffElement.SetAttribute( "EventMessage", data._message.ToString() );    
        if ( data._checkOurTeam != false ) buffElement.SetAttribute( "CheckOurTeam", data._checkOurTeam.ToString() );    

        if ( data._addBuffKeepTurn != 0 ) buffElement.SetAttribute( "AddBuffKeepTurn", data._addBuffKeepTurn.ToString() );    
        if ( data._addBuffGood != false ) buffElement.SetAttribute( "AddBuffGood", data._addBuffGood.ToString() );    

        
        parentElement.AppendChild( buffElement );
    }


    /// <summary>
    /// Does nothing when no skill is selected. Only the dictionary entry goes, and the removed
    /// skill's index is not put back into m_skillIndexPool.
    /// </summary>
    public void RemoveButton()
    {
        if ( m_skillList.ContainsKey( m_currSkillIndexName ) == false )
        {
            return;
        }

        m_skillList.Remove( m_currSkillIndexName );
        m_currSkillIndexName = string.Empty;
        m_skillInfo.Reset();
    }

    public void CopyButton()
    {
        // Copies the stored script, not the panel: edits that SetData has not yet committed are
        // not part of the copy.
        SkillScript currSkill = Instance.GetCurrSkillData();

        if ( currSkill == null )
        {
            return;
        }

        // m_copyData waits until the add panel calls AddData, which copies it into the new skill
        // and clears it.
        m_copyData = currSkill;
        AddButton();
    }
    /// <summary>
    /// Commits the panel's current values, including the buff list rebuilt from the grid, into
    /// every one of levels 1 to 5, so all levels end up the same.
    /// </summary>
    public void AllLevelSameButton()
    {
        SkillScript currSkill = Instance.GetCurrSkillData();

        if ( currSkill == null )
            return;

        m_skillInfo.SetData( ref currSkill, 1 );
        m_skillInfo.SetData( ref currSkill, 2 );
        m_skillInfo.SetData( ref currSkill, 3 );
        m_skillInfo.SetData( ref currSkill, 4 );
        m_skillInfo.SetData( ref currSkill, 5 );
    }
    void AddButton()
    {
        m_currSkillIndexName = string.Empty;
        // Reset clears the panel without committing it, so uncommitted edits to the previously
        // shown skill are dropped.
        m_skillInfo.Reset();

        m_addPanel.OpenPanel();    
    }

    /// <summary>
    /// Unknown names are ignored. A selected skill is always shown at level 1.
    /// </summary>
    public void SelectData( string skillIndexName )
    {
        if ( m_skillList.ContainsKey( skillIndexName ) == false )
        {
            return;
        }
        SkillScript data = m_skillList[ skillIndexName ];

        m_currSkillIndexName = data._skillIndexName;
        m_skillInfo.ShowData( data, 1 );
    }

    /// <summary>
    /// Creates a new skill, or a copy of m_copyData when a copy is pending, and makes it current.
    /// The identity fields are set after CopyData so that the copy gets its own index and names.
    /// </summary>
    public void AddData( int skillIndex, string skillIndexName, string skillName )
    {
        m_currSkillIndexName = skillIndexName;

        SkillScript skill = new SkillScript();
        skill.Reset();
        if ( m_copyData != null )
        {
            skill.CopyData( m_copyData );
            m_copyData = null;
            
        }
        skill._skillIndex = skillIndex;
        skill._skillIndexName = skillIndexName;
        skill._skillName = skillName;

        // Throws if skillIndexName already exists in the dictionary.
        m_skillList.Add( skillIndexName, skill );

        m_skillInfo.ShowData( skill, 1 );
    }

    /// <summary>
    /// Returns the smallest free index and removes it from the pool. On an empty pool the [0]
    /// access throws ArgumentOutOfRangeException.
    /// </summary>
    public int GenerateSkillIndex()
    {
        int skillIndex = m_skillIndexPool[ 0 ];
        m_skillIndexPool.RemoveAt( 0 );

        return skillIndex;
    }
    /// <summary>
    /// Returns null when nothing is selected. The STSkillInfo handlers rely on this to do nothing.
    /// </summary>
    public SkillScript GetCurrSkillData()
    {
        if ( m_skillList.ContainsKey( m_currSkillIndexName ) == false )
        {
            return null;
        }
        return m_skillList[ m_currSkillIndexName ];
    }

    public SkillScript GetSkillData( string key )
    {
        if ( m_skillList.ContainsKey( key ) == false )
        {
            return null;
        }
        return m_skillList[ key ];
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers see and can change this scene's
    /// skill set.
    /// </summary>
    public SortedDictionary<string, SkillScript> GetSkilldataList()
    {
        return m_skillList;
    }


}
