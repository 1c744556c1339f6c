/*
 * Top-level teammate screen that ties the team list, the info panel and the upgrade sub-panels to
 * one selected unit index. TeamListPanel reports each selection through TeamSelect. Each Enter
 * method opens a sub-panel for that unit and locks the list menu, and the matching Exit closes it
 * and refreshes the list. Exit delegates are built once in Awake and passed to the TownScene
 * panels as callbacks.
 */
using UnityEngine;
using System;

public class TeammatePanel : GuiPanel
{
    /// <summary>
    /// Static singleton reference, set by the first instance to wake.
    /// </summary>
    private static TeammatePanel instance = null;
    public static TeammatePanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Unit index last reported by TeamSelect; 0 until a selection is made.
    /// </summary>
    int m_selectUnitIndex = 0;

    public TeamListPanel m_teamListPanel = null;
    public StrengthenPanel m_strengthenPanel = null;
    public CombinationPanel m_combinationPanel = null;
    
    private DelegateIsPlayer m_isPlayer = null;
    private DelegateEnhanceExit m_enhaceExit = null;
    private DelegateEvolutionExit m_evolutionExit = null;
	private DelegateRebirthExit m_rebirthExit = null;
    private DelegateSkillExit m_skillExit = null;

    public override void Awake()
    {
        base.Awake();

        // A later instance still runs base.Awake but neither replaces the singleton nor creates
        // its delegates.
        if (instance != null)
        {
            return;
        }

        instance = this;

        // Delegate
        m_isPlayer = new DelegateIsPlayer(IsPlayer);
        m_enhaceExit = new DelegateEnhanceExit(EnhanceExit);
        m_evolutionExit = new DelegateEvolutionExit(EvolutionExit);
        m_rebirthExit = new DelegateRebirthExit(RebirthExit);
        m_skillExit = new DelegateSkillExit(SkillExit);
    }

    public void OpenPanel()
    {
        ShowPanel();
        TownScene.Instance.m_infoPanel.OpenPanel(m_isPlayer);
        m_teamListPanel.OpenPanel();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        TownScene.Instance.m_infoPanel.ClosePanel();
        m_teamListPanel.ClosePanel();
    }

    // TeamListEvent
    public void TeamSelect(int unitIndex)
    {
        m_selectUnitIndex = unitIndex;
        TownScene.Instance.m_infoPanel.SetCharacter(unitIndex);
    }

    public void TeamExit()
    {
        ClosePanel();
    }

    /// <summary>
    /// Reads grade from save data, so the selected unit must be owned; TeamListPanel shows Rebirth
    /// and Evolution only for units with save data.
    /// </summary>
    public void RebirthEnter()
    {
        TownScene.Instance.m_rebirthPanel.OpenPanel(m_rebirthExit, m_selectUnitIndex,
            UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex).grade);
        m_teamListPanel.LockPanel();
    }

	public void RebirthExit()
    {
        TownScene.Instance.m_rebirthPanel.ClosePanel();
        // Refresh keeps the menu buttons hidden until the next selection.
        m_teamListPanel.Refresh();
    }

    public void EvolutionEnter()
    {
        TownScene.Instance.m_evolutionPanel.OpenPanel(m_evolutionExit, m_selectUnitIndex,
            UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex).grade);
        m_teamListPanel.LockPanel();
    }

    public void EvolutionExit()
    {
        TownScene.Instance.m_evolutionPanel.ClosePanel();
        m_teamListPanel.Refresh();
    }

    public void CombinationEnter()
    {
        m_combinationPanel.OpenPanel(m_selectUnitIndex);
        m_teamListPanel.LockPanel();
    }

    public void CombinationExit()
    {
        m_combinationPanel.ClosePanel();
        m_teamListPanel.Refresh();
    }

    public void StrengthenEnter()
    {
        m_strengthenPanel.OpenPanel(m_selectUnitIndex);
        m_teamListPanel.LockPanel();
    }

    public void StrengthenExit()
    {
        m_strengthenPanel.ClosePanel();
        m_teamListPanel.Refresh();
    }

    public void EnhanceEnter()
    {
        TownScene.Instance.m_enhancePanel.OpenPanel(m_enhaceExit, m_selectUnitIndex);
        m_teamListPanel.LockPanel();
    }

    public void EnhanceExit()
    {
        TownScene.Instance.m_enhancePanel.ClosePanel();
        m_teamListPanel.Refresh();
    }

    public void SkillEnter()
    {
        TownScene.Instance.m_skillPanel.OpenPanel(m_skillExit, m_selectUnitIndex);
        m_teamListPanel.LockPanel();
    }

    public void SkillExit()
    {
        TownScene.Instance.m_skillPanel.ClosePanel();
        m_teamListPanel.Refresh();
    }

    /// <summary>
    /// Handed to the info panel when the screen opens; always returns false.
    /// </summary>
    private bool IsPlayer()
    {
        return false;
    }

    /// <summary>
    /// Needs save data for the selected unit, as RebirthEnter does.
    /// </summary>
    public EnhanceSkillList GetEnhanceData()
    {
        return UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex).enhanceSkillList;
    }
}
