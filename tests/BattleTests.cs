using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Battle jobs on the first story stage (Stage1: a goblin and an orc archer on the map BattleBasic1),
/// played through the host: choose and enter (B1), place the party (B2), the player's turn (B3), the
/// end and its reward (B6).
/// </summary>
public class BattleTests
{
	// A fresh game that skips the tutorial (LoginScene.DebugMode), so the stage map shows Stage1; Again starts the same game anew.
	internal static readonly string[] ToTown = { "send LoginScene DebugMode", "wait 1", "send LoginScene/m_andMenuPanel StartGame", "wait 3" };
	internal static readonly string[] Again = { "send LoginScene EndFadeIn", "send LoginScene/m_startMenuPanel NoLogin", "wait 3" };
	// The stage map's first node: Stage1, whose info panel then opens.
	static readonly string[] ToStage = { "send TownScene/m_stageManager/m_stageGrid/Stage StageEnter" };
	// Once placed, the player ends each turn until 40 turn ticks have passed: a win with no loss, three stars. Then back to the town.
	internal static readonly string[] HoldOut = Lines(Enumerable.Repeat(new[] { "wait 10", "send BattleScene ClickTurnEnd" }, 5).SelectMany(l => l).ToArray(),
		"wait 5", "tap BattleScene/m_resultPanel", "wait 3");
	// Into the battle, past its conditions; the player then stands on the first spawn tile.
	static readonly string[] ToBattle = Lines(ToTown, ToStage, "send TownScene/m_stageInfoPanel StageStart", "wait 3", "tap BattleScene/m_endConditionPanel", "wait 1");

