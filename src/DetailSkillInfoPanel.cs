/*
 * Shows the panel and then fills its DetailSkillInfo with the chosen skill index and level; the
 * exit handler closes it.
 */
using UnityEngine;

public class DetailSkillInfoPanel : GuiPanel
{
    public DetailSkillInfo m_detailSkillInfo = null;


    public void DetailSkillInfoPanelExit()
    {
        ClosePanel();
    }

    public void OpenPanel(int skillIndex, int skillLevel)
    {
        this.ShowPanel();
        m_detailSkillInfo.SetSkillInfo(skillIndex, skillLevel);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }
}
