/*
 * Draws a unit's icon button and passes clicks to an optional delegate. SetTeammateInfo stores the
 * unit index and callback and redraws through RefreshInfo. RefreshInfo takes name and type from
 * the unit script, and level and grade from team save data, falling back to level 1 and grade 1
 * when the unit is not on the team. Reset clears the icon to an empty frame with unitIndex 0,
 * which other panels treat as no unit.
 */
using UnityEngine;

public class UnitIcon : MonoBehaviour
{
    DelegateClickUnitIcon m_clickUnitIcon;

    public CustomButton m_button;
    public UISprite m_iconSprite;
    public UISprite m_background;    
    public UISprite m_markSprite;

    public void SetTeammateInfo(DelegateClickUnitIcon clickUnitIcon, int index)
    {
        unitIndex = index;
        m_clickUnitIcon = clickUnitIcon;

        RefreshInfo();
    }

    public void UnitClick()
    {
        if (m_clickUnitIcon != null)
        {
            // A null delegate makes the icon inert, as with display-only icons.
            m_clickUnitIcon(this);
        }
    }

    public void RefreshInfo()
    {
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);

        if (script == null)
        {
            // An index with no unit script leaves the icon as it was.
            return;
        }

        int level = 1; 
        string name = script._unitName;
        int grade = 1; 

        UnitSaveData saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(script._unitIndex); 
        if (saveData != null)
        {
            level = saveData.level;
            grade = saveData.grade; 
        }

        string type = string.Format("{0}", script._unitType); 
        // Dog units use the Attacker mark.
        if (script._unitType == UnitType.Dog)
        {
            type = "Attacker"; 
        }

        m_markSprite.gameObject.SetActive(true);
        m_iconSprite.gameObject.SetActive(true);

        // Grades 1–2 get the normal back and the Player mark, 3–4 the rare back and the Npc mark,
        // and 5 and up the unique back and the Enemy mark. For example, an Attacker at grade 3
        // gets IconRareBack and NpcAttackerMark.
        if (grade <= 2)
        {
            m_background.spriteName = "IconNormalBack"; 
            m_markSprite.spriteName = string.Format("Player{0}Mark", type); 
        }
        else if (grade <= 4)
        {
            m_background.spriteName = "IconRareBack";

            m_markSprite.spriteName = string.Format("Npc{0}Mark", type); 
        }
        else
        {
            m_background.spriteName = "IconUniqueBack";

            m_markSprite.spriteName = string.Format("Enemy{0}Mark", type);
        }

        // The button text reads, for example, "lv 5 " followed by the unit name.
        m_button.m_text.SetText(string.Format("lv {0} {1}", level, name));
        m_iconSprite.spriteName = Util.FindEvolutionImage(script, grade);
    }

    public int unitIndex { get; set; }

    public void Reset()
    {
        unitIndex = 0; 
        m_background.spriteName = "IconFrame";
        m_markSprite.gameObject.SetActive(false); 
        m_button.m_text.SetText(string.Empty);
        m_iconSprite.gameObject.SetActive(false); 
    }
}