	static string[] Lines(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	// What the host printed after it was first given this line.
	static string After(string output, string line)
	{
		int at = output.IndexOf("> " + line + "\n", StringComparison.Ordinal);
		Assert.True(at >= 0, line + " was not run");
		return output.Substring(at);
	}

	static int Count(string text, string part)
	{
		return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
	}

	[Fact]
	public void B1_StageInfoShowsTheCostsAndEachStartPaysThemUntilStaminaRunsOut()
	{
		using (HostSession game = new HostSession())
		{
			// The player has 100 stamina; the stage costs 10 and 2 action points a start.
			string[] enter = Lines(ToStage, "send TownScene/m_stageInfoPanel StageStart", "wait 1", "send BattleScene BattleExit", "wait 1");
			string output = game.Run(null, Lines(ToTown, "show TownScene/m_stageManager/m_stageGrid", ToStage, "show TownScene/m_stageInfoPanel",
				Enumerable.Repeat(enter, 11).SelectMany(l => l).ToArray(), "show UIRoot", "show TownScene/m_assetsPanel"));

			Assert.Contains("m_name  \"숲길\"", After(output, "show TownScene/m_stageManager/m_stageGrid"));
			string info = After(output, "show TownScene/m_stageInfoPanel");
			foreach (string label in new[] { "\"숲길\"", "\"보통\"", "\"10\"", "\"2\"" })
				Assert.Contains(label, info.Substring(0, info.IndexOf("> send", StringComparison.Ordinal)));
			Assert.Equal(10, Count(output, "[Scene] BattleScene"));
			Assert.Contains("\"스태미나가 부족합니다.\"", After(output, "show UIRoot"));
			Assert.Contains("\"20 / 40\"", After(output, "show TownScene/m_assetsPanel"));
		}
	}

	[Fact]
	public void B2_ThePlayerIsPlacedOnASpawnTileOnlyAndCanBeTakenBack()
	{
		using (HostSession game = new HostSession())
		{
			string output = game.Run(null, Lines(ToBattle,
				"tap BattleScene/Tile3_3", "show BattleScene/m_dispositionPanel",
				"tap BattleScene/Tile1_2", "show BattleScene/m_dispositionPanel",
				"send BattleScene/m_dispositionPanel/m_entryGrid/DispositionList CancelDisposition", "show BattleScene/m_dispositionPanel",
				"tap BattleScene/Tile1_6", "send BattleScene/m_dispositionPanel CompleteDisposition", "wait 1", "show BattleScene"));

			// Not a spawn tile: still waiting for the player; then placed, then taken back.
			Assert.Contains("\"Player 배치\"", After(output, "tap BattleScene/Tile3_3"));
			string placed = After(output, "tap BattleScene/Tile1_2");
			Assert.DoesNotContain("배치\"", placed.Substring(0, placed.IndexOf("> send", StringComparison.Ordinal)));
			Assert.Contains("\"Player 배치\"", After(output, "send BattleScene/m_dispositionPanel/m_entryGrid/DispositionList CancelDisposition"));

			string battle = After(output, "show BattleScene");
			Assert.DoesNotContain("m_dispositionPanel", battle);
			Assert.Equal(3, Count(battle, "TurnListButton"));
			Assert.Equal(3, Count(battle, "    Unit\n"));
		}
	}

	[Fact]
	public void B3_TheArcherActsFirstThenThePlayerAttacksAndCountersTheGoblin()
	{
		using (HostSession game = new HostSession())
		{
			string output = game.Run(null, Lines(ToBattle, "tap BattleScene/Tile1_2", "send BattleScene/m_dispositionPanel CompleteDisposition",
				"show BattleScene/m_turnListManager", "wait 8",
				"tap BattleScene/Tile5_2", "show BattleScene/m_battleInfo/m_targetPanel", "send BattleScene ConfirmCancel",
				"send BattleScene ConfirmOk", "wait 0.5", "show BattleScene/m_battleInfo",
				"tap BattleScene/Tile5_2", "send BattleScene ConfirmOk", "wait 1.0", "show UIRoot", "wait 4.5",
				"show BattleScene/m_battleInfo/m_playerNameLabel", "show BattleScene/m_battleInfo/m_playerHpLabel"));

			// Turn speeds: the orc archer (12) before the goblin and the player (14).
			string list = After(output, "show BattleScene/m_turnListManager");
			Assert.True(list.IndexOf("\"12\"", StringComparison.Ordinal) < list.IndexOf("\"14\"", StringComparison.Ordinal));

			// The archer shot from (5,2); the player's normal attack on it is previewed, then
			// cancelled, so a confirm without a target does nothing.
			string aim = After(output, "show BattleScene/m_battleInfo/m_targetPanel");
			Assert.Contains("\"lv 1 오크 궁수\"", aim);
			Assert.Contains("m_damageLabel\n    m_text  \"26\"", aim);
			string cancelled = After(output, "show BattleScene/m_battleInfo");
			Assert.DoesNotContain("m_targetPanel", cancelled.Substring(0, cancelled.IndexOf("> tap", StringComparison.Ordinal)));

			// The player walks to (4,2) and strikes: the normal attack's direction tags the hit.
			Assert.Contains("DamagePanel", After(output, "show UIRoot"));
			// The goblin's turn: it comes next to the player and strikes, and the player strikes back.
			Assert.Contains("\"Lv.1 고블린\"", After(output, "show BattleScene/m_battleInfo/m_playerNameLabel"));
			string goblinHp = After(output, "show BattleScene/m_battleInfo/m_playerHpLabel");
			Assert.Contains(" / 96\"", goblinHp);
			Assert.DoesNotContain("\"96 / 96\"", goblinHp);
		}
	}

	[Fact]
	public void B6_AWonBattlePaysItsRewardAndGivingUpPaysNothing()
	{
		using (HostSession game = new HostSession())
		{
			string won = game.Run(null, Lines(ToBattle, "tap BattleScene/Tile1_2", "send BattleScene/m_dispositionPanel CompleteDisposition", HoldOut,
				"show TownScene/m_assetsPanel"));
			string assets = After(won, "show TownScene/m_assetsPanel");
			Assert.Contains("[Scene] TownScene", After(won, "tap BattleScene/m_resultPanel"));
			// The clear reward's 100 gold and, for three stars, the first clear's 10 crystals.
			Assert.Matches("m_goldLabel\n    m_text  \"[1-9][0-9][0-9]\"", assets);
			Assert.Contains("m_crystalLabel\n    m_text  \"10\"", assets);

			// Saved: a new start has it, and the cleared stage opens its difficulty choice first.
			string again = game.Run(null, Lines(Again, "show TownScene/m_assetsPanel", ToStage,
				"send TownScene/m_stageDifficultPanel DifficultHard", "show TownScene/m_stageInfoPanel/m_difficultLabel",
				"send TownScene/m_stageInfoPanel StageStart", "wait 3", "tap BattleScene/m_endConditionPanel", "wait 1",
				"tap BattleScene/Tile1_2", "send BattleScene/m_dispositionPanel CompleteDisposition", "wait 1",
				"send BattleScene BattleShowEndConditon", "show BattleScene/m_endConditionPanel", "tap BattleScene/m_endConditionPanel",
				"send BattleScene GameOptionEnter", "show BattleScene/m_optionPanel", "send BattleScene/m_optionPanel OptionExit",
				"send BattleScene GotoCommunity",
				"send BattleScene/m_confirmBattleEndPanel OpenPanel", "send BattleScene/m_confirmBattleEndPanel BattleEndOK", "wait 3",
				"show BattleScene/m_resultPanel", "tap BattleScene/m_resultPanel", "wait 3", "show TownScene/m_assetsPanel/m_goldLabel",
				"show TownScene/m_assetsPanel/m_crystalLabel"));
			string kept = After(again, "show TownScene/m_assetsPanel");
			Assert.Contains("m_crystalLabel\n    m_text  \"10\"", kept);
			Assert.Contains("\"어려움\"", After(again, "show TownScene/m_stageInfoPanel/m_difficultLabel"));
			string conditions = After(again, "show BattleScene/m_endConditionPanel");
			Assert.Contains("\"적 2명을 모두 쓰러뜨려라\n턴을 버텨라 (40/", conditions);
			Assert.Contains("\"아군 1명이 모두 쓰러지면 패배\"", conditions);
			Assert.Contains("m_soundButton", After(again, "show BattleScene/m_optionPanel"));
			Assert.Contains("OpenURL http", After(again, "send BattleScene GotoCommunity"));
			// Given up: a loss, and nothing more is paid.
			string result = After(again, "show BattleScene/m_resultPanel");
			Assert.Contains("m_loseObject", result);
			Assert.DoesNotContain("m_victoryObject", result);
			Match gold = Regex.Match(kept, "m_goldLabel\n    m_text  (\"[1-9]\\d+\")");
			Assert.True(gold.Success);
			Assert.Contains(gold.Groups[1].Value, After(again, "show TownScene/m_assetsPanel/m_goldLabel"));
			Assert.Contains("\"10\"", After(again, "show TownScene/m_assetsPanel/m_crystalLabel"));
		}
	}
}

/// <summary>
/// The rules the battle jobs rest on, in BattleAiTests' battle run in this process: path finding,
/// the turn order, damage, a hidden panel's close, end conditions, the cost of entering a stage and the Masu dungeon's opening after a battle.
/// </summary>
[Collection("BattleInProcess")]
public class BattleRuleTests : IClassFixture<BattleAiTests.Battle>
{
	readonly BattleAiTests.Battle m_battle;

