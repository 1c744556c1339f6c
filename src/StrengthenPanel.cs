/*
 * Unit level-up panel. RefreshInfo reads the selected teammate's save data and that level's
 * LevelExpTable and shows the current and next stats. It shows the soul cost (_unitExp) and the
 * gold cost (_unitExp × 2.5 through Util.Lower), colouring each cost red when unaffordable. The
 * button is enabled only when both costs are affordable and the unit is below both the player
 * level cap and its own max level. LevelUp pays those costs, levels the unit, refreshes and
 * broadcasts a UnitLevelUp event.
 */
using UnityEngine;

public class StrengthenPanel : GuiPanel
{
	int m_selectUnitIndex = 0;

	public CustomLabel m_prevLevelLabel;
	public MainStatusInfoPanel m_prevStatInfo;

	public CustomLabel m_nextLevelLabel;
	public MainStatusInfoPanel m_nextStatInfo;

	public CustomLabel m_requireSoulLabel;
	public CustomLabel m_requireGoldLabel;
	public CustomLabel m_lackAssetsLabel;
    public CustomLabel m_limitPlayerLevelLabel;
    
    public UIPanel m_nextPanel;

	public CustomButton m_levelUpButton;

    /// <summary>
    /// Gold multiplier applied to the soul cost: for example, _unitExp 101 gives 101 × 2.5 = 252.5,
    /// which Util.Lower turns into the gold cost shown and charged.
    /// </summary>
    float m_requireLevelupGold = 2.5f;
    
	public void OpenPanel(int unitIndex)
	{
		ShowPanel();
		m_selectUnitIndex = unitIndex;
		RefreshInfo();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void RefreshInfo()
	{
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
		m_prevLevelLabel.SetTextArgument("{0}", unitSaveData.level);
		m_prevStatInfo.SetStat(m_selectUnitIndex);

        // The button and lack label are reset first, and the later checks can only disable, so any
        // failing condition wins.
        m_levelUpButton.SetEnable(true);
        m_lackAssetsLabel.gameObject.SetActive(false);
		
		LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(unitSaveData.level);
		m_requireSoulLabel.SetTextScriptArgument(levelExpTable._unitExp);
        int requireGoldValue = Util.Lower(levelExpTable._unitExp * m_requireLevelupGold);
		m_requireGoldLabel.SetTextScriptArgument(requireGoldValue);

		bool isLackAssets = false;
		if (UserInfo.Instance.invenData.soul < levelExpTable._unitExp)
		{
			isLackAssets = true;
			m_requireSoulLabel.m_text.color = Color.red;
		}
		else
		{
			m_requireSoulLabel.m_text.color = Color.white;
		}
		if (UserInfo.Instance.invenData.gold < requireGoldValue)
		{
			isLackAssets = true;
			m_requireGoldLabel.m_text.color = Color.red;
		}
		else
		{
			m_requireGoldLabel.m_text.color = Color.white;
		}
        
        // At the player level cap the cap message replaces the lack-of-assets message, even if the
        // costs are also unaffordable.
        if (unitSaveData.level >= UserInfo.Instance.playerData.maxPlayerLevel)
        {
            m_limitPlayerLevelLabel.SetActive(true);
            m_limitPlayerLevelLabel.SetTextScriptArgument(UserInfo.Instance.playerData.maxPlayerLevel);
            m_levelUpButton.SetEnable(false);
        }
        else
        {
            m_limitPlayerLevelLabel.SetActive(false);

            if (isLackAssets)
            {
                m_lackAssetsLabel.gameObject.SetActive(true);
                m_levelUpButton.SetEnable(false);
            }
        }

        // At the unit's max level the next-level preview is hidden; otherwise it shows the stats
        // for level + 1.
        if (Util.GetMaxLevel(unitSaveData) == unitSaveData.level)
        {
            m_levelUpButton.SetEnable(false);
            m_nextPanel.gameObject.SetActive(false);
        }
        else
        {
            m_nextPanel.gameObject.SetActive(true);
            m_nextLevelLabel.SetTextArgument("{0}", unitSaveData.level+1);
            m_nextStatInfo.SetNextStat(m_selectUnitIndex);
        }
    }

	public void LevelUp()
	{
        UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
        LevelExpTable levelExpTable = ScriptManager.Instance.GetLevelExpTable(unitSaveData.level);
        
        // Costs are computed from the level before LevelUp, so the charge matches the cost
        // RefreshInfo displayed.
        UserInfo.Instance.invenData.ChangeGold(-Util.Lower(levelExpTable._unitExp * m_requireLevelupGold));
        UserInfo.Instance.invenData.ChangeSoul(-levelExpTable._unitExp);
		UserInfo.Instance.teamData.LevelUp(m_selectUnitIndex);
        SoundManager.Instance.PlayActionSound("LevelUp");
        // RefreshInfo runs again so the costs and buttons reflect the new level and the remaining
        // assets.
        RefreshInfo();
		TownScene.Instance.m_infoPanel.SetCharacter(m_selectUnitIndex);

        // The event carries the unit index and unitSaveData.level as read at this point.
        object[] parameters = new object[2];
        parameters[0] = unitSaveData.unitIndex;
        parameters[1] = unitSaveData.level;
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.UnitLevelUp, parameters);
    }
}
