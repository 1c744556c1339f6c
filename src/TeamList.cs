/*
 * One entry in the team list. It shows a unit's level, name, grade background, type mark and
 * evolution icon, and dims or locks itself when the unit is not owned. SetTeammateInfo stores the
 * UnitScript and draws it. SetGain sets ownership and colours, checking combination materials for
 * unowned units. TeamSelect forwards the unit index to the team list panel's selection.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Type = System.Type;
using Random = UnityEngine.Random;

public class TeamList : MonoBehaviour
{
    public SelectCustomButton m_button = null;

    public UnitScript unitScript { get; set; }
    public bool unitGain { get; set; }

    public UISprite m_lockSprite = null;
    public UISprite m_iconSprite = null;
    public UISprite m_background = null;
    public UISprite m_markSprite = null;

    public void TeamSelect()
    {
        TeammatePanel.Instance.m_teamListPanel.TeamSelect(unitScript._unitIndex);
    }

    public void SetTeammateInfo(UnitScript script)
    {
        unitScript = script;

        RefreshInfo();
    }

    /// <summary>
    /// Units without save data are drawn at level 1, grade 1. Grade 2 or lower uses the normal back
    /// and Player mark, 3 to 4 the rare back and Npc mark, and 5 and above the unique back and
    /// Enemy mark. A Dog uses the Attacker mark, so a grade 3 Dog gets IconRareBack and
    /// NpcAttackerMark.
    /// </summary>
    public void RefreshInfo()
    {
        int level = 1;
        string unitName = unitScript._unitName;
        int unitGrade = 1;

        UnitSaveData unit = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitScript._unitIndex);
        if (unit != null)
        {
            level = unit.level;
            unitGrade = unit.grade;
        }

        string unitTypeName = string.Format("{0}", unitScript._unitType);
        if(unitScript._unitType == UnitType.Dog)
        {
            unitTypeName = "Attacker";
        }

        if (unitGrade <= 2)
        {
            m_background.spriteName = "IconNormalBack";
            m_markSprite.spriteName = string.Format("Player{0}Mark", unitTypeName);
        }
        else if (unitGrade <= 4)
        {
            m_background.spriteName = "IconRareBack";
            m_markSprite.spriteName = string.Format("Npc{0}Mark", unitTypeName);
        }
        else
        {
            m_background.spriteName = "IconUniqueBack";
            m_markSprite.spriteName = string.Format("Enemy{0}Mark", unitTypeName);
        }

        m_button.m_text.SetText(string.Format("lv {0} {1}", level, unitName));
        m_iconSprite.spriteName = Util.FindEvolutionImage(unitScript, unitGrade);
    }

    public void SetGain(bool gain)
    {
        unitGain = gain;

        if (unitGain == true)
        {
            // 보유한 캐릭터
            m_lockSprite.gameObject.SetActive(false);
            m_iconSprite.color = Color.white;
            m_background.color = Color.white;
            m_markSprite.color = Color.white;
            m_button.m_text.color = Color.white;
        }
        else
        {
            // 미보유한 캐릭터
            CombinationScript combination = ScriptManager.Instance.GetCombinationScript(unitScript._unitIndexName);
            // Without a combination recipe the entry keeps whatever lock and colours it already
            // had.
            if (combination == null)
            {
                return;
            }

            // Stays true unless some material falls short, so an empty material list also hides
            // the lock.
            bool isHave = true;
            for (int i = 0; i < combination._materialList.Count; ++i)
            {
                bool have = UserInfo.Instance.invenData.IsHaveItem(combination._materialList[i]._itemIndex, combination._materialList[i]._num);
                if (have == false)
                {
                    isHave = false;
                    break;
                }
            }

            m_lockSprite.gameObject.SetActive(!isHave);
            m_iconSprite.color = Color.gray;
            m_background.color = Color.gray;
            m_markSprite.color = Color.gray;
            m_button.m_text.color = Color.red;
        }
    }

    public void ShowSelect(bool show)
    {
        m_button.ShowSelect(show);
    }
}