	public BattleRuleTests(BattleAiTests.Battle battle)
	{
		m_battle = battle;
	}

	static Tile T(int x, int y)
	{
		return TileManager.Instance.GetTile(x, y);
	}

	[Fact]
	public void PathsKeepToTheMoveRangeAndGoAroundWaterHighStepsAndEnemies()
	{
		Unit atk = m_battle.U("PlayerAttacker");
		var places = new[] { (atk, 0, 0), (m_battle.U("Goblin"), 4, 0), (m_battle.U("PlayerDefender"), 0, 7), (m_battle.U("PlayerMagician"), 1, 7), (m_battle.U("Beast"), 7, 7) };
		foreach (var place in places)
			place.Item1.GetCurrTile().UseTile(null, false);
		foreach (var (unit, x, y) in places)
		{
			T(x, y).UseTile(unit, false);
			unit.SetCurrTile(T(x, y));
		}
		PathFinding pathFinding = TileManager.Instance.pathFinding;
		TileManager.Instance.ResetTileProperty(atk);
		// The weighted steps of the way found to the tile; -1 when none reaches it.
		Func<int, int, int> steps = (x, y) =>
		{
			pathInfo path = pathFinding.CheckPathFinding(atk, atk.GetCurrTile(), T(x, y), 20);
			pathFinding.CompletePathFinding();
			return path != null && path._currTile == T(x, y) ? path._deapth : -1;
		};
		Assert.Equal(4, steps(0, 4));
		Assert.Null(pathFinding.CheckPathFinding(atk, atk.GetCurrTile(), T(0, 5), 4));
		pathFinding.CompletePathFinding();
		// The goblin's tile is never entered; a tile beside it ends any way through it.
		Assert.Equal(-1, steps(4, 0));
		Assert.True(steps(3, 0) > 20);

		T(1, 0).terrain = T(1, 1).terrain = T(1, 2).terrain = MapTerrain.Water01;
		Assert.Equal(8, steps(2, 0));
		// Two levels up cannot be climbed, which closes the last way out.
		T(0, 3).AddLevel();
		T(0, 3).AddLevel();
		Assert.Equal(-1, steps(2, 0));
		T(1, 0).terrain = T(1, 1).terrain = T(1, 2).terrain = MapTerrain.Grass01;
	}

