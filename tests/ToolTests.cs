/*
 * Drives each design tool scene through the host with script lines (send a message, tap, type,
 * show, wait, key) and then checks the XML tables the tool wrote into the session folder. Data
 * reads those tables, and WriteData seeds them before a run. Several facts reuse one HostSession
 * across more than one Run, so a later Run works on the files an earlier Run saved. Row cuts one
 * saved element out of a table, so an assertion cannot match text from a neighbouring row. The
 * later facts check the rules the edits rest on: spawn slots, saving without a loaded map, keeping
 * each level and difficulty apart, and removing and copying items.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The nine design tools (D1-D9) driven through the host as a designer does, each saving into the session's copy of the
/// data, which a second start reads back; then the rules their edits rest on.
/// </summary>
public class ToolTests
{
	/// <summary>
	/// Tile taps the first tile under the map tool's tile list. The last map fact taps MapTile#1 to
	/// reach the tile at x=1.
	/// </summary>
	const string Map = "BattleMapTool", Tile = "tap BattleMapTool/m_tileListObject/MapTile";
	/// <summary>
	/// LoadMap picks BattleBasic1 from the load panel, so a later Save writes Map/BattleBasic1.xml.
	/// The last map fact shows that Save without a load leaves that file as it was.
	/// </summary>
	static readonly string[] LoadMap = { "send BattleMapTool Load", "tap BattleMapTool/m_loadPanel/m_buttonList/BattleBasic1" };
	/// <summary>
	/// These are the same lines as BattleTests.Again. D7 uses them to check that the game still
	/// reaches the town on the tables the item tool saved.
	/// </summary>
	static readonly string[] ToTown = { "send LoginScene EndFadeIn", "send LoginScene/m_startMenuPanel NoLogin", "wait 3" };

	/// <summary>
	/// Concat followed by ToArray builds a new array, so the shared static sequences such as
	/// LoadMap are never changed by appending to them.
	/// </summary>
	static string[] With(string[] first, params string[] more) { return first.Concat(more).ToArray(); }

	/// <summary>
	/// This reads by the same relative path that WriteData builds under tool.Folder, so a fact can
	/// seed a file and read back what the tool saved over it.
	/// </summary>
	static string Data(HostSession tool, string file) { return tool.ReadFile("Assets/Resources/GameData/" + file); }

	static void WriteData(HostSession tool, string file, string text)
	{
		// Missing folders are created first, so a nested path such as Skill/SkillDirection can be
		// written; an existing file is overwritten by WriteAllText.
		string path = Path.Combine(tool.Folder, "Assets", "Resources", "GameData", file);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	// The saved element of one row, from its opening tag to the next row.
	static string Row(string table, string key) { return Regex.Match(table, "<[^<]*IndexName=\"" + key + "\"(.|\n)*?(?=\n  <[A-Z]|\n</ROOT>)").Value; }

	[Fact]
	public void D1_MapToolPaintsRaisesAddsASpawnAndAWaypointGrowsTheMapSavesItLoadsItBackAndTheBattleReadsIt()
	{
		using (var tool = new HostSession())
		{
			// After Water01 is chosen, the first tile is tapped twice and raised by two AddLevel
			// steps, from level 1 to 3. AddYLine adds a row, so the saved size becomes 8 by 9 and
			// a tile (7,8) exists.
			tool.Run(Map, With(LoadMap, "send BattleMapTool/m_tileListGrid/Water01 ClickTile", Tile, Tile, "send BattleMapTool/m_tilePopupMenu AddLevel",
				"send BattleMapTool/m_tilePopupMenu AddLevel", "send BattleMapTool NpcGen", "send BattleMapTool WayPoint", "send BattleMapTool AddYLine",
				"send BattleMapTool Save"));
			string map = Data(tool, "Map/BattleBasic1.xml");
			Assert.Contains("<SIZE x=\"8\" y=\"9\" />", map);
			// the first tile: painted, two levels up, the first free npc slot, the waypoint after the map's two
			Assert.Contains("<TILE x=\"0\" y=\"0\" index=\"Water01\" level=\"3\" npcgen=\"0\" waypoint=\"2\" />", map);
			// the added line takes the chosen terrain
			Assert.Contains("<TILE x=\"7\" y=\"8\" index=\"Water01\" level=\"1\" />", map);

			// This Run loads and saves again with no edit, so the file must come out identical.
			// Seven GenObject and three WayPoint entries are expected in the shown tile list.
			string o = tool.Run(Map, With(LoadMap, "show BattleMapTool/m_tileListObject", "send BattleMapTool Save"));
			Assert.Equal(7, Regex.Matches(o, "  GenObject\n").Count);
			Assert.Equal(3, Regex.Matches(o, "  WayPoint\n").Count);
			Assert.Equal(map, Data(tool, "Map/BattleBasic1.xml"));

			// Stage1 is entered from the town on the saved map; a Tile7_8 object in the battle
			// scene shows that the battle read the added row.
			o = tool.Run(null, With(BattleTests.ToTown, "send TownScene/m_stageManager/m_stageGrid/Stage StageEnter",
				"send TownScene/m_stageInfoPanel StageStart", "wait 3", "show BattleScene"));
			Assert.Contains("\n  Tile7_8\n", o);
		}
	}

	[Fact]
	public void D2_SkillToolAddsASkillWithABuffMakesAllLevelsAlikeAndSavesTheList()
	{
		using (var tool = new HostSession())
		{
			// buff is the path of the first buff panel that AddBuff puts in the skill info's buff
			// grid.
			const string info = "SkillToolScene/m_skillInfo", buff = info + "/m_buffListGrid/BuffPanel";
			// Target is never set here and is saved as EnemyTarget. AllLevelSameButton spreads the
			// edited level to the others, which the count of five identical SkillData and Buff
			// pairs checks.
			tool.Run("SkillToolScene", "send SkillToolScene AddButton", "type SkillToolScene/m_addPanel/m_skillIndexNameInput IronSkin",
				"type SkillToolScene/m_addPanel/m_skillNameInput Iron Skin", "send SkillToolScene/m_addPanel OKButton",
				"send " + info + "/m_skillTypeList set_value CommonSkill", "send " + info + "/m_skillActionTypeList set_value Buff",
				"type " + info + "/m_skillLevelInfo/m_coolTimeInput 4", "send " + info + "/m_activeBuffMessageList set_value SkillTarget",
				"send " + info + "/m_targetIndexList set_value TargetUnit", "send " + info + " AddBuff",
				"send " + buff + "/m_buffTypeList set_value AddStatBuff", "send " + buff + " ChangeType", "type " + buff + "/m_keepTurnInput 3",
				"send " + buff + "/m_addStatBuffPanel/m_statList set_value PhysicalDefence", "type " + buff + "/m_addStatBuffPanel/m_valueInput 15",
				"send SkillToolScene AllLevelSameButton", "send SkillToolScene SaveButton");
			string skill = Row(Data(tool, "SkillScriptList.xml"), "IronSkin");
			Assert.Matches("Index=\"\\d+\" IndexName=\"IronSkin\" Type=\"CommonSkill\" Target=\"EnemyTarget\" ActionType=\"Buff\"", skill);
			Assert.Equal(5, Regex.Matches(skill, "<SkillData CoolTime=\"4\" />\\s*<Buff KeepTurn=\"3\" Type=\"AddStatBuff\" ActiveMessage=\"SkillTarget\" " +
				"TargetIndex=\"TargetUnit\" Status=\"PhysicalDefence\" Value=\"15\" />").Count);

			// names live in the text tables, so the reloaded skill is shown by its index name
			string o = tool.Run("SkillToolScene", "send SkillToolScene LoadButton", "tap SkillToolScene/m_loadPanel/m_buttolList/IronSkin", "show " + info);
			Assert.Contains("\"스킬네임 : IronSkin\"", o);
		}
	}

	[Fact]
	public void D3_StageToolAddsAStageWithDropsAndSurelyDropsDerivesTheHarderRewardsAndSaves()
	{
		using (var tool = new HostSession())
		{
			// drop is the path of the stage's random drop section; the surely dropped item is set
			// through m_surelyItemInfo.
			const string drop = "StageToolScene/m_dropITemInfo";
			tool.Run("StageToolScene", "send StageToolScene AddButton", "type StageToolScene/m_addPanel/m_indexNameInput Cave1",
				"send StageToolScene/m_addPanel OKButton", "send StageToolScene/m_stageInfo/m_stageTypeList set_value Story",
				"send StageToolScene/m_stageInfo/m_monsterLevelList set_value 3", "type " + drop + "/m_goldInput 100", "type " + drop + "/m_soulInput 50",
				"type " + drop + "/m_itemInput 10", "send " + drop + "/m_dropTypeList set_value Grade1", "type " + drop + "/m_chanceInput 30",
				"send " + drop + " AddDropItem", "send StageToolScene/m_surelyItemInfo/m_dropTypeList set_value Grade2",
				"send StageToolScene/m_surelyItemInfo AddSurelyDropItem", "send StageToolScene SettingDefaultReward", "send StageToolScene SaveButton");
			string stage = Row(Data(tool, "StageScriptList.xml"), "Cave1");
			// EntryMax is not edited and is saved as 1.
			Assert.Matches("StageIndex=\"\\d+\" StageIndexName=\"Cave1\" Type=\"Story\" EntryMax=\"1\" MonsterLevel=\"3\"", stage);
			Assert.Contains("<Difficult_Normal>\n      <DropItem Gold=\"100\" Soul=\"50\" ItemChance=\"10\">\n        <DropItemList ItemDropIndex=\"Grade1\" ItemDropChance=\"30\" />", stage);
			// One surely drop appears five times, once under each difficulty. Traced for OhMyGod,
			// four steps above Normal: gold is 100+4*70 = 380, soul is 50+4*25 = 150 and the item
			// chance is 10+4*3 = 22.
			Assert.Equal(5, Regex.Matches(stage, "<SurelyItemList ItemDropIndex=\"Grade2\" />").Count);
			// the fourth step up: gold +70% and soul +50% a step, the item chance +3 a step
			Assert.Contains("<Difficult_OhMyGod>\n      <DropItem Gold=\"380\" Soul=\"150\" ItemChance=\"22\">", stage);

			string o = tool.Run("StageToolScene", "send StageToolScene LoadButton", "tap StageToolScene/m_loadPanel/m_buttolList/Cave1", "show " + drop);
			Assert.Contains("m_infoLabel\n        m_text  \"Grade1\"", o);
		}
	}

	[Fact]
	public void OnAGermanMachineTheStageToolReadsAndWritesTheTablesDecimalsWithADot()
	{
		using (var tool = new HostSession())
		{
			// "10.0" read in German is a hundred
			tool.Settings["LANG"] = "de_DE.UTF-8";
			// Only SaveButton runs, so BattleBasic1's row is written back from what was read.
			// Under de_DE a comma is the decimal sign, and the row must still show 10, not a
			// hundred.
			tool.Run("StageToolScene", "send StageToolScene SaveButton");
			Assert.Contains("<DropItem Gold=\"10\" Soul=\"10\" ItemChance=\"0\" />", Row(Data(tool, "StageScriptList.xml"), "BattleBasic1"));
		}
	}

	[Fact]
	public void D4_QuestToolAddsAQuestWithItsRewardAndSaves()
	{
		using (var tool = new HostSession())
		{
			const string reward = "QuestToolScene/m_questClearRewardInfo";
			// Tapping the start toggle once saves StartQuest as True. The typed gold is saved as
			// the first ItemList with ItemIndex 1 and 300, ahead of the BlackRune entry with 2.
			tool.Run("QuestToolScene", "send QuestToolScene AddButton", "type QuestToolScene/m_addPanel/m_indexNameInput Daily1",
				"send QuestToolScene/m_addPanel OKButton", "send QuestToolScene/m_questInfo/m_questTypeList set_value Daily",
				"tap QuestToolScene/m_questInfo/m_startQuestToggle", "type " + reward + "/m_goldInput 300", "send " + reward + " ShowItemList",
				"tap " + reward + "/m_itemLoadPanel/m_buttolList/BlackRune", "type " + reward + "/m_numItemInput 2", "send " + reward + " AddClearItem",
				"send QuestToolScene SaveButton");
			Assert.Matches("<Quest QuestIndex=\"\\d+\" QuestIndexName=\"Daily1\" Type=\"Daily\" StartQuest=\"True\" EnableReplay=\"False\" DirectProcess=\"False\">\n" +
				"    <ClearReward>\n      <ItemList ItemIndex=\"1\" ItemNum=\"300\" />\n      <ItemList ItemIndex=\"24\" ItemNum=\"2\" />", Data(tool, "QuestScriptList.xml"));
		}
	}

	[Fact]
	public void D5_ShopToolAddsAnOfferRefusesTheSameOfferTwiceAndSaves()
	{
		using (var tool = new HostSession())
		{
			// add builds an offer that costs MasuToken and gives three BlackRune. The offer's
			// index name is composed from the two names and the count, as MasuToken BlackRune_3.
			string[] add = { "send ShopToolScene AddButton", "send ShopToolScene/m_addPanel RequireItemLoad", "tap ShopToolScene/m_itemLoadPanel/m_buttolList/MasuToken",
				"send ShopToolScene/m_addPanel BuyItemLoad", "tap ShopToolScene/m_itemLoadPanel/m_buttolList/BlackRune",
				"type ShopToolScene/m_addPanel/m_numBuyItemInput 3", "send ShopToolScene/m_addPanel OKButton" };
			// The required count of 25 is typed into the shop info after OKButton, and the saved
			// RequireNum shows it.
			string o = tool.Run("ShopToolScene", With(add, "type ShopToolScene/m_shopInfo/m_requireItemInput 25", "send ShopToolScene SaveButton"));
			Assert.Matches("<ShopScript Index=\"\\d+\" IndexName=\"MasuToken BlackRune_3\" Category=\"MasuToken\" RequireIndex=\"8\" RequireNum=\"25\" BuyIndex=\"24\" BuyNum=\"3\" />",
				Data(tool, "ShopScriptList.xml"));

			// This Run starts from the saved table, which already holds that offer, so the same
			// add only logs the duplicate message.
			o = tool.Run("ShopToolScene", add);
			Assert.Contains("Duplicate Shop, MasuToken BlackRune_3", o);
		}
	}

	[Fact]
	public void D6_UnitToolAddsAUnitGivesItASkillForEveryGradeAndSaves()
	{
		using (var tool = new HostSession())
		{
			// Slot0/0 opens the picker for the first skill slot. After Guard is chosen, the shown
			// explanation must contain 20, the Start value that every grade saves. The slot count
			// 2 and the skill are then copied to grades 1 to 6.
			string output = tool.Run("UTScene", "send UTScene AddButton", "type UTScene/m_addPanel/m_unitIndexNameInput Paladin", "send UTScene/m_addPanel OKButton",
				"send UTScene/m_unitInfo/m_unitTypeList set_value Defender", "tap UTScene/m_skillInfo/Slot0/0",
				"tap UTScene/m_skillInfo/m_selectPanel/m_buttolList/Guard", "show UTScene/m_skillInfo/Slot0", "send UTScene/m_skillInfo/m_skillSlotList set_value 2",
				"send UTScene/m_skillInfo AllGradeSameButton", "send UTScene SaveButton");
			Assert.Matches("m_skillExplainList0\\s+m_text  \"[^\"]*20[^\"]*\"", output);
			string unit = Row(Data(tool, "UnitScriptList.xml"), "Paladin");
			Assert.Matches("Index=\"\\d+\" IndexName=\"Paladin\" StartGrade=\"1\" MaxGrade=\"1\" PotentialGrade=\"1\" Type=\"Defender\"", unit);
			for (int grade = 1; grade <= 6; grade++)
				Assert.Contains(string.Format("<GradeData_{0} Enhance=\"{0}\" SkillSlot=\"2\" Start=\"20\" />", grade), unit);
		}
	}

	[Fact]
	public void D7_ItemToolRefusesANamelessItemAddsOneAndSavesAndTheGameStartsOnTheSavedTables()
	{
		using (var tool = new HostSession())
		{
			const string info = "ITScene/m_itemInfo";
			// The first OKButton runs with an empty name, so ITAddPanel logs its prompt and
			// returns before GetItemData. The saved index is read from m_itemIndexLabel's text and
			// not assumed, since the add panel takes a new index each time it opens.
			string o = tool.Run("ITScene", "send ITScene AddButton", "send ITScene/m_addPanel OKButton", "type ITScene/m_addPanel/m_indexNameInput MoonStone",
				"send ITScene/m_addPanel OKButton", "show " + info + "/m_itemIndexLabel", "send " + info + "/m_itemTypeList set_value Rune",
				"send " + info + "/m_dropTypeList set_value Grade3", "send " + info + "/m_priceList set_value 120", "tap " + info + "/m_enableSellToggle",
				"send ITScene SaveButton");
			Assert.Contains("아이템인덱스 네임을 입력 해 주세요.", o);
			string index = Regex.Match(o, "\"인덱스 : (\\d+)\"").Groups[1].Value;
			// Icon is never set and is saved as the index name, MoonStone.
			Assert.Contains("<ItemScript Index=\"" + index + "\" IndexName=\"MoonStone\" EnableSell=\"True\" Type=\"Rune\" DropType=\"Grade3\" Price=\"120\" Icon=\"MoonStone\" />",
				Data(tool, "ItemScriptList.xml"));

			// This Run starts the game on the tables saved above; reaching TownScene without any
			// exception in the output shows they load.
			o = tool.Run(null, ToTown);
			Assert.Contains("[Scene] TownScene", o);
			Assert.DoesNotContain("Exception", o);
		}
	}

	[Fact]
	public void D8_DirectionToolChangesTheAttackerLoadsADirectionSetsItsEndTimeAndSaves()
	{
		using (var tool = new HostSession())
		{
			const string file = "Skill/SkillDirection/NormalAttack.xml";
			// The seed lists Event, Sound and Effect in that order with EndTime 1.
			WriteData(tool, file, "<ROOT>\n  <Info EndTime=\"1\" />\n  <Event Value=\"0.5\" AttackerEvent=\"Attack\" DefenderEvent=\"Damage\" />\n" +
				"  <Sound Value=\"0.6\" SoundName=\"Slash\" />\n  <Effect Value=\"0.2\" AttachIndex=\"Weapon\" EffectName=\"SlashFx\" PosX=\"0\" PosY=\"0\" PosZ=\"0\" />\n</ROOT>");
			// Tile2_2 is tapped twice before unit list entry 11 is picked, and the shown model
			// must then be Knight.
			string o = tool.Run("SDToolScene", "tap TileManager/Tile2_2", "tap TileManager/Tile2_2", "tap SDToolScene/m_unitListPanel/m_listGrid/11",
				"show Unit/m_model", "send SDToolScene Load", "tap SDToolScene/m_loadFilePanel/m_grid/NormalAttack",
				"type SDToolControllerPanel/m_endTimeInput 2", "send SDToolControllerPanel SetEndTime", "send SDToolScene Save");
			Assert.Contains("m_model\n  Knight\n", o);
			// After Save, EndTime is 2 and the entries come out as Effect, Event and Sound, the
			// order of their Values 0.2, 0.5 and 0.6 rather than the seeded order.
			Assert.Contains("<ROOT>\n  <Info EndTime=\"2\" />\n  <Effect Value=\"0.2\" AttachIndex=\"Weapon\" EffectName=\"SlashFx\" PosX=\"0\" PosY=\"0\" PosZ=\"0\" />\n" +
				"  <Event Value=\"0.5\" AttackerEvent=\"Attack\" DefenderEvent=\"Damage\" />\n  <Sound Value=\"0.6\" SoundName=\"Slash\" />\n</ROOT>", Data(tool, file));
		}
	}

	[Fact]
	public void D8_DirectionToolPlaysAnAttackTagToItsEndAndAddsAnEventAnEffectAndASoundFromItsPickersThatLoadBack()
	{
		using (var tool = new HostSession())
		{
			const string panel = "SDToolControllerPanel", file = "Skill/SkillDirection/NormalAttack.xml";
			// Two seconds after PlayButton, the play button must read Play again. The effect
			// slider at 0.5 sets the time that the added event, effect and sound each take.
			string o = tool.Run("SDToolScene", "send SDToolScene Load", "tap SDToolScene/m_loadFilePanel/m_grid/NormalAttack", "send " + panel + " PlayButton",
				"wait 2", "show " + panel + "/m_playButton", "send " + panel + "/m_effectSlider set_value 0.5",
				"send " + panel + " AddEvent", "send " + panel + "/m_eventSettingPanel SelectAttackerEvent", "tap " + panel + "/m_eventSettingPanel/m_eventListGrid/Arrow",
				"send " + panel + " EndEvent", "send " + panel + " AddEffect", "send " + panel + "/m_effectSettingPanel EffectSelect",
				"tap " + panel + "/m_effectSettingPanel/m_effectListGrid/DeadEffect", "send " + panel + "/m_effectSettingPanel SelectAttacker",
				"send " + panel + " AddSound", "send " + panel + "/m_soundSettingPanel ShowSoundList", "tap " + panel + "/m_soundSettingPanel/m_soundListGrid/Shield",
				"send " + panel + "/m_soundSettingPanel SelectSound", "send " + panel + " EndSound", "send SDToolScene Save");
			Assert.DoesNotContain("Exception", o);
			Assert.Contains("m_text  \"Play\"", o);
			string direction = Data(tool, file);
			// Only an attacker event was picked, so DefenderEvent is saved empty; SelectAttacker
			// saves AttachIndex as Attacker.
			Assert.Contains("  <Event Value=\"0.5\" AttackerEvent=\"Arrow\" DefenderEvent=\"\" />\n  <Effect Value=\"0.5\" AttachIndex=\"Attacker\" EffectName=\"DeadEffect\" " +
				"PosX=\"0\" PosY=\"0\" PosZ=\"0\" />\n  <Sound Value=\"0.5\" SoundName=\"Shield\" />\n", direction);

			// Loading this file and saving it with no edit must give back the same text.
			tool.Run("SDToolScene", "send SDToolScene Load", "tap SDToolScene/m_loadFilePanel/m_grid/NormalAttack", "send SDToolScene Save");
			Assert.Equal(direction, Data(tool, file));
		}
	}

	[Fact]
	public void D9_SpriteToolWritesTheSheetOfTheModelItShoots()
	{
		using (var tool = new HostSession())
		{
			// Ten seconds are given for the shots, and Single requires exactly one png directly in
			// the session folder, since GetFiles searches only the top folder by default.
			tool.Run("SpriteToolScene", "wait 1", "send SpriteToolScene ScreenShotStart", "wait 10");
			string sheet = Directory.GetFiles(tool.Folder, "*.png").Single();
			// The check is on content: the file must begin with the first four bytes of the PNG
			// signature, not merely carry the extension.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(sheet).Take(4));
		}
	}

	[Fact]
	public void MapToolDeletingASpawnFreesItsSlotATileTakesOneSpawnOfAKindSavingNeedsALoadedMapAndAPropKeepsItsTurn()
	{
		using (var tool = new HostSession())
		{
			// A 2 by 1 map replaces the loaded one. A spawn on the first tile is selected and
			// removed with Delete, which frees slot 0, so the next NpcGen on that tile takes 0
			// again and a single GenObject remains.
			string o = tool.Run(Map, With(LoadMap, "type BattleMapTool/m_sizeX 2", "type BattleMapTool/m_sizeY 1", "send BattleMapTool Create", Tile,
				"send BattleMapTool NpcGen", "tap BattleMapTool/m_tileListObject/GenObject", "key Delete", Tile, "send BattleMapTool NpcGen",
				"send BattleMapTool Save", "show BattleMapTool/m_tileListObject"));
			Assert.Single(Regex.Matches(o, "  GenObject\n"));
			string map = Data(tool, "Map/BattleBasic1.xml");
			Assert.Contains("<TILE x=\"0\" y=\"0\" index=\"None\" level=\"1\" npcgen=\"0\" />", map);

			// no map loaded, no file name to save under
			tool.Run(Map, "type BattleMapTool/m_sizeX 4", "type BattleMapTool/m_sizeY 4", "send BattleMapTool Create", "send BattleMapTool Save");
			// No map was loaded in the previous Run, so its Save had no file name and the file
			// must be unchanged.
			Assert.Equal(map, Data(tool, "Map/BattleBasic1.xml"));

			// A Rock01 prop at angle 90 is put into the empty OBJECT element. Two taps and
			// RotateObject turn it to 180 while its position stays at x 1.2.
			WriteData(tool, "Map/BattleBasic1.xml", map.Replace("<OBJECT />", "<OBJECT><OBJ name=\"Rock01\" x=\"1.2\" y=\"0\" z=\"0\" angle=\"90\" /></OBJECT>"));
			tool.Run(Map, With(LoadMap, "tap Rock01", "tap Rock01", "send BattleMapTool/m_objectPopupMenu RotateObject", "send BattleMapTool Save"));
			Assert.Contains("<OBJ name=\"Rock01\" x=\"1.2\" y=\"0\" z=\"0\" angle=\"180\" />", Data(tool, "Map/BattleBasic1.xml"));

			// a second npc spawn on the first tile is refused, so the next one takes the next slot on the next tile
			tool.Run(Map, With(LoadMap, Tile, "send BattleMapTool NpcGen", "tap BattleMapTool/m_tileListObject/MapTile#1", "send BattleMapTool NpcGen", "send BattleMapTool Save"));
			// The first tile keeps slot 0 and refuses a second npc spawn, so the spawn on
			// MapTile#1 takes slot 1.
			Assert.Contains("<TILE x=\"0\" y=\"0\" index=\"None\" level=\"1\" npcgen=\"0\" />\n    <TILE x=\"1\" y=\"0\" index=\"None\" level=\"1\" npcgen=\"1\" />",
				Data(tool, "Map/BattleBasic1.xml"));
		}
	}

	[Fact]
	public void SkillToolKeepsEachLevelApartAndALoadedSkillWithBuffsSavesBackUnchanged()
	{
		using (var tool = new HostSession())
		{
			const string info = "SkillToolScene/m_skillInfo";
			// Level 2's cool time is set to 9, then level 1 is shown again, and another skill is
			// loaded before saving. Each step must leave the edit only on level 2.
			tool.Run("SkillToolScene", "send SkillToolScene LoadButton", "tap SkillToolScene/m_loadPanel/m_buttolList/NormalAttack",
				"send " + info + "/m_skillLevelList set_value 2", "send " + info + " ChangeLevel", "type " + info + "/m_skillLevelInfo/m_coolTimeInput 9",
				"send " + info + "/m_skillLevelList set_value 1", "send " + info + " ChangeLevel",
				"send SkillToolScene LoadButton", "tap SkillToolScene/m_loadPanel/m_buttolList/Guard", "send SkillToolScene SaveButton");
			string skills = Data(tool, "SkillScriptList.xml");
			// Level 1 must carry no CoolTime, while level 2 has CoolTime 9 ahead of its PD of 110.
			Assert.Matches("Level=\"1\">\\s*<SkillData PD=\"100\"[^\n]*\n\\s*</LevelData>\\s*<LevelData Level=\"2\">\\s*<SkillData CoolTime=\"9\" PD=\"110\"", Row(skills, "NormalAttack"));
			// Guard was only loaded and saved, so its buff values come back as they were: 20 at
			// level 1, rising by 5 to 40 at level 5.
			for (int level = 1; level <= 5; level++)
				Assert.Contains("<Buff KeepTurn=\"2\" Type=\"AddStatBuff\" ActiveMessage=\"SkillTarget\" TargetIndex=\"TargetUnit\" Status=\"PhysicalDefence\" Value=\"" + (15 + 5 * level) + "\" />", Row(skills, "Guard"));
		}
	}

	[Fact]
	public void StageToolKeepsEachDifficultysRewardsApartWhenSwitching()
	{
		using (var tool = new HostSession())
		{
			// Gold 999 is typed while Hard is shown, then Normal is shown again before saving.
			// Normal must keep 10, and Hard must take 999 with its soul of 15 untouched.
			tool.Run("StageToolScene", "send StageToolScene LoadButton", "tap StageToolScene/m_loadPanel/m_buttolList/BattleBasic1",
				"send StageToolScene/m_currDifficultList set_value Hard", "send StageToolScene ChangeDifficult", "type StageToolScene/m_dropITemInfo/m_goldInput 999",
				"send StageToolScene/m_currDifficultList set_value Normal", "send StageToolScene ChangeDifficult", "send StageToolScene SaveButton");
			string stage = Row(Data(tool, "StageScriptList.xml"), "BattleBasic1");
			Assert.Contains("<Difficult_Normal>\n      <DropItem Gold=\"10\" Soul=\"10\"", stage);
			Assert.Contains("<Difficult_Hard>\n      <DropItem Gold=\"999\" Soul=\"15\"", stage);
		}
	}

	[Fact]
	public void ItemToolDropsARemovedItemAndACopyTakesTheSelectedItemsValuesUnderItsOwnName()
	{
		using (var tool = new HostSession())
		{
			// GreenRune is removed. BlackRune is then loaded and copied under the name GreyRune,
			// which takes BlackRune's type, Grade2, price 40 and icon, while BlackRune itself
			// stays in the table.
			tool.Run("ITScene", "send ITScene LoadButton", "tap ITScene/m_loadPanel/m_buttolList/GreenRune", "send ITScene RemoveButton",
				"send ITScene LoadButton", "tap ITScene/m_loadPanel/m_buttolList/BlackRune", "send ITScene CopyButton",
				"type ITScene/m_addPanel/m_indexNameInput GreyRune", "send ITScene/m_addPanel OKButton", "send ITScene SaveButton");
			string items = Data(tool, "ItemScriptList.xml");
			Assert.DoesNotContain("GreenRune", items);
			Assert.Contains("IndexName=\"GreyRune\" EnableSell=\"True\" Type=\"Rune\" DropType=\"Grade2\" Price=\"40\" Icon=\"BlackRune\"", items);
			Assert.Contains("IndexName=\"BlackRune\"", items);
		}
	}
}
