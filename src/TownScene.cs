using UnityEngine;

/// <summary>
/// The town scene. It syncs the save data when the game comes here first, before the town's parts
/// (quests, achievements, stages) wake, and then asks about quests saved as done twice; back from a
/// battle, it lets a Masu dungeon open. It starts the town music and holds the town's panels.
/// </summary>
public class TownScene : FFMonoBehaviour
{
	static TownScene instance;
	public static TownScene Instance
	{
		get { return instance; }
	}

	// Panels that other screens open through TownScene.
	public TeammatePanel				m_teamManager;
	public UnitInfoPanel				m_infoPanel;
	public InvenPanel					m_invenPanel;
	public MasuPanel					m_masuPanel;
	public ArbeitPanel					m_arbeitPanel;
	public AdvertisingPanel				m_advertisingPanel;
	public RebirthPanel					m_rebirthPanel;
	public EvolutionPanel				m_evolutionPanel;
	public EnhancePanel					m_enhancePanel;
	public SkillPanel					m_skillPanel;
	public SkillLearnPanel				m_skillLearnPanel;
	public LearnSkillConfirmPanel		m_learnSkillConfirmPanel;
	public RemoveSkillConfirmPanel		m_removeSkillConfirmPanel;
	public StrengthenSkillConfirmPanel	m_skillStrengthenConfirmPanel;
	public InputBoxPanel				m_inputPanel;
	public QuestRewardPanel				m_rewardPanel;
	public StageInfoPanel				m_stageInfoPanel;
	public StageDifficultPanel			m_stageDifficultPanel;
	public StageCleanupRewardPanel		m_cleanupPanel;

	// The rest of the town: the menus its buttons open, and the managers of its quests,
	// achievements and stages.
	public StageManager					m_stageManager;
	public LobbyCamera					m_lobbyCamera;
	public PlayerPanel					m_playerPanel;
	public ShopPanel					m_shopPanel;
	public QuestPanel					m_questPanel;
	public AchivementPanel				m_achivementPanel;
	public AchivementManager			m_achivementManager;
	public QuestManager					m_questManager;
	public LaboratoryPanel				m_laboratoryPanel;
	public EmergencyNoticePanel			m_emergencyNoticePanel;
	public TrainingPanel				m_trainingPanel;
	public AssetsPanel					m_assetsPanel;
	public AssetsDetailPanel			m_assetsDetailPanel;
	public OptionPanel					m_optionPanel;
	public TalkDialog					m_talkDialog;
	public DuplicateQuestPanel			m_duplicateQuestPanel;

	public override void Awake()
	{
		base.Awake();
		instance = this;

		UICamera.mainCamera.orthographicSize = Util.GetResolutionValue();

		// Coming from the login screen the save data is not read yet; after a battle it is.
		if (UserInfo.Instance.IsSyncSaveData() == false)
		{
			UserInfo.Instance.FirstSettingAfterPlay();
			// Quests the save lists as done more than once are settled first.
			if (UserInfo.Instance.questData.m_duplicateQuestReward.Count > 0)
			{
				m_duplicateQuestPanel.OpenPanel();
			}
		}
		else
		{
			// Back from a battle, whose difficulty holds until the stages wake: a Masu dungeon may open.
			UserInfo.Instance.dungeonData.OpenMasuDungeon(true);
		}

		SoundManager.Instance.PlayTownBgmRandom();
	}

	// The stage map is built once its manager is awake (a stage finds the next one through StageManager.Instance).
	public void Start()
	{
		m_stageManager.SettingStage();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}
}
