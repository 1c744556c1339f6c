using UnityEngine;
using System.Xml;

/// <summary>
/// The player's data, a component on the persistent manager object, so it lives across scenes. The
/// saved data is read into memory once, by FirstSettingAfterPlay when the player enters the town (or
/// a battle started on its own).
/// </summary>
public class UserInfo : MonoBehaviour
{
	static UserInfo instance;
	public static UserInfo Instance { get { return instance; } }

	public TeamData teamData = new TeamData();
	public InvenData invenData = new InvenData();
	public PlayerData playerData = new PlayerData();
	public QuestData questData = new QuestData();
	public ShopData shopData = new ShopData();
	public StageData stageData = new StageData();
	public DungeonData dungeonData = new DungeonData();
	public EnhanceRuneData enhanceRuneData = new EnhanceRuneData();
	public ArbeitData arbeitData = new ArbeitData();
	public AchivementData achivementData = new AchivementData();
	public OptionData optionData = new OptionData();

	// 광고 패널을 이번 실행에서 처음 열었는지.
	public bool _initAdvertise = false;

	bool m_syncSaveData = false;

	public bool enableInapp
	{
		get { return AndroidManager.Instance.initStore; }
	}

	public void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Reads every saved record into memory, creating the fresh-install defaults where nothing is
	/// saved, then starts the timers. The order matters: TeamData asks QuestData about the tutorial,
	/// rune repair reads TeamData's equips, and the timers pay out into inventory and stamina.
	/// </summary>
	public void FirstSettingAfterPlay()
	{
		questData.FirstSettingAfterPlay();
		playerData.FirstSettingAfterPlay();
		invenData.FirstSettingAfterPlay();
		teamData.FirstSettingAfterPlay();
		enhanceRuneData.FirstSettingAfterPlay();

		// 예전 연성 데이터를 룬으로 바꾸는 일회성 변환 (각자 완료 플래그로 한 번만 돈다).
		teamData.CheckTransEnhanceSystem();
		teamData.CheckTransTurnSpeedEnhanceSystem();
		teamData.CheckTransTurnSpeedEnhance2System();

		shopData.FirstSettingAfterPlay();
		stageData.FirstSettingAfterPlay();
		dungeonData.FirstSettingAfterPlay();
		arbeitData.FirstSettingAfterPlay();
		optionData.FirstSettingAfterPlay();

		TimerManager.Instance.FirstSettingAfterPlay();

		m_syncSaveData = true;
	}

	/// <summary>
	/// False until the saved data has been read; the timers wait for it.
	/// </summary>
	public bool IsSyncSaveData()
	{
		return m_syncSaveData;
	}

	/// <summary>
	/// Called when the stage map wakes in the town: what the last battle left behind (stage,
	/// difficulty, dungeon kind, result) is cleared for the next play.
	/// </summary>
	public void LoadCurrStage()
	{
		stageData.ResetCurrStageData();
	}

	// Account //

	/// <summary>
	/// Null while no account is linked.
	/// </summary>
	public string GetLinkAccount()
	{
		if (PlayerPrefs.HasKey("LinkAccount") == false)
			return null;

		return PlayerPrefs.GetString("LinkAccount");
	}

	public void SetLinkAccount(string account)
	{
		// ResetDataPanel puts back whatever was there, including no account.
		if (account == null)
		{
			PlayerPrefs.DeleteKey("LinkAccount");
			return;
		}

		PlayerPrefs.SetString("LinkAccount", account);
	}

	// Debug //

	/// <summary>
	/// Called right after the saves are wiped: the tutorial quests ("Tutorial..." quests) are
	/// recorded as finished, and the tutorial battles as cleared (without their battles or rewards),
	/// so the fresh game starts past them with Stage1 on the stage map.
	/// </summary>
	public void SetTutorialSkip()
	{
		foreach (QuestScript script in ScriptManager.Instance.GetQuestScriptList().Values)
		{
			if (script._questIndexName.StartsWith("Tutorial"))
				questData.RemoveQuest(script._questIndex);
		}
		for (int i = 1; i <= 5; i++)
		{
			stageData.CompleteStageAll("BattleBasic" + i, 0, 0, false);
		}

		m_syncSaveData = false;
	}

	/// <summary>
	/// Called right after the saves are wiped: the town reads a fresh install again, so the auto
	/// test plays the tutorial from its start.
	/// </summary>
	public void SetAutoTest()
	{
		m_syncSaveData = false;
	}

	// Google //

	/// <summary>
	/// Writes every saved record into the backup document, one element per data class.
	/// </summary>
	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		TimerManager.Instance.GoogleSaveData(ref doc, ref rootNode);
		playerData.GoogleSaveData(ref doc, ref rootNode);
		teamData.GoogleSaveData(ref doc, ref rootNode);
		invenData.GoogleSaveData(ref doc, ref rootNode);
		questData.GoogleSaveData(ref doc, ref rootNode);
		shopData.GoogleSaveData(ref doc, ref rootNode);
		stageData.GoogleSaveData(ref doc, ref rootNode);
		dungeonData.GoogleSaveData(ref doc, ref rootNode);
		enhanceRuneData.GoogleSaveData(ref doc, ref rootNode);
		arbeitData.GoogleSaveData(ref doc, ref rootNode);
		achivementData.GoogleSaveData(ref doc, ref rootNode);
	}

	/// <summary>
	/// Replaces the local saves with the backup. The timer goes first because it drops its stamina
	/// timer list, which TeamData then refills; PlayerData goes before TeamData, which recomputes the
	/// player's level cap. The memory is read again when the player enters the town.
	/// </summary>
	public void GoogleLoadData(XmlNode rootNode)
	{
		TimerManager.Instance.GoogleLoadData(rootNode);
		playerData.GoogleLoadData(rootNode);
		teamData.GoogleLoadData(rootNode);
		invenData.GoogleLoadData(rootNode);
		questData.GoogleLoadData(rootNode);
		shopData.GoogleLoadData(rootNode);
		stageData.GoogleLoadData(rootNode);
		dungeonData.GoogleLoadData(rootNode);
		enhanceRuneData.GoogleLoadData(rootNode);
		arbeitData.GoogleLoadData(rootNode);
		achivementData.GoogleLoadData(rootNode);

		m_syncSaveData = false;
	}
}
