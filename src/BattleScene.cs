/*
 * Runs one battle scene as a singleton Unity component. Awake builds seven game-state components
 * and the battle managers, and Start picks the stage and enters WaitReady. Each frame, Update
 * drives the current state, and only during Play does it go on to unit spawning, quest flow,
 * objects and the turn list. After that it checks end conditions and reserved auto battle. Turns
 * pass through StartTurn, then the StartTurn message into ProcessStartTurn, and then EndTurn.
 * m_turnUnit is shared state that the click, confirm and auto-battle paths read.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleScene : FFMonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before this scene wakes and after
	/// it is destroyed.
	/// </summary>
	private static BattleScene instance = null;
	public static BattleScene Instance
	{
		get{return instance;}
	}

	public List<GameEndCondition> m_victoryConditionList = new List<GameEndCondition>();
	public List<GameEndCondition> m_loseConditionList    = new List<GameEndCondition>();
	
	public BattleFlowManager m_battleFlowManager = new BattleFlowManager();

	public bool m_deadTurnUnit;
	public GameInfoPanel m_gameInfoPanel;
	public DispositionPanel m_dispositionPanel;
	
	/// <summary>
	/// Cursors for sequential spawn slots: a GenInfo with _genIndex -1 takes the slot at the
	/// cursor, then advances it. ENEMYNPC spawns share m_useNpcGen with NPC spawns, so both teams
	/// draw from one sequence of NPC slots.
	/// </summary>
	private int m_usePlayerGen = 0;
	private int m_useNpcGen    = 0;
	private int m_useEnemyGen  = 0;
	private Unit m_turnUnit;
	private LineEffect m_lineEffect;
	public bool m_aiLog = false;
	private const int MAX_GAMESTATE = 8;
	
	public CustomButton m_turnEndButton;
	public CustomButton m_communityButton;
	public GameInputManager m_inputManager;
	private GameStateMachine m_currState;
	private GameStateMachine m_prevState;
	/// <summary>
	/// Indexed by (int)GameState, so each registered GameState must cast to a value below
	/// MAX_GAMESTATE. Awake fills seven of the eight slots.
	/// </summary>
	private GameStateMachine[] m_states = new GameStateMachine[MAX_GAMESTATE];

	public OnOffCustomButton m_autoBattleButton;

	public BattleInfoPanel m_battleInfo;
	public TurnListManager m_turnListManager;
	
	public FingerPanel m_fingerPanel;
	public ResultPanel m_resultPanel;
	public EndConditionPanel m_endConditionPanel;
	public RewardMessageBox m_rewardPanel;

	public UISprite m_background;
	public GameObject m_map;
	public NotUseButtonPanel m_notUsePanel;
	public UIPanel m_autoBattleExplain;
	
	public TalkDialog m_talkDialog;
	public SelectButtonPanel m_selectButtonPanel;
	public OptionPanel m_optionPanel;
	public ConfirmBattleEndPanel m_confirmBattleEndPanel;
	public GameObject m_unitObjectArray;
	public Transform m_wayPointObject;

	public List<Unit> m_deadUnitList = new List<Unit>();

	public TurnEndChecker m_turnEndChecker = new TurnEndChecker();

	public BattleScene()
	{
	}
	public override void Awake()
	{
		base.Awake();
		// Set before anything else, so components added below can reach the scene through Instance
		// during their own setup.
		instance = this;
		UICamera.mainCamera.orthographicSize = Util.GetResolutionValue();
		#region GameState 컨트롤러 추가 부분
		GameStateMachine gameState = null;
		
		//waitReady 컨트롤러 추가
		gameState = base.gameObject.AddComponent<WaitReadyState>();
		gameState.Init(GameState.WaitReady);
		m_states[(int)GameState.WaitReady] = gameState;

		//ShowEndCondition 컨트롤러 추가
		gameState = base.gameObject.AddComponent<ShowEndConditionState>();
		gameState.Init(GameState.ShowEndCondition);
		m_states[(int)GameState.ShowEndCondition] = gameState;

		//배치 컨트롤러 추가
		gameState = base.gameObject.AddComponent<DispositionState>();
		gameState.Init(GameState.Disposition);
		m_states[(int)GameState.Disposition] = gameState;
		
		//시작 컨트롤러 추가
		gameState = base.gameObject.AddComponent<PlayState>();
		gameState.Init(GameState.Play);
		m_states[(int)GameState.Play] = gameState;
		
		//결과 창 뜨기 전 컨트롤러 추가
		gameState = base.gameObject.AddComponent<ResultReadyState>();
		gameState.Init(GameState.ResultReady);
		m_states[(int)GameState.ResultReady] = gameState;
		
		//결과 창 컨트롤러 추가
		gameState = base.gameObject.AddComponent<ResultState>();
		gameState.Init(GameState.Result);
		m_states[(int)GameState.Result] = gameState;

		//보상 창 컨트롤러 추가
		gameState = base.gameObject.AddComponent<RewardState>();
		gameState.Init(GameState.Reward);
		m_states[(int)GameState.Reward] = gameState;
		#endregion

		// Runs the first-time user setup when save data is not synced, before the managers that
		// read user data are added.
		if(UserInfo.Instance.IsSyncSaveData() == false)
		{
			UserInfo.Instance.FirstSettingAfterPlay();
		}
		
		//기본세팅
		base.gameObject.AddComponent<ObjectManager>();
		base.gameObject.AddComponent<SkillManager>();
		base.gameObject.AddComponent<SkillDirectionManager>();
		base.gameObject.AddComponent<TileManager>();
		base.gameObject.AddComponent<ShaderManager>();
		m_inputManager = base.gameObject.AddComponent<GameInputManager>();

		//선 그릴 때 사용하는 선정보 및 시야 보정을 위한 선 정보
		ResourceManager.Instance.LoadPrefabFloder("Prefabs/BattlePrefab");
		// The BattlePrefab folder must be loaded first, because ClonePrefab looks up "LineEffect"
		// among the loaded prefabs.
		GameObject lineObj = ResourceManager.Instance.ClonePrefab("LineEffect", Vector3.zero);
		m_lineEffect = lineObj.GetComponent<LineEffect>();

		m_talkDialog.SetActive(true);
		m_selectButtonPanel.SetActive(true);
	}

	public void Start()
	{
		// With no stage script chosen, falls back to a fixed stage at the OhMyGod difficulty so
		// the scene can still run.
		if(UserInfo.Instance.stageData.stageScript == null)
		{
			ChanceManager.Instance.m_difficult = StageDifficult.OhMyGod;
			UserInfo.Instance.stageData.stageScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("MasuDungeon1"));
		}
		m_battleFlowManager.Init(UserInfo.Instance.stageData.stageScript._stageIndex);
		BattleCamera.Instance.SetPos(m_map.transform.position);
		
		//타이틀 보고 바로 넘어 올 경우 연출이 필요
		Instance.SetState(GameState.WaitReady);
		m_autoBattleButton.SetEnable(false);
		// The community button is shown only when the language index is Korean.
		if(ScriptManager.Instance.languageIndex == LanguageIndex.Korean)
		{
			m_communityButton.SetActive(true);
		}
		else
		{
			m_communityButton.SetActive(false);
		}
		
		// Auto battle is switched on up front when the stage asks for it or an auto-test run is
		// active. reserveAutoBattle then defers the actual handoff to CheckAutoBattle.
		if(UserInfo.Instance.stageData.autoBattleSystem == true || AutoTestManager.Instance)
		{
			m_autoBattleExplain.gameObject.SetActive(true);
			m_autoBattleButton.onOff = true;
			reserveAutoBattle = true;
		}
		m_turnEndButton.SetEnable(false);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		if(SoundManager.Instance)
		{
			SoundManager.Instance.StopBattleBgm();
		}

		if(m_inputManager != null)
		{
			Destroy(m_inputManager.gameObject);
		}
		if(m_lineEffect != null)
		{
			Destroy(m_lineEffect.gameObject);
		}
		// Also unlocks the back function; without this it would stay locked after the battle is
		// gone.
		instance = null;
		FFMonoBehaviourManager.Instance.lockBackFunction = false;
	}
	
	/// <summary>
	/// Each early return stops the whole frame. It stops while a Loading object exists, before the
	/// first SetState, and while paused.
	/// </summary>
	void Update()
	{
		//Resource 로딩 중이면 리턴
		if(Loading.Instance != null)
		{
			return;
		}
		
		if(null == m_currState)
		{
			return;
		}

		//Pause 상태면 리턴
		if(pauseGame == true)
		{
			return;
		}
		
		m_currState.UpdateFrame();
		// Outside Play, only the current state's own frame runs, and no units, turns or end checks
		// update.
		if(IsCurrState(GameState.Play) == false)
		{
			return;
		}
		
		//GenManager 부터 처리 후
		GenManager.Instance.UpdateFrame();
		// While spawning is active the frame stops here, so tiles and units are not processed
		// mid-spawn.
		if(GenManager.Instance.IsActiveGenManager() == true)
		{
			//캐릭터가 이동된 TileManager 를 처리하기 전에 리턴되게 처리
			return;
		}

		//퀘스트 체크
		m_battleFlowManager.UpdateFrame();
		// A quest step that halts processing freezes objects, turns and end checks until the flow
		// manager releases it.
		if(IsProcessWaitByQuest() == true)
		{
			return;
		}

		ObjectManager.Instance.UpdateFrame();
		m_turnListManager.UpdateFrame();

		//업데이트가 다 끝난 후 실행시켜야 하는 것들
		AfterUpdateFrame();
	}
	
	/// <summary>
	/// The order matters: objects settle and the turn-end check runs before victory and loss are
	/// evaluated, and auto battle is tried last.
	/// </summary>
	public void AfterUpdateFrame()
	{
		ObjectManager.Instance.AfterUpdateFrame();
		m_turnEndChecker.Process();
		CheckEndGame();
		CheckAutoBattle();
	}

	/// <summary>
	/// Victory is checked before loss, and the first met condition ends the check, so EndBattle runs
	/// at most once per call and a victory takes precedence over a loss in the same frame.
	/// </summary>
	public void CheckEndGame()
	{	
		for(int i = 0; i < m_victoryConditionList.Count; i++)
		{
			if(m_victoryConditionList[i].IsSatisfyCondition() == true)
			{
				EndBattle(true);
				return;
			}
		}
		for(int i = 0; i < m_loseConditionList.Count; i++)
		{
			if(m_loseConditionList[i].IsSatisfyCondition() == true)
			{
				EndBattle(false);
				return;
			}
		}
	}

	/// <summary>
	/// Tries each team in turn. Every helper returns null unless the GenInfo team matches, so at
	/// most one unit is created, and the result is null when the team is none of the four.
	/// </summary>
	public Unit SettingGenUnit(GenInfo info)
	{
		Unit unit = null;
		unit = SettingPlayerUnit(info);
		if(unit != null)
		{
			return unit;
		}
		unit = SettingNpcUnit(info);
		if(unit != null)
		{
			return unit;
		}
		unit = SettingEnemyNpcUnit(info);
		if(unit != null)
		{
			return unit;
		}
		unit = SettingEnemyUnit(info);
		if(unit != null)
		{
			return unit;
		}
		return null;
	}
	
	private Unit SettingPlayerUnit(GenInfo info)
	{
		if(info._teamIndex != TeamIndex.PLAYER)
		{
			return null;
		}
		Tile tile = null;
		// -1 takes the next sequential player slot, 999 a random player slot, and any other value
		// that exact slot. For example, two -1 spawns use slots 0 and 1.
		if(info._genIndex == -1)
		{
			tile = TileManager.Instance.GetPlayerGen(m_usePlayerGen);
			++m_usePlayerGen;
		}
		else if(info._genIndex == 999)
		{
			tile = TileManager.Instance.GetRandomPlayerGen();
		}
		else
		{
			tile = TileManager.Instance.GetPlayerGen(info._genIndex);
		}
		Unit unit = ObjectManager.Instance.AddUnit(info, tile);
		// The spawn effect is placed at the new unit's model position; NPC units use the same
		// "PlayerGen" effect.
		ResourceManager.Instance.ClonePrefab("PlayerGen", unit.modelPos);
		return unit;
	}

	private Unit SettingNpcUnit(GenInfo info)
	{
		if(info._teamIndex != TeamIndex.NPC)
		{
			return null;
		}
		
		Tile tile = null;
		if(info._genIndex == -1)
		{
			tile = TileManager.Instance.GetNpcGen(m_useNpcGen);
			++m_useNpcGen;
		}
		else if(info._genIndex == 999)
		{
			tile = TileManager.Instance.GetRandomNpcGen();
		}
		else
		{
			tile = TileManager.Instance.GetNpcGen(info._genIndex);
		}
		Unit unit = ObjectManager.Instance.AddUnit(info, tile);
		ResourceManager.Instance.ClonePrefab("PlayerGen", unit.modelPos);
		return unit;
	}

	private Unit SettingEnemyNpcUnit(GenInfo info)
	{
		if(info._teamIndex != TeamIndex.ENEMYNPC)
		{
			return null;
		}
		
		Tile tile = null;
		if(info._genIndex == -1)
		{
			tile = TileManager.Instance.GetNpcGen(m_useNpcGen);
			++m_useNpcGen;
		}
		else if(info._genIndex == 999)
		{
			tile = TileManager.Instance.GetRandomNpcGen();
		}
		else
		{
			tile = TileManager.Instance.GetNpcGen(info._genIndex);
		}
		Unit unit = ObjectManager.Instance.AddUnit(info, tile);
		// Enemy NPCs use NPC spawn tiles but the enemy spawn effect.
		ResourceManager.Instance.ClonePrefab("EnemyGen", unit.modelPos);
		return unit;
	}

	private Unit SettingEnemyUnit(GenInfo info)
	{
		if(info._teamIndex != TeamIndex.ENEMY)
		{
			return null;
		}
		
		Tile tile = null;
		if(info._genIndex == -1)
		{
			tile = TileManager.Instance.GetEnemyGen(m_useEnemyGen);
			++m_useEnemyGen;
		}
		else if(info._genIndex == 999)
		{
			tile = TileManager.Instance.GetRandomEnemyGen();
		}
		else
		{
			tile = TileManager.Instance.GetEnemyGen(info._genIndex);
		}
		Unit unit = ObjectManager.Instance.AddUnit(info, tile);
		ResourceManager.Instance.ClonePrefab("EnemyGen", unit.modelPos);
		return unit;
	}

	/// <summary>
	/// The previous state is recorded and exited before the new one is entered. The target state
	/// must have been registered in Awake, since its m_states slot is used directly.
	/// </summary>
	public virtual void SetState(GameState state)
	{
		m_prevState = m_currState;
		m_currState = m_states[(int)state];
		if(null != m_prevState)
		{
			m_prevState.Exit();
		}
		m_currState.Enter();
	}
	
	public bool IsCurrState(GameState state)
	{
		if(null == m_currState)
		{
			return false;
		}
		if(m_currState.GetStateIndex() == state)
		{
			return true;
		}
		return false;
	}
	
	public bool IsPrevState(GameState state)
	{
		if(null == m_prevState)
		{
			return false;
		}
		if(m_prevState.GetStateIndex() == state)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Outside auto-test runs, auto battle needs the stage's clear reward to have been received at
	/// the current difficulty. Otherwise it shows the requirement panel and flips the button back
	/// off.
	/// </summary>
	public void BattleAuto()
	{
		if(AutoTestManager.Instance == null)
		{
			if(UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex, ChanceManager.Instance.m_difficult) == false)
			{			
				m_notUsePanel.RequirePerfect();
				m_autoBattleButton.onOff = false;
				return;
			}
		}
		else
		{
			AutoTestManager.Instance.SetLog();
		}

		//AutoBattle System 켜져 있으니까 켜지면 꺼주구
		if(UserInfo.Instance.stageData.autoBattleSystem == true)
		{
			UserInfo.Instance.stageData.autoBattleSystem = false;
			UserInfo.Instance.stageData.allSpendActionPoint = false;
			m_autoBattleExplain.gameObject.SetActive(false);
		}
		
		// Only reserves the change; SetAutoBattle applies it when a player unit is idle. The
		// notice reflects the button's current on or off state.
		reserveAutoBattle = true;
		if(m_autoBattleButton.onOff == true)
		{
			m_notUsePanel.ReservedAutoOn();
		}
		else
		{
			m_notUsePanel.ReservedAutoOff();			
		}
	}

	/// <summary>
	/// Turns the button off first, so the BattleAuto call that follows shows the "off" notice,
	/// provided the clear-reward check passes.
	/// </summary>
	public void StopAutoBattleSystem()
	{
		UserInfo.Instance.stageData.autoBattleSystem = false;
		UserInfo.Instance.stageData.allSpendActionPoint = false;
		m_autoBattleExplain.gameObject.SetActive(false);
		m_autoBattleButton.onOff = false;
		BattleAuto();
	}

	public void BattleExit()
	{
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "TownScene";
	}

	/// <summary>
	/// Stores the outcome and broadcasts EndBattle with the victory flag, then shuts down the
	/// camera, cutscenes, info panel and objects. It finishes by moving to ResultReady, which also
	/// stops the Play-only part of Update.
	/// </summary>
	public void EndBattle(bool victory)
	{
		CameraController.Instance.SetActive(false);
		UserInfo.Instance.stageData.lose = !victory;		//승패 여부 저장

		//게임 종료 체크 (승리패배 판정된 다음 sendEvent 다시 뿌려주고 바로 리턴)
		object[] param = {victory};
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndBattle, param);

		CutSceneManager.Instance.enableCutscene(false);
		m_battleInfo.ClosePanel();
		ObjectManager.Instance.EndBattle();
		
		//이부분은 데몬Scene이나 문Scene 들에서 결과 보고 나서 다시 연출시킬거니까 일단 안날아가게 두자
		m_gameInfoPanel.SetEndBattle();
		m_turnEndButton.SetEnable(false);
		Instance.SetState(GameState.ResultReady);
	}

	public void Click(Tile targetTile)
	{
		m_turnUnit.Click(targetTile);
	}
	
	public void ConfirmOk()
	{
		if(m_turnUnit == null)
		{
			return;
		}
		m_turnUnit.ConfirmOK();
	}
	
	public void ConfirmCancel()
	{
		if(m_turnUnit == null)
		{
			return;
		}
		m_turnUnit.ConfirmCancel();
	}
	
	/// <summary>
	/// Auto battle becomes togglable only from here on. Objects switch to auto when the button is
	/// on or an auto-test run is active.
	/// </summary>
	public void StartGame()
	{
		//배속 정보 재설정
		BattleSpeedManager.Instance.StartGame();
		
		m_autoBattleButton.SetEnable(true);
		m_turnListManager.CheckNextTurn();
		ObjectManager.Instance.StartGame();
		if(IsAutoBattle() == true || AutoTestManager.Instance)
		{
			ObjectManager.Instance.SetAutoBattle();
		}
	}
	
	public bool aiLog
	{
		get{return m_aiLog;}
	}
	
	public LineEffect GetLineEffect()
	{
		return m_lineEffect;
	}

	/// <summary>
	/// Broadcasts EndTurn with the unit id, ends the unit's turn and resets tiles with no turn
	/// unit. It then asks the turn list for the next turn and clears m_turnUnit.
	/// </summary>
	public void EndTurn()
	{
		object[] param = {turnUnit.id};
		m_turnEndButton.SetEnable(false);
		m_wayPointObject.gameObject.SetActive(false);
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndTurn, param);
		ObjectManager.Instance.EndTurn();
		if(m_turnUnit != null)
		{
			m_turnUnit.EndTurn();
		}
		TileManager.Instance.ResetTileProperty(null);
		m_turnListManager.CheckNextTurn();
		m_turnUnit = null;
	}
			
	/// <summary>
	/// m_turnUnit is set before the StartTurn message goes out, because ProcessStartTurn, run on
	/// that message, reads it. Player units also raise StartPlayerTurn.
	/// </summary>
	public void StartTurn(Unit turnUnit)
	{
		m_turnUnit = turnUnit;
		m_deadTurnUnit = false;
		object[] param = {turnUnit.id};
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.StartTurn, param);
		if(turnUnit.GetTeamIndex() == TeamIndex.PLAYER)
		{
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.StartPlayerTurn);
		}
	}
	
	public Unit turnUnit
	{
		get{return m_turnUnit;}
	}

	/// <summary>
	/// Marks the unit ACTION_END and drops its chosen skill tile.
	/// </summary>
	public void ClickTurnEnd()
	{
		m_turnEndButton.SetEnable(false);
		turnUnit.SetState(UnitState.ACTION_END);
		turnUnit._skillTile = null;

		//대각선 맞닿아 있고 행동 불가능한 상황이면 AI 에서 해준 간이 ATTACK_END 실행
		if(turnUnit.GetAi() != null && turnUnit.GetAi().IsSightAI() == false && turnUnit.GetAi().IsAlertAI() == false && turnUnit._statusSwitch._reAction == 0)
		{
			turnUnit._statusSwitch._notAttack = true;
			if(turnUnit.GetStartTile() == turnUnit.GetCurrTile())
			{
				turnUnit._statusSwitch._notMove = true;
			}
		}
	}

	public CustomButton GetTurnEndButton()
	{
		return m_turnEndButton;
	}
	
	public int totalTurn
	{
		get{return m_turnListManager.totalFrame;}
	}
	
	/// <summary>
	/// Every message is passed on to the flow manager and to every victory and loss condition, so
	/// conditions update their state here and CheckEndGame only reads them.
	/// </summary>
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		//특정 이벤트가 발생했으면 표시하는 플래그
		if(msg == ActionEventMessage.AlertStart)
		{
			// Becomes true on AlertStart; nothing in this class sets it back to false.
			occurAlert = true;
		}

		if(msg == ActionEventMessage.StartTurn)
		{
			ProcessStartTurn();
		}

		//스테이지 컨트롤러 Listener 등록
		m_battleFlowManager.OccurEventActionMessage(msg, paramList);
		
		//게임 종료 체크
		for(int i = 0; i < m_victoryConditionList.Count; i++)
		{
			m_victoryConditionList[i].OccurEventActionMessage(msg, paramList);
		}
		for(int i = 0; i < m_loseConditionList.Count; i++)
		{
			m_loseConditionList[i].OccurEventActionMessage(msg, paramList);
		}
	}

	public void ProcessStartTurn()
	{
		m_wayPointObject.gameObject.SetActive(true);
		m_wayPointObject.position = m_turnUnit.modelPos;
		
		//타일 속성 초기화 및 턴유닛 오퍼 여부와 시야 판별
		TileManager.Instance.ResetTileProperty(m_turnUnit);
		
		//AI 유닛이거나 자동시간 흐름이면 카메라 서치
		if(BattleSpeedManager.Instance.battleSpeed != BattleSpeed.Unlimit || m_turnUnit.GetTeamIndex() == TeamIndex.PLAYER)
		{
			BattleCamera.Instance.SelectObject(m_turnUnit);
		}
		
		//캐릭터의 행동 가능 여부 판단
		m_turnEndChecker.Init();
		
		//죽은 상태가 아니면 Start처리(AI는 SelectState)
		if(m_turnUnit.IsCurrState(UnitState.DEAD) == false)
		{
			m_turnUnit.StartTurn();
		}
		
		//배틀 인포 열어주기
		m_battleInfo.OpenPanel();
		// The turn-end button is enabled only for units not under active AI control.
		if(m_turnUnit.IsActiveAI() == false)
		{
			m_turnEndButton.SetEnable(true);
		}
	}

	public void AddVictoryCondition(GameEndCondition condition)
	{
		m_victoryConditionList.Add(condition);
	}

	public void AddLoseCondition(GameEndCondition condition)
	{
		m_loseConditionList.Add(condition);
	}

	public FingerPanel fingerPanel
	{
		get{return m_fingerPanel;}
	}

	#region 컨트롤러에 의한 플로우 제어 부분
	public bool IsProcessWaitByQuest()
	{
		if(m_battleFlowManager.IsStopProcessByQuest() == true)
		{
			return true;
		}
		return false;
	}
	#endregion

	/// <summary>
	/// Cheat helpers: kill everything, or mark the turn unit and others dead, then tell the
	/// turn-end checker a cheat was used.
	/// </summary>
	public void AllKill()
	{
		ObjectManager.Instance.AllKill();
		m_turnEndChecker.ClickCheat();
	}
	
	public void AllDead()
	{
		turnUnit.SetState(UnitState.DEAD);
		ObjectManager.Instance.AllDead();
		m_turnEndChecker.ClickCheat();		
	}
	
	public void BattleShowEndConditon()
	{
		m_endConditionPanel.OpenPanel(false);
	}

	private void CheckAutoBattle()
	{
		if(reserveAutoBattle == false)
		{
			return;
		}
		SetAutoBattle();
	}
	
	/// <summary>
	/// Applies a reserved auto-battle toggle only when the turn unit is a player unit in IDLE.
	/// Otherwise the reservation stays and CheckAutoBattle retries it next frame.
	/// </summary>
	public void SetAutoBattle()
	{
		if(reserveAutoBattle == false)
		{
			return;
		}
		
		if(turnUnit == null)
		{
			return;
		}
		
		if(turnUnit.GetTeamIndex() != TeamIndex.PLAYER)
		{
			return;
		}
		
		//Idle 상태여도 자동전투 상태인 건 자동으로 실행되도록
		if(turnUnit.IsCurrState(UnitState.IDLE) == false)
		{
			return;
		}
		
		ObjectManager.Instance.SetAutoBattle();
		reserveAutoBattle = false;
	}

	public bool reserveAutoBattle {get;set;}

	public bool IsAutoBattle()
	{
		return m_autoBattleButton.onOff;
	}
	public bool occurAlert {get;set;}
	public void GameOptionEnter()
	{
		m_optionPanel.OpenPanel();
	}

	/// <summary>
	/// Opens the community page through Application.OpenURL.
	/// </summary>
	public void GotoCommunity()
	{
		Application.OpenURL("http://community.example/tactics");
	}
	
	public bool isControllLimit {get;set;}
	public bool pauseGame {get;set;}
}
