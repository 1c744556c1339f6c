/*
 * Diagnostic panel that reports on the saved data. OpenPanel clears the text and runs Check, which
 * prints the bought-crystal count and then checks player, team, stage and inventory data in that
 * order. Every message is appended through AddMessage, so the label shows a growing log. Each
 * section stops early with a fixed note if its list failed to load; otherwise it reports every
 * index whose entry loads as null, named from its script data.
 */
using UnityEngine;

public class CheckSaveFilePanel : GuiPanel {

	public CustomLabel m_checkLabel;

	public string m_checkString = string.Empty;

	public void OpenPanel()
	{
		ShowPanel();
		// The text is reset before Check so that reopening the panel does not append to the
		// previous run's report.
		m_checkString = string.Empty;
		m_checkLabel.SetText(m_checkString);
		Check();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void Check()
	{
		AddMessage(string.Format("BuyCrystal : {0}\n", UserInfo.Instance.playerData.GetBuyCrystal()));
		CheckPlayerData();
		CheckTeamData();
		CheckStageData();
		CheckInvenData();
	}

	void CheckPlayerData()
	{
		AddMessage("CheckPlayerData\n");

		PlayerSaveData playerSaveData = UserInfo.Instance.playerData.LoadPlayerData();
		if (playerSaveData == null)
		{
			AddMessage("PlayerData is null!");
			AddMessage("해당 사항은 복구가 불가능 합니다.");
			// Returning skips only this section; Check still runs the later sections.
			return;
		}
		AddMessage("PlayerData Check Complete\n");
	}

	void CheckTeamData()
	{
		AddMessage("CheckTeamData\n");

		// The unit list and then the player unit list are each checked against LoadUnitData; a
		// null entry means the list names an index that has no saved unit.
		System.Collections.Generic.List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();
		if (unitList == null)
		{
			AddMessage("unitList is null!");
			AddMessage("해당 사항은 복구가 불가능 합니다.");
			return;
		}
		for (int i = 0; i < unitList.Count; ++i)
		{
			UnitSaveData unitData = UserInfo.Instance.teamData.LoadUnitData(unitList[i]);
			if (unitData == null)
			{
				UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitList[i]);
				AddMessage(string.Format("Unit {0} is null! UnitList와 Unit 정보가 일치 하지 않습니다.\n", unitScript._unitName));
			}
		}

		System.Collections.Generic.List<int> playerList = UserInfo.Instance.teamData.LoadPlayerUnitList();
		if (playerList == null)
		{
			AddMessage("PlayerList is null!");
			AddMessage("해당 사항은 복구가 불가능 합니다.");
			// A null player list ends the team section here, so the team completion message is not
			// printed.
			return;
		}

		for (int i = 0; i < playerList.Count; ++i)
		{
			UnitSaveData unitData = UserInfo.Instance.teamData.LoadUnitData(playerList[i]);
			if (unitData == null)
			{
				UnitScript unitScript = ScriptManager.Instance.GetUnitScript(playerList[i]);
				AddMessage(string.Format("Unit {0} is null! UnitList와 Unit 정보가 일치 하지 않습니다.\n", unitScript._unitName));
			}
		}

		AddMessage("TeamDataCheckComplete\n");
	}

	void CheckStageData()
	{
		AddMessage("CheckStageData\n");

		System.Collections.Generic.List<int> stageList = UserInfo.Instance.stageData.LoadCompleteStageList();
		if (stageList == null)
		{
			AddMessage("StageList is null!");
			AddMessage("해당 사항은 복구가 불가능 합니다.");
			return;
		}
		for (int i = 0; i < stageList.Count; ++i)
		{
			CompleteStageSaveData stageData = UserInfo.Instance.stageData.LoadCompleteStageData(stageList[i]);
			if (stageData == null)
			{
				StageScript stageScript = ScriptManager.Instance.GetStageScript(stageList[i]);
				AddMessage(string.Format("Stage {0} is null! StageList와 Stage 정보가 일치 하지 않습니다.\n", stageScript._stageName));
			}
		}

		AddMessage("StageDataCheckComplete\n");
	}

	void CheckInvenData()
	{
		AddMessage("CheckInvenData\n");

		System.Collections.Generic.List<int> invenList = UserInfo.Instance.invenData.LoadInvenList();
		if (invenList == null)
		{
			AddMessage("invenList is null!");
			AddMessage("해당 사항은 복구가 불가능 합니다.");
			return;
		}
		for (int i = 0; i < invenList.Count; ++i)
		{
			InvenSaveData invenData = UserInfo.Instance.invenData.LoadInvenData(invenList[i]);
			if (invenData == null)
			{
				ItemScript itemScript = ScriptManager.Instance.GetItemScript(invenList[i]);
				AddMessage(string.Format("Unit {0} is null! UnitList와 Unit 정보가 일치 하지 않습니다.\n", itemScript._itemName));
			}
		}

		AddMessage("ItemDataCheckComplete\n");
	}

	void AddMessage(string message)
	{
		// The label is refreshed after each append, so it always shows everything logged so far as
		// one string.
		m_checkString += message;
		m_checkLabel.SetText(m_checkString);
	}
}
