using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Entrance of a stage in the town: the stage, the team to pick the entry from and the entry
/// slots. The entry is saved as it changes (the battle's DispositionPanel reads it), and StageStart
/// pays stamina and action points and brings up the battle.
/// </summary>
public class StageInfoPanel : GuiPanel
{
	static StageInfoPanel instance;
	public static StageInfoPanel Instance
	{
		get { return instance; }
	}

	// 저장된 엔트리 칸 수 (StageData.FirstSettingAfterPlay 가 만든다)
	const int MAX_ENTRY = 8;

	public StageScript m_stageScript;
	int[] m_entryList;

	List<StageTeamList> m_teamList = new List<StageTeamList>();
	List<StageEntryList> m_entrySlotList = new List<StageEntryList>();

	public CustomLabel m_stageNameLabel;
	public CustomLabel m_difficultLabel;
	public CustomLabel m_useStaminaLabel;
	public CustomLabel m_useActionPointLabel;

	public UIGrid m_teamListGrid;
	public UIGrid m_entryListGrid;
	public CustomButton m_startButton;

	public StageAutoBattlePanel m_autoBattlePanel;
	public StageFirstClearPanel m_firstClearPanel;
	public StageEnemyInfoPanel m_enemyInfoPanel;
	public StageRecoveryStaminaPanel m_recoveryStaminaPanel;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}

	public void OpenPanel(StageScript stageScript)
	{
		ShowPanel();

		m_stageScript = stageScript;
		m_entryList = UserInfo.Instance.stageData.LoadEntryList();

		m_stageNameLabel.SetText(stageScript._stageName);
		m_difficultLabel.SetTextIndex(ChanceManager.Instance.m_difficult.ToString());
		m_useStaminaLabel.SetTextArgument("{0}", stageScript._useStamina);
		m_useActionPointLabel.SetTextArgument("{0}", stageScript._useActionPoint);

		Util.RemoveGridChild(m_entryListGrid);
		m_entrySlotList.Clear();
		int maxEntry = GetMaxEntry(stageScript);
		for (int i = 0; i < maxEntry; i++)
		{
			StageEntryList entry = ResourceManager.Instance.ClonePrefab("StageEntryList").GetComponent<StageEntryList>();
			Util.AddGridChild(entry.gameObject, m_entryListGrid);
			m_entrySlotList.Add(entry);
		}
		m_entryListGrid.repositionNow = true;

		// 무한 수련은 기력 대신 남은 체력으로 고른다
		string teamListName = (stageScript._type == StageType.Endless) ? "StageTeamList2" : "StageTeamList";
		Util.RemoveGridChild(m_teamListGrid);
		m_teamList.Clear();
		List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();
		for (int i = 0; i < unitList.Count; i++)
		{
			StageTeamList teamList = ResourceManager.Instance.ClonePrefab(teamListName).GetComponent<StageTeamList>();
			Util.AddGridChild(teamList.gameObject, m_teamListGrid);
			m_teamList.Add(teamList);
			teamList.SetTeammateInfo(unitList[i]);
		}
		m_teamListGrid.repositionNow = true;

		Refresh();
	}

	/// <summary>
	/// Shows the entry and marks it in the team list. The stage starts only when every entered
	/// unit may fight.
	/// </summary>
	public void Refresh()
	{
		bool enableStart = true;
		for (int i = 0; i < m_entrySlotList.Count; i++)
		{
			StageEntryList entry = m_entrySlotList[i];
			if (m_entryList[i] == 0)
			{
				entry.Reset();
				continue;
			}

			entry.SetTeammateInfo(m_entryList[i]);
			StageTeamList teamList = GetTeamList(m_entryList[i]);
			bool enable = (teamList != null && teamList.IsEnaleBattle());
			entry.SetEnable(enable);
			enableStart = enableStart && enable;
		}

		for (int i = 0; i < m_teamList.Count; i++)
		{
			int entryIndex = System.Array.IndexOf(m_entryList, m_teamList[i].unitIndex);
			m_teamList[i].SetSelect(entryIndex >= 0 && entryIndex < m_entrySlotList.Count);
		}

		m_startButton.SetEnable(enableStart);
	}

	/// <summary>
	/// A team unit joins the first free slot, or leaves if it is in already. A unit short of
	/// stamina opens the stamina recovery instead.
	/// </summary>
	public void StageTeamListSelect(int unitIndex)
	{
		int entryIndex = System.Array.IndexOf(m_entryList, unitIndex);
		if (entryIndex >= 0 && entryIndex < m_entrySlotList.Count)
		{
			m_entryList[entryIndex] = 0;
		}
		else
		{
			StageTeamList teamList = GetTeamList(unitIndex);
			if (teamList.IsLackStamina())
			{
				m_recoveryStaminaPanel.OpenPanel(unitIndex);
				return;
			}

			int emptyIndex = System.Array.IndexOf(m_entryList, 0, 0, m_entrySlotList.Count);
			if (teamList.IsEnaleBattle() == false || emptyIndex < 0)
			{
				return;
			}

			// Saved past this stage's slots, it moves into them.
			if (entryIndex >= 0)
			{
				m_entryList[entryIndex] = 0;
			}
			m_entryList[emptyIndex] = unitIndex;
		}

		UserInfo.Instance.stageData.SaveEntryList(UserInfo.Instance.stageData.LoadLastEntryIndex(), m_entryList);
		Refresh();
	}

	public void StageEntryListSelect(int unitIndex)
	{
		int entryIndex = System.Array.IndexOf(m_entryList, unitIndex);
		if (entryIndex < 0)
		{
			return;
		}

		m_entryList[entryIndex] = 0;
		UserInfo.Instance.stageData.SaveEntryList(UserInfo.Instance.stageData.LoadLastEntryIndex(), m_entryList);
		Refresh();
	}

	StageTeamList GetTeamList(int unitIndex)
	{
		for (int i = 0; i < m_teamList.Count; i++)
		{
			if (m_teamList[i].unitIndex == unitIndex)
			{
				return m_teamList[i];
			}
		}
		return null;
	}

	// 시작 버튼
	public void StageStart()
	{
		StageStart(m_stageScript);
	}

	public void StageStart(StageScript script)
	{
		StartBattle(script);
	}

	public void AutoBattleEnter()
	{
		// The rule of BattleScene.BattleAuto: only a stage cleared with three stars at this difficulty.
		if (!UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex, ChanceManager.Instance.m_difficult))
		{
			PopupInfo.Instance.SetTextIndex("RequirePerfect");
			return;
		}
		m_autoBattlePanel.OpenPanel(m_stageScript._stageIndex);
	}

	public void FirstClearEnter()
	{
		m_firstClearPanel.OpenPanel(m_stageScript._stageIndex);
	}

	public void EnemyInfoEnter()
	{
		m_enemyInfoPanel.OpenPanel(m_stageScript._stageIndex);
	}

	/// <summary>
	/// Slots of the saved entry that go into battle: the stage's entry maximum, or all of them
	/// once its clear reward is received, as DispositionPanel places them.
	/// </summary>
	public static int GetMaxEntry(StageScript script)
	{
		if (UserInfo.Instance.stageData.IsRecieveClearReward(script._stageIndex, ChanceManager.Instance.m_difficult))
		{
			return MAX_ENTRY;
		}
		return System.Math.Min(script._maxEntry, MAX_ENTRY);
	}

	/// <summary>
	/// The player character and the saved entry that fight in the stage.
	/// </summary>
	public static List<int> GetEntryUnitList(StageScript script)
	{
		List<int> unitList = new List<int>();
		unitList.Add(UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex);

		int[] entryList = UserInfo.Instance.stageData.LoadEntryList();
		int maxEntry = GetMaxEntry(script);
		for (int i = 0; i < maxEntry && i < entryList.Length; i++)
		{
			if (entryList[i] == 0 || UserInfo.Instance.teamData.GetTeamMateByUnitIndex(entryList[i]) == null)
			{
				continue;
			}
			unitList.Add(entryList[i]);
		}
		return unitList;
	}

	/// <summary>
	/// Refused with a notice when a unit is short of stamina or the player of action points;
	/// otherwise both are paid and the battle loads. Endless training is entered on health, not
	/// stamina.
	/// </summary>
	public static bool StartBattle(StageScript script)
	{
		List<int> unitList = GetEntryUnitList(script);
		bool useStamina = (script._type != StageType.Endless);

		if (useStamina)
		{
			for (int i = 0; i < unitList.Count; i++)
			{
				if (UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitList[i]).currStamina < script._useStamina)
				{
					PopupInfo.Instance.SetTextIndex("LackStamina");
					return false;
				}
			}
		}

		if (UserInfo.Instance.invenData.actionPoint < script._useActionPoint)
		{
			PopupInfo.Instance.SetTextIndex("LackAssets");
			return false;
		}

		if (useStamina)
		{
			for (int i = 0; i < unitList.Count; i++)
			{
				UserInfo.Instance.teamData.UseStamina(unitList[i], script._useStamina);
			}
		}
		UserInfo.Instance.invenData.ChangeActionPoint(-script._useActionPoint);
		UserInfo.Instance.playerData.EnterStage(script._stageIndex, ChanceManager.Instance.m_difficult);

		StageData stageData = UserInfo.Instance.stageData;
		stageData.stageScript = script;
		// GameInfoPanel adds to these during the battle.
		stageData.attackDefenceScore = 0;
		stageData.killDeadScore = 0;

		if (stageData.endlessTraining)
		{
			UserInfo.Instance.dungeonData.StartEndlessDungeon();
		}
		if (stageData.mystStageArrayIndex != -1)
		{
			UserInfo.Instance.dungeonData.StartMystDungeon(stageData.mystStageArrayIndex);
		}
		if (stageData.eventDungeonIndex != -1)
		{
			UserInfo.Instance.dungeonData.StartEventDungeon(stageData.eventDungeonIndex);
		}

		ResourceManager.Instance.ClonePrefab("Loading");
		Loading.Instance.loadingScene = "BattleScene";
		return true;
	}
}