	[Fact]
	public void TheTurnListPutsTheLowestCountFirstAndPlayersFirstOnTies()
	{
		TurnListManager turnList = BattleScene.Instance.m_turnListManager;
		foreach (var (name, speed) in new[] { ("PlayerAttacker", 5f), ("Beast", 3f), ("PlayerDefender", 3f), ("PlayerMagician", 3f), ("Goblin", 1f) })
			m_battle.U(name).unitStatus._currTurnSpeed = speed;
		// Out and back in, as a cancelled placement does: the list sorts and each icon takes its slot.
		Unit atk = m_battle.U("PlayerAttacker");
		turnList.RemoveUnit(atk);
		m_battle.Frames(1);
		turnList.AddUnit(atk);
		turnList.RefreshTurnLIst();
		TurnListButton[] order = turnList.m_listObject.GetComponentsInChildren<TurnListButton>().OrderBy(b => b.transform.localPosition.x).ToArray();
		Assert.Equal(new[] { "Goblin", "Beast", "PlayerAttacker" }, new[] { 0, 3, 4 }.Select(i => order[i].unit.unitStatus._unitScript._unitIndexName));
		Assert.Equal("1", order[0].m_turnLabel.GetText());
	}

	[Fact]
	public void DamageFollowsTheSkillsPowerImmunityShieldAndTheHealthBounds()
	{
		Unit atk = m_battle.U("PlayerAttacker");
		Unit gob = m_battle.U("Goblin");
		int full = atk.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Attack).CalcSkill(gob, false);
		Assert.True(full > 0);
		// The counterattack strikes at half power, and immunity leaves a tenth.
		Assert.InRange(atk.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Counter).CalcSkill(gob, false), full / 2 - 1, full / 2 + 1);
		gob._statusSwitch._immunePhysical = true;
		Assert.InRange(atk.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Attack).CalcSkill(gob, false), full / 10 - 1, full / 10 + 1);
		gob._statusSwitch._immunePhysical = false;

		// A shield takes the first of a hit; a heal stops at full health.
		float max = gob.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);
		gob.unitStatus._currHp = max;
		gob.unitStatus._shield = 10;
		BattleScene.Instance.StartTurn(gob);
		BattleInfoPanel.Instance.OpenPanel();
		Assert.Equal("10", BattleInfoPanel.Instance.m_playerShieldLabel.GetText());
		gob.SetDamage(25, atk);
		Assert.Equal(max - 15, gob.unitStatus._currHp);
		// the HUD no longer shows the spent shield
		BattleInfoPanel.Instance.RefreshOwner();
		Assert.Equal("", BattleInfoPanel.Instance.m_playerShieldLabel.GetText());
		gob.SetDamage(-1000, atk);
		Assert.Equal(max, gob.unitStatus._currHp);
	}

	[Fact]
	public void ClosingAPanelThatIsNotShownLeavesClicksFree()
	{
		UIControllManager.Instance.BlockClick(false);
		BattleScene.Instance.m_optionPanel.ClosePanel();
		Assert.False(UIControllManager.Instance._blockClick);
	}

	[Fact]
	public void EndConditionsAreMetOnlyByTheirOwnMessagesAndCounts()
	{
		Func<GameEndConditionType, string, GameEndCondition> make = (type, param) =>
		{
			GameEndCondition made = Util.CreateGameEndConditionClass(type);
			made.Init(param);
			return made;
		};
		GameEndCondition allKill = make(GameEndConditionType.AllKill, null), allDead = make(GameEndConditionType.AllDead, null);
		GameEndCondition turn = make(GameEndConditionType.ReachTotalTurn, "0"), farTurn = make(GameEndConditionType.ReachTotalTurn, "1000");
		GameEndCondition orcKill = make(GameEndConditionType.UnitKill, "OrcWarrior"), orcDead = make(GameEndConditionType.UnitDead, "OrcWarrior");
		GameEndCondition[] all = { allKill, allDead, turn, farTurn, orcKill, orcDead };
		Action<ActionEventMessage> send = msg => { foreach (GameEndCondition c in all) c.OccurEventActionMessage(msg, 1, TeamIndex.ENEMY, 0); };
		Func<string> met = () => string.Concat(all.Select(c => c.IsSatisfyCondition() ? "1" : "0"));

		Unit orc = ObjectManager.Instance.AddUnit(Util.ChangeFromUnitNameToUnitIndex("OrcWarrior"), T(7, 0), 1, 1, TeamIndex.ENEMY, AiType.None);
		send(ActionEventMessage.StartTurn);
		send(ActionEventMessage.DeadEnd);
		Assert.Equal("000000", met());
		send(ActionEventMessage.EndTurn);
		Assert.Equal("001000", met());
		// The orc leaves (as a cancelled placement does); the next death meets both of its conditions.
		BattleScene.Instance.m_turnListManager.RemoveUnit(orc);
		ObjectManager.Instance.RemoveObject(orc);
		m_battle.Frames(1);
		send(ActionEventMessage.DeadEnd);
		Assert.Equal("001011", met());
		send(ActionEventMessage.AllEnemyTeamDead);
		send(ActionEventMessage.AllPlayerTeamDead);
		Assert.Equal("111011", met());

		// The quest kind waits for the death of its own unit.
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml("<DeadUnit UnitIndex=\"Goblin\" />");
		DeadUnitCondition goblinDead = new DeadUnitCondition();
		goblinDead.ParseCondition(doc.DocumentElement);
		goblinDead.OccurEventActionMessage(ActionEventMessage.DeadEnd, 1, TeamIndex.ENEMY, Util.ChangeFromUnitNameToUnitIndex("Beast"));
		Assert.False(goblinDead.IsSatisfyCondition());
		goblinDead.OccurEventActionMessage(ActionEventMessage.DeadEnd, 2, TeamIndex.ENEMY, Util.ChangeFromUnitNameToUnitIndex("Goblin"));
		Assert.True(goblinDead.IsSatisfyCondition());
	}

	[Fact]
	public void AStartPaysStaminaAndActionPointsOrIsRefusedAndAPerfectClearLiftsTheEntryCap()
	{
		StageScript stage = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("Stage1"));
		TeamData team = UserInfo.Instance.teamData;
		InvenData inven = UserInfo.Instance.invenData;
		int player = team.GetPlayerUnitSaveData().unitIndex;

		team.SetCurrStamina(player, 9);
		Assert.False(StageInfoPanel.StartBattle(stage));
		Assert.Equal("스태미나가 부족합니다.", PopupInfo.Instance.m_label.GetText());
		team.SetCurrStamina(player, 10);
		inven.ChangeActionPoint(1 - inven.actionPoint);
		Assert.False(StageInfoPanel.StartBattle(stage));
		Assert.Equal(10, team.GetTeamMateByUnitIndex(player).currStamina);
		inven.ChangeActionPoint(1);
		Assert.True(StageInfoPanel.StartBattle(stage));
		// This battle stays: the loading screen is taken away before it loads the next one.
		UnityEngine.Object.DestroyImmediate(Loading.Instance.gameObject);
		Assert.Equal(0, team.GetTeamMateByUnitIndex(player).currStamina);
		Assert.Equal(0, inven.actionPoint);

		// Three entries until the clear reward, which only three stars take; then eight.
		PerfectClearStageCondition perfect = new PerfectClearStageCondition();
		perfect.Init();
		Assert.False(perfect.IsSatisfyCondition());
		UserInfo.Instance.stageData.CompleteStage(stage._stageIndex, StageDifficult.Normal, 0, 2, false);
		Assert.Equal(3, StageInfoPanel.GetMaxEntry(stage));
		UserInfo.Instance.stageData.CompleteStage(stage._stageIndex, StageDifficult.Normal, 0, 3, false);
		Assert.Equal(8, StageInfoPanel.GetMaxEntry(stage));
		perfect.OccurEventActionMessage(ActionEventMessage.CompleteStage, stage._stageIndex);
		Assert.True(perfect.IsSatisfyCondition());
	}

	[Fact]
	public void AMasuDungeonOpensAfterBattlesOfHellOrHarderAtMaxLevel41Only()
	{
		DungeonData dungeon = UserInfo.Instance.dungeonData;
		PlayerData player = UserInfo.Instance.playerData;
		int maxLevel = player.maxPlayerLevel;
		// About ten of forty rolls pass the chance, and one that passes reaches for the town's notice, which is not here.
		foreach (var (difficult, level) in new[] { (StageDifficult.Hard, 41), (StageDifficult.Hell, 40) })
		{
			ChanceManager.Instance.SetDungeonDifficult(difficult);
			player.maxPlayerLevel = level;
			for (int i = 0; i < 40; i++)
				dungeon.OpenMasuDungeon(true);
			Assert.False(dungeon.IsOpenMasuDungeon());
		}
		player.maxPlayerLevel = maxLevel;
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
	}
}
