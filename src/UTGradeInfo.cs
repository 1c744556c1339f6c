/*
 * Edits the six per-grade entries of the unit that UTScene currently has selected. m_grade is the
 * selected grade, 1 to 6, and indexes _gradeScript[m_grade-1]. The 15 skill slots are buttons
 * whose GameObject name holds the skill index as text, with "0" meaning empty, and SetData parses
 * those names back. Clicking a slot remembers that button and its explanation label and opens
 * UTSkillSelectPanel, which calls SelectSkill or RemoveSkill on the remembered slot. Switching
 * grade goes through ChangeGrade, which saves the controls under the old grade before it loads the
 * new one.
 */
using UnityEngine;

public class UTGradeInfo : FFMonoBehaviour
{
    CustomButton m_clickButton;
    CustomLabel m_explainLabel;
    public UIPopupList m_currGradeList;
    /// <summary>
    /// SetData and ShowData index m_grade-1, so they need it in 1..6. Reset sets it to 1.
    /// </summary>
    int m_grade = 0;
    public UIPopupList m_enhanceList;
    public UIPopupList m_skillSlotList;
    public UTSkillSelectPanel m_selectPanel;
    /// <summary>
    /// Fifteen entries, matching the (SkillSlotIndex)15 bound used in every loop over the slots.
    /// </summary>
    public CustomButton[] m_skillButtonList = new CustomButton[15];
    public CustomLabel[] m_skillExplainList = new CustomLabel[15];

    public void Start()
    {
        for( SkillSlotIndex i = SkillSlotIndex.Start; i < (SkillSlotIndex)15; i++ )
        {
            CustomButton button = m_skillButtonList[(int)i];
	        UIEventListener.Get( button.gameObject ).onClick += this.ClickSkillButton;
            // A name of "0" marks an empty slot, and SetData parses it as skill index 0.
            button.name = "0";
        }
    }

    void Update()
    {
        UnitScript unitScript = UTScene.Instance.GetCurrUnitData();
        if( unitScript == null )
        {
            return;
        }

        // PageUp and PageDown step the grade only while a unit is selected.
        if( Input.GetKeyDown( KeyCode.PageUp ) )
        {
            GradeUp();
        }
        else if( Input.GetKeyDown( KeyCode.PageDown ) )
        {
            GradeDown();
        }
    }

    public void ChangeGrade()
    {
        UnitScript unitScript = UTScene.Instance.GetCurrUnitData();
        if( unitScript == null )
        {
            return;
        }

        // The order matters here. The controls still show the old grade, so they are saved under
        // the old m_grade first, and only then is m_grade changed and the new grade shown.
        SetData( ref unitScript );
        m_grade = int.Parse( m_currGradeList.value );
        ShowData( ref unitScript );
    }

    public void GradeUp()
    {
        UnitScript unitScript = UTScene.Instance.GetCurrUnitData();
        if( unitScript == null )
        {
            return;
        }

        // Wraps from 6 back to 1. Only the popup value is set here; m_grade itself is changed in
        // ChangeGrade.
        int grade = m_grade + 1;
        if( grade > 6 )
        {
            grade = 1;
        }

        m_currGradeList.value = string.Format( "{0}", grade );
    }

    public void GradeDown()
    {
        UnitScript unitScript = UTScene.Instance.GetCurrUnitData();
        if( unitScript == null )
        {
            return;
        }

        // Wraps from 1 to 6.
        int grade = m_grade - 1;
        if( grade < 1 )
        {
            grade = 6;
        }

        m_currGradeList.value = string.Format( "{0}", grade );
    }

    public void AllGradeSameButton()
    {
        UnitScript currData = UTScene.Instance.GetCurrUnitData();
        if( currData == null )
        {
            return;
        }

        // Writes the current controls into all six grades, then sets each grade's _enhanceNum to
        // its own grade number (grade 3 gets 3). Afterwards it restores the selected grade and
        // shows it.
        int save = m_grade;

        m_grade = 1;
        SetData( ref currData );
        currData._gradeScript[m_grade-1]._enhanceNum = 1;

        m_grade = 2;
        SetData( ref currData );
        currData._gradeScript[m_grade-1]._enhanceNum = 2;

        m_grade = 3;
        SetData( ref currData );
        currData._gradeScript[m_grade-1]._enhanceNum = 3;

        m_grade = 4;
        SetData( ref currData );
        currData._gradeScript[m_grade-1]._enhanceNum = 4;

        m_grade = 5;
        SetData( ref currData );
        currData._gradeScript[m_grade-1]._enhanceNum = 5;

        m_grade = 6;
        SetData( ref currData );
        currData._gradeScript[m_grade-1]._enhanceNum = 6;

        m_grade = save;
        ShowData( ref currData );
    }

