/*
 * One row of a skill list. SetSkillList stores the index and level, then shows the name, level
 * digit, and passive or active label and colour. ClickSkillList then opens that skill in the
 * detail panel reached through the BattleInfoPanel instance.
 */
using UnityEngine;

public class DetailSkillList : MonoBehaviour
{
    // Private Fields
    private int m_skillIndex = 0;
    private int m_skillLevel = 0;

    public UISprite m_levelSprite = null;
    public CustomLabel m_nameLabel = null;
    public CustomLabel m_skillType = null;
    public UISprite m_frameSprite = null;

    public void SetSkillList(int skillIndex, int level)
    {
        m_skillIndex = skillIndex;
        m_skillLevel = level;

        SkillScript skillScript = ScriptManager.Instance.GetSkillScript(skillIndex);
        m_levelSprite.spriteName = string.Format("Num{0}", level);
        m_nameLabel.SetTextArgument("{0}", skillScript._skillName);

        if (skillScript._passiveSkill == true)
        {
            m_skillType.SetTextIndex("PassiveSkill");
            m_frameSprite.color = new Color(78.0f / 255.0f, 195.0f / 255.0f, 230.0f / 255.0f);
        }
        else
        {
            m_skillType.SetTextIndex("ActiveSkill");
            m_frameSprite.color = new Color(215.0f / 255.0f, 120.0f / 255.0f, 47.0f / 255.0f);
        }
    }

    public void ClickSkillList()
    {
        BattleInfoPanel.Instance.m_detailSkillPanel.m_detailSkillInfoPanel.OpenPanel(m_skillIndex, m_skillLevel);
    }
}
