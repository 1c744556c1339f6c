using UnityEngine;

/// <summary>
/// Unit info shared by the player and teammate screens: the card, name and level of the selected
/// unit, with its stat details and large picture on request.
/// </summary>
public class UnitInfoPanel : GuiPanel
{
	public CardInfo m_cardInfo;
	public CustomLabel m_nameLabel;
	public CustomLabel m_levelLabel;

	public DetailStatusPanel m_detailStatusPanel;
	public BigImagePanel m_bigImagePanel;

	DelegateIsPlayer m_isPlayer;
	int m_unitIndex;
	int m_grade;

	public void OpenPanel(DelegateIsPlayer isPlayer)
	{
		ShowPanel();
		m_isPlayer = isPlayer;
	}

	/// <summary>
	/// A unit not on the team (a locked roster entry) shows its script's start level and grade.
	/// </summary>
	public void SetCharacter(int unitIndex)
	{
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
		int level = unitScript._startLevel;
		m_grade = unitScript._startGrade;

		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
		if (unitSaveData != null)
		{
			level = unitSaveData.level;
			m_grade = unitSaveData.grade;
		}
		m_unitIndex = unitIndex;

		// The player's own unit goes by the name the player chose. A screen refreshes it before its first opening too.
		if (m_isPlayer != null && m_isPlayer())
		{
			m_nameLabel.SetText(UserInfo.Instance.playerData.playerName);
		}
		else
		{
			m_nameLabel.SetText(unitScript._unitName);
		}
		m_levelLabel.SetTextArgument("Lv {0}", level);

		m_cardInfo.SetCard(unitScript, m_grade);
	}

	public void DetailStatInfoEnter()
	{
		m_detailStatusPanel.OpenPanel(m_unitIndex);
	}

	public void BigImageEnter()
	{
		m_bigImagePanel.OpenPanel(m_unitIndex, m_grade);
	}
}