    public void SetData( ref UnitScript currData )
    {
        // int.Parse throws if a popup holds non-numeric text.
        currData._gradeScript[m_grade-1]._enhanceNum = int.Parse( m_enhanceList.value );
        currData._gradeScript[m_grade-1]._numSkillSlot = int.Parse( m_skillSlotList.value );


        for( SkillSlotIndex i = SkillSlotIndex.Start; i < (SkillSlotIndex)15; i++ )
        {
            // All 15 slots are written, and empty ones store 0.
            currData._gradeScript[m_grade-1]._skillIndex[(int)i] = int.Parse( m_skillButtonList[(int)i].name );
        }
    }

    public void ShowData( ref UnitScript data )
    {
        m_enhanceList.value = string.Format( "{0}", data._gradeScript[m_grade-1]._enhanceNum );
        m_skillSlotList.value = string.Format( "{0}", data._gradeScript[m_grade-1]._numSkillSlot );

        for( SkillSlotIndex i = SkillSlotIndex.Start; i < (SkillSlotIndex)15; i++ )
        {
            int skillIndex = data._gradeScript[m_grade-1]._skillIndex[(int)i];
            // An index of 0 clears the slot's text, name and explanation.
            if( skillIndex == 0 )
            {
                CustomButton button = m_skillButtonList[(int)i];
                CustomLabel skillExplain = m_skillExplainList[(int)i];
                button.m_text.SetText( string.Empty );
                button.name = "0";
                skillExplain.SetText( string.Empty );

                continue;
            }

            SkillScript skillScript = ScriptManager.Instance.GetSkillScript( skillIndex );

            CustomButton button0 = m_skillButtonList[(int)i];
            CustomLabel skillExplain0 = m_skillExplainList[(int)i];
            button0.m_text.SetTextArgument( "{0}", skillScript._skillName );
            button0.name = string.Format( "{0}", skillIndex );
            // The explanation is taken from the skill's first level entry.
            skillExplain0.SetText( skillScript._skillLevelData[0]._explain );
        }
    }

    public void Reset()
    {
        m_currGradeList.value = "1";
        m_grade = 1;
        m_enhanceList.value = "0";
        m_skillSlotList.value = "0";

        for( SkillSlotIndex i = SkillSlotIndex.Start; i < (SkillSlotIndex)15; i++ )
        {
            CustomButton button = m_skillButtonList[(int)i];
            CustomLabel skillExplain = m_skillExplainList[(int)i];
            button.m_text.SetText( string.Empty );
            button.name = "0";
            skillExplain.SetText( string.Empty );
        }
    }

    void ClickSkillButton( GameObject buttonObject )
    {
        UnitScript unitScript = UTScene.Instance.GetCurrUnitData();
        if( unitScript == null )
        {
            return;
        }

        m_clickButton = buttonObject.GetComponent<CustomButton>();
        // The explanation label is assumed to be the third child (index 2) of the button's parent,
        // so the hierarchy must keep that order.
        m_explainLabel = buttonObject.transform.parent.GetChild(2).GetComponent<CustomLabel>();
        m_selectPanel.OpenPanel( unitScript );
    }

    public void SelectSkill( string skillIndexName )
    {
        // If the name is not found, the remembered slot is kept and the panel stays bound to it.
        SkillScript skillScript = ScriptManager.Instance.GetSkillScriptBySkillIndexName( skillIndexName );
        if( skillScript == null )
        {
            return;
        }

        m_clickButton.m_text.SetTextArgument( "{0}", skillScript._skillName );
        m_clickButton.name = string.Format( "{0}", skillScript._skillIndex );
        m_explainLabel.SetText( skillScript._skillLevelData[0]._explain );

        // Clearing these makes RemoveSkill do nothing until another slot is clicked.
        m_clickButton = null;
        m_explainLabel = null;
    }

    public void RemoveSkill()
    {
        if( m_clickButton == null )
        {
            return;
        }

        m_clickButton.m_text.SetText( string.Empty );
        m_clickButton.name = "0";
        m_explainLabel.SetText( string.Empty );

        m_clickButton = null;
        m_explainLabel = null;
    }


}
