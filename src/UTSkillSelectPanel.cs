/*
 * Skill picker opened from a UTGradeInfo slot. Awake builds one button per skill, keyed by skill
 * name and named with the skill's index name. OpenPanel remembers the unit, preselects the skill
 * type derived from its unit type, and filters the buttons. A click hands the index name to
 * UTGradeInfo.SelectSkill, and Remove clears the slot through RemoveSkill; both then close the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UTSkillSelectPanel : GuiPanel
{
    UnitScript m_unitScript;
    SkillType m_skillType;
    public UIGrid m_buttolList;
    public UIPopupList m_skillTypeList;
    /// <summary>
    /// Keyed by display name. ChangeType looks skills up by button text, so each button's text must
    /// equal its key.
    /// </summary>
    public SortedDictionary<string, SkillScript> m_skillList = new SortedDictionary<string, SkillScript>();

    public override void Awake()
    {
        base.Awake();

        for( SkillType i = SkillType.None; i < SkillType.Max; i++ )
        {
            m_skillTypeList.items.Add( string.Format( "{0}", i ) );
        }

        Dictionary<int, SkillScript>.Enumerator iter = ScriptManager.Instance.GetSkillScriptList().GetEnumerator();
        while( iter.MoveNext() )
        {
            SkillScript srcData = iter.Current.Value;
            // When two skills share a display name, only the first one reached gets a button.
            if( m_skillList.ContainsKey( srcData._skillName ) )
            {
                Debug.Log( string.Format( "Skill Duplicate!! Name={0}", srcData._skillName ) );
                continue;
            }
            m_skillList.Add( srcData._skillName, srcData );
        }

        var iterator = m_skillList.GetEnumerator();
        while( iterator.MoveNext() )
        {
            SkillScript data = iterator.Current.Value;

            GameObject buttonObject = ResourceManager.Instance.ClonePrefab( "CustomButton" );
            // The button name carries the skill index name, which SelectSkill resolves through
            // GetSkillScriptBySkillIndexName.
            buttonObject.name = data._skillIndexName;
            CustomButton button = buttonObject.GetComponent<CustomButton>();
            button.m_text.SetText( data._skillName );
            Util.AddGridChild( buttonObject, m_buttolList );

            UIEventListener.Get(buttonObject).onClick += this.UnitLoadButtonClick;
        }
    }

    public void OpenPanel( UnitScript unitScript )
    {
        ShowPanel();

        m_unitScript = unitScript;

        // The preselected type comes from the unit's type, and ChangeType applies it right away.
        m_skillType = Util.ChangeFromUnitTypeToSkillType( m_unitScript._unitType );
        m_skillTypeList.value = m_skillType.ToString();
        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    void UnitLoadButtonClick( GameObject clickObject )
    {
        UTScene.Instance.m_skillInfo.SelectSkill( clickObject.name );
        ClosePanel();
    }

    public void ChangeType()
    {
        // Enum.Parse throws if the popup holds text that is not a SkillType name.
        m_skillType = (SkillType)Enum.Parse( typeof(SkillType), m_skillTypeList.value );
        for( int i = 0; i < m_buttolList.transform.childCount; i++ )
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        // None shows everything. Otherwise a skill stays visible if it is an EssentialSkill,
        // matches the chosen type, or is a MonsterSkill while the unit's category is
        // GiganticMonster or MasuMonster. Every other skill is hidden.
        if( m_skillType != SkillType.None )
        {
            for( int i = 0; i < m_buttolList.transform.childCount; i++ )
            {
                GameObject childObject = m_buttolList.transform.GetChild(i).gameObject;
                CustomButton button = childObject.GetComponent<CustomButton>();

                if( m_skillList[button.GetText()]._skillType == SkillType.EssentialSkill )
                {
                    continue;
                }
                else if( m_skillList[button.GetText()]._skillType == m_skillType )
                {
                    continue;
                }
                else if( (m_unitScript._category1 == UnitCategory1.GiganticMonster || m_unitScript._category1 == UnitCategory1.MasuMonster)
                      && (m_skillList[button.GetText()]._skillType == SkillType.MonsterSkill) )
                {
                    continue;
                }
                else
                {
                    childObject.SetActive( false );
                }
            }
        }

        m_buttolList.repositionNow = true;
    }

    void Remove()
    {
        // RemoveSkill does nothing when no slot has been clicked since the last selection.
        UTScene.Instance.m_skillInfo.RemoveSkill();
        ClosePanel();
    }

    void Exit()
    {
        ClosePanel();
    }
}
