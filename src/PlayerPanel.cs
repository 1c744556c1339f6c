/*
 * Singleton hub for the player's own unit in town. OpenPanel shows the shared info panel with an
 * IsPlayer delegate and opens the main menu. Each enter method opens a TownScene sub-panel with an
 * exit delegate built in Awake and locks the main menu while that sub-panel is open. Each exit
 * callback closes its sub-panel and refreshes or reopens the menu. Refresh redraws the title, the
 * character and the rebirth button from teamData.
 */
using UnityEngine;

public class PlayerPanel : GuiPanel {
	private static PlayerPanel instance;

	public PlayerMainPanel m_mainMenuPanel = null;
	public PlayerChallangeNewJobPanel m_newJobPanel = null;
	public CustomLabel m_titleLabel = null;


	public CustomButton m_rebirthButton = null;

	public UIGrid m_buttonList = null;

	private DelegateIsPlayer m_isPlayer = null;
	private DelegateEnhanceExit m_enhaceExit = null;
	private DelegateEvolutionExit m_evolutionExit = null;
	private DelegateRebirthExit m_rebirthExit = null;
	private DelegateSkillExit m_skillExit = null;

    public PlayerPanel()
    {
    }
	public static PlayerPanel Instance { get { return instance; } }

    /// <summary>
    /// Only the first instance becomes the singleton and builds the delegates. A later instance
    /// returns early and keeps its delegates null.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

		if (instance != null) {
			return;
		}

		instance = this;

		// The delegates are created once and reused, so the sub-panels receive the same callback
		// object every time they open.
		m_isPlayer = new DelegateIsPlayer(IsPlayer);
		m_enhaceExit = new DelegateEnhanceExit(EnhanceExit);
		m_evolutionExit = new DelegateEvolutionExit(EvolutionExit);
		m_rebirthExit = new DelegateRebirthExit(RebirthExit);
		m_skillExit = new DelegateSkillExit(SkillExit);

    }

	public void OpenPanel() {

		ShowPanel();

		TownScene.Instance.m_infoPanel.OpenPanel(m_isPlayer);


		m_mainMenuPanel.OpenPanel();

		Refresh();

	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();

		TownScene.Instance.m_infoPanel.ClosePanel();
	}

	/// <summary>
	/// Reads the player's save data and script on every call, so the view reflects changes made by
	/// the sub-panels.
	/// </summary>
	public void Refresh() {


		UnitSaveData playerUnitData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		UnitScript playerUnitScript = ScriptManager.Instance.GetUnitScript(playerUnitData.unitIndex);

		m_titleLabel.SetTextScriptArgument(UserInfo.Instance.playerData.playerName);

       
		TownScene.Instance.m_infoPanel.SetCharacter(playerUnitData.unitIndex);

        m_mainMenuPanel.Refresh();

		// Rebirth is offered only when grade has reached maxGrade, level has reached the max
		// level, and maxGrade is still below the unit's potential grade. For example, at grade 3
		// with maxGrade 3, max level and potential 5 the button shows; with potential 3 it is
		// hidden.
		if (playerUnitData.grade >= playerUnitData.maxGrade && playerUnitData.level >= Util.GetMaxLevel(playerUnitData)

             && playerUnitData.maxGrade < playerUnitScript._potentialGrade) {
			m_rebirthButton.SetActive(true);
		}
		else {
			m_rebirthButton.SetActive(false);
		}

		m_buttonList.repositionNow = true;
	}



	public void PlayerExit() {
		ClosePanel();
	}

	private void PlayerEnhanceEnter() {

			TownScene.Instance.m_enhancePanel.OpenPanel(m_enhaceExit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);

			m_mainMenuPanel.LockPanel();

	}

	private void EnhanceExit() {

		TownScene.Instance.m_enhancePanel.ClosePanel();
		m_mainMenuPanel.Refresh();
	}

	private void SkillEnter() {
		TownScene.Instance.m_skillPanel.OpenPanel (m_skillExit ,UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);		
		m_mainMenuPanel.LockPanel ();
	}

	private void SkillExit() {
		TownScene.Instance.m_skillPanel.ClosePanel ();

		m_mainMenuPanel.OpenPanel ();
	}

	/// <summary>
	/// Level is checked before grade, so an under-levelled unit gets the max-level message even
	/// when its grade is also full.
	/// </summary>
	private void PlayerEvolutionEnter() {

		UnitSaveData teamSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();

		if (teamSaveData.level < Util.GetMaxLevel(teamSaveData)) {
			PopupInfo.Instance.SetTextIndex("EvolutionMaxLevel");
			return ;
		}
		if (teamSaveData.grade >= teamSaveData.maxGrade) {
			PopupInfo.Instance.SetTextIndex("EvolutionMax");
			return ;
		}

	
			// The evolution panel opens only after both checks pass, and the main menu stays
			// locked until EvolutionExit.
			TownScene.Instance.m_evolutionPanel.OpenPanel(m_evolutionExit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex, UserInfo.Instance.teamData.GetPlayerUnitSaveData().grade);
		m_mainMenuPanel.LockPanel();
	
	}

	private void EvolutionExit() {

		TownScene.Instance.m_evolutionPanel.ClosePanel();
		m_mainMenuPanel.Refresh();
	}

	private void PlayerRebirthEnter() {


		UnitSaveData teamSaveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();

		TownScene.Instance.m_rebirthPanel.OpenPanel(m_rebirthExit, teamSaveData.unitIndex, teamSaveData.grade);
		m_mainMenuPanel.LockPanel();

	}

	/// <summary>
	/// Refresh runs first so the title and the rebirth button reflect the grade after DoRebirth,
	/// before the rebirth panel closes and the menu is rebuilt.
	/// </summary>
	private void RebirthExit() {

		Refresh();

		TownScene.Instance.m_rebirthPanel.ClosePanel();
		m_mainMenuPanel.Refresh();
	}


	/// <summary>
	/// Passed to the info panel to mark that it is showing the player's own unit.
	/// </summary>
	private bool IsPlayer() {
		return true;
	}

	public EnhanceSkillList GetEnhanceData() {
		return UserInfo.Instance.teamData.GetPlayerUnitSaveData().enhanceSkillList;
	}

	/// <summary>
	/// Only CompleteInputPanel triggers a redraw. Every other message is ignored.
	/// </summary>
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.CompleteInputPanel) {
			return ;
		}

		Refresh();
	}
}
