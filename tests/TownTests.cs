/*
 * Builds each cloud backup as XML text, plays it through HostSession.PlayFromBackup, and checks
 * both the transcript and the closing backup. Backup assembles the team and bag from mates and
 * index-count pairs. Today and Offers add timer and shop state tied to the current second. Item,
 * Unit and Shown read results back. The T3 restart test drives a HostSession itself so it can run
 * twice on the same saves.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

/// <summary>
/// The town's team, growth, skill, bag, shop and timer jobs (T1-T6), played by a returning player: the game signs in
/// and restores a cloud backup written here (AndMenuPanel.LoadData), the lines are typed, and a closing backup
/// (Escape, GameEndPanel.BackupData) is read for the saved results.
/// </summary>
public class TownTests
{
	const string Team = "TownScene/m_teamManager", Shop = "TownScene/m_shopPanel", Bag = "TownScene/m_invenPanel";
	/// <summary>
	/// Knight is unit 11 at level 5, grade 2 of 3, and Naby is unit 10 at level 10, grade 1 of 3.
	/// Hunter, unit 12, is only met unless a test adds it as a mate.
	/// </summary>
	const string Knight = "<Mate UnitIndex=\"11\" Level=\"5\" Grade=\"2\" MaxGrade=\"3\" />", Naby = "<Mate UnitIndex=\"10\" Level=\"10\" Grade=\"1\" MaxGrade=\"3\" />";
	const string Quests = "<Quest><Remove Index=\"1\" /><Remove Index=\"2\" /><Remove Index=\"3\" /><Remove Index=\"10\" /></Quest>";

	/// <summary>The player is level 40 at grade 3 (ready for rebirth) and has met Hunter; items are index, count pairs.</summary>
	static string Backup(string mates, int[] items, string more = "<Timer />")
	{
		// Items are read in pairs, so { 1, 1000, 2, 500 } gives 1,000 of index 1 (gold) and 500 of
		// index 2 (soul). An odd last number is dropped.
		string inven = string.Concat(Enumerable.Range(0, items.Length / 2).Select(i => "<Item Index=\"" + items[2 * i] + "\" Num=\"" + items[2 * i + 1] + "\" />"));
		// The Inven Num of 50 is the bag's slot count. The caps test replaces the exact text
		// <Inven Num="50">, so if its form changed, that test would stay at 50 slots.
		return "<ROOT>" + more + "<Team SelectPlayer=\"1\"><Player UnitIndex=\"1\" Level=\"40\" Grade=\"3\" MaxGrade=\"3\" />" + mates + "<Meet Index=\"12\" /></Team>"
			+ "<Inven Num=\"50\">" + inven + "</Inven>" + Quests + "</ROOT>";
	}

	static string Play(string backup, out XmlDocument saved, params string[] lines)
	{
		return HostSession.PlayFromBackup(backup, out saved, null, lines);
	}

	static int Item(XmlDocument saved, int index)
	{
		// An item missing from the bag reads as 0, so a spent-out item and an entry kept at zero
		// look alike here. The caps test reads the entry itself to tell them apart.
		return int.Parse(saved.SelectSingleNode("ROOT/Inven/Item[@Index='" + index + "']/@Num")?.Value ?? "0");
	}

	static string Unit(XmlDocument saved, int index, string attribute)
	{
		// The * matches Player and Mate elements alike. An absent unit gives null, as the refusal
		// test expects for Hunter.
		return saved.SelectSingleNode("ROOT/Team/*[@UnitIndex='" + index + "']/@" + attribute)?.Value;
	}

	/// <summary>What the first "show PATH" printed.</summary>
	static string Shown(string output, string path)
	{
		// The "> " prefix and the trailing newline make this match only the echoed command for
		// exactly this path, not a deeper one. A path never shown gives -1 here, and Substring
		// throws.
		int start = output.IndexOf("> show " + path + "\n");
		return output.Substring(start, output.IndexOf("\n>", start + 1) - start);
	}

	/// <summary>Timers count from today's midnight; the second given is now.</summary>
	static string Today(out int now)
	{
		// The module initializer in HostSession puts local time in the noon hour, so now falls
		// between 43,200 and 46,799. T6's shop time of now - 7195 therefore stays on the same day.
		DateTime time = DateTime.Now;
		now = (int)(time - time.Date).TotalSeconds;
		return "<Timer InstallYear=\"" + time.Year + "\" InstallMonth=\"" + time.Month + "\" InstallDay=\"" + time.Day + "\" />";
	}

	/// <summary>The gold offers in their slots: shop index, discount, stock.</summary>
	static string Offers(int now, string refreshes, params int[] offers)
	{
		// Refresh="False" with Time set to now makes the offers current. Each triple becomes one
		// slot, so (2, 0, 5) is shop item 2 at no discount with five in stock. The refresh
		// counters come in as raw attribute text.
		return "<Shop " + refreshes + " Refresh=\"False\" Time=\"" + now + "\"><Category Index=\"Gold\">" + string.Concat(Enumerable.Range(0, offers.Length / 3)
			.Select(i => "<Item Index=\"" + offers[3 * i] + "\" Discount=\"" + offers[3 * i + 1] + "\" SellNum=\"" + offers[3 * i + 2] + "\" />")) + "</Category></Shop>";
	}

	[Fact]
	public void T1_TheTeamSortsByLevelTypeAndNameAndShowsAUnitsStatus()
	{
		string hunter = "<Mate UnitIndex=\"12\" Level=\"7\" Grade=\"3\" MaxGrade=\"4\" />";
		// The Defender job is unlocked first, spending the ten of item 60. Then the list is sorted
		// three ways and Naby is selected.
		string o = Play(Backup(Knight + Naby + hunter, new[] { 60, 10 }), out XmlDocument saved, "send TownScene/m_playerPanel/m_newJobPanel OpenPanel Defender",
			"send TownScene/m_playerPanel/m_newJobPanel YesButton", "send " + Team + " OpenPanel",
			"send " + Team + "/m_teamListPanel LineupLevel", "show " + Team + "/m_teamListPanel/m_teamListGrid",
			"send " + Team + "/m_teamListPanel LineupType", "show " + Team + "/m_teamListPanel/m_teamListGrid",
			"send " + Team + "/m_teamListPanel LineupName", "show " + Team + "/m_teamListPanel/m_teamListGrid",
			"send " + Team + "/m_teamListPanel TeamSelect 10", "show " + Team + "/m_teamListPanel", "send TownScene/m_infoPanel DetailStatInfoEnter", "show TownScene/m_infoPanel");

		// Each sort prints three "lv N name" labels. By level the order is Naby (10), Hunter (7),
		// Knight (5); by type it is Knight, Naby, Hunter; by name it is Hunter, Knight, Naby.
		Assert.Equal("Naby Hunter Knight Knight Naby Hunter Hunter Knight Naby", string.Join(" ", Regex.Matches(o, "\"lv \\d+ (\\w+)\"").Select(m => m.Groups[1].Value).Take(9)));
		// Naby can still evolve; rebirth and combination are not offered for it.
		Assert.Matches("m_enhanceButton[^>]*m_evolutionButton", o);
		Assert.DoesNotContain("m_rebirthButton", o);
		Assert.Contains("\"Naby\"", o);
		Assert.Contains("\"Lv 10\"", o);
		Assert.Matches("m_statLabel\\s+m_text  \"\\d+\"\\s+m_statKoreanLabel\\s+m_text  \"HP\"", o);
		// The defender's job is unlocked for ten of the player's high soul stones.
		Assert.Equal("True", saved.SelectSingleNode("ROOT/Player/@EnableDefender").Value);
		Assert.Equal(0, Item(saved, 60));
	}

	[Fact]
	public void T2_GrowingUnitsSpendsWhatEachStepCostsAndChangesTheirSaves()
	{
		string rune = "<Rune><Rune Array=\"0\" ItemIndex=\"32\" ItemGrade=\"Highest\"><Main Array=\"0\" Status=\"PhysicalAttack\" Level=\"3\" /></Rune></Rune>";
		// Besides 2,000,000 gold and 1,000 soul, the backup holds the highest rune 32 under
		// ROOT/Rune. From there it is equipped on slot 0 and later removed with the potion toggle.
		string o = Play(Backup(Knight + Naby, new[] { 1, 2000000, 2, 1000, 11, 1, 20, 20, 21, 20, 22, 20, 24, 20, 40, 5, 60, 10, 66, 11 }, "<Timer />" + rune), out XmlDocument saved,
			"send " + Team + " OpenPanel", "send " + Team + "/m_teamListPanel TeamSelect 11",
			"send " + Team + " StrengthenEnter", "show " + Team + "/m_strengthenPanel", "send " + Team + "/m_strengthenPanel LevelUp", "send " + Team + " StrengthenExit",
			"send " + Team + " EvolutionEnter", "show TownScene/m_evolutionPanel", "send TownScene/m_evolutionPanel EvolutionDo",
			"send " + Team + " EnhanceEnter", "send TownScene/m_enhancePanel/m_equipList0 EnhanceEquipEnter",
			"send TownScene/m_enhancePanel/m_equipPanel/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick", "send TownScene/m_enhancePanel/m_equipPanel EquipComplete",
			"show TownScene/m_enhancePanel/m_equipList0", "send TownScene/m_enhancePanel/m_equipList0 EnhanceDeleteEnter",
			"tap TownScene/m_enhancePanel/m_deleteConfirmPanel/m_useCancelPotionToggle", "send TownScene/m_enhancePanel/m_deleteConfirmPanel ClickToggle",
			"send TownScene/m_enhancePanel/m_deleteConfirmPanel OKButton", "send " + Team + " EnhanceExit",
			"send " + Team + "/m_teamListPanel TeamSelect 12", "send " + Team + " CombinationEnter", "send " + Team + "/m_combinationPanel CombinationDo",
			"send TownScene/m_playerPanel PlayerRebirthEnter", "show TownScene/m_rebirthPanel", "send TownScene/m_rebirthPanel RebirthDo",
			"send TownScene/m_rebirthPanel/m_confirmPanel RebirthConfirmOK");

		Assert.Contains("\"250 soul\"", o);
		Assert.Contains("\"625 gold\"", o);
		Assert.Contains("\"150000 gold\"", o);
		Assert.Contains("\"11 / 10\"", o);
		Assert.Contains("\"Physical Attack +3 : 12%\"", o);
		Assert.Contains("\"1500000 gold\"", o);
		// Knight went from level 5 to 6 and from grade 2 to 3. Hunter, only met before, is now a
		// level-1 unit. Rebirth took the player from level 40 to 1 and raised the max grade from 3
		// to 5.
		Assert.Equal(new[] { "6", "3" }, new[] { Unit(saved, 11, "Level"), Unit(saved, 11, "Grade") });
		Assert.Equal("1", Unit(saved, 12, "Level"));
		Assert.Equal(new[] { "1", "5" }, new[] { Unit(saved, 1, "Level"), Unit(saved, 1, "MaxGrade") });
		// Gold: level up 625, evolution 150,000, combination 1,000, rebirth 1,500,000.
		Assert.Equal(2000000 - 625 - 150000 - 1000 - 1500000, Item(saved, 1));
		// The sum above leaves 348,375 gold. Soul is 1,000 less the 250 of the level up, and items
		// 40, 60, 66 and 11 are used up entirely.
		Assert.Equal(new[] { 750, 7, 15, 10, 10, 0, 0, 0, 0 }, new[] { 2, 20, 21, 22, 24, 40, 60, 66, 11 }.Select(i => Item(saved, i)));
		// The highest rune came off with the remover and is back in the bag.
		Assert.Null(saved.SelectSingleNode("ROOT/Team/Mate/Rune"));
		Assert.NotNull(saved.SelectSingleNode("ROOT/Rune/Rune[@ItemIndex='32']"));
	}

	[Fact]
	public void T3_ASkillIsLearnedFromItsBookStrengthenedForGoldAndStonesAndRemoved()
	{
		const string Skill = "TownScene/m_skillPanel";
		// The bag holds 10,000 gold, ten of item 5 (the skill stones) and two of item 80, which is
		// shown as the Guard book x2.
		string o = Play(Backup(Knight, new[] { 1, 10000, 5, 10, 80, 2 }), out XmlDocument saved, "send " + Team + " OpenPanel", "send " + Team + "/m_teamListPanel TeamSelect 11",
			"send " + Team + " SkillEnter", "show " + Skill + "/m_belongSkillListGrid", "send " + Skill + "/m_belongSkillListGrid/SkillList SkillListButton",
			"show " + Skill + "/m_strengthenDetailInfo", "send " + Skill + " SkillSelect", "show " + Skill + "/m_selectSkillListGrid",
			"send " + Skill + "/m_selectSkillListGrid/SkillList SkillListButton", "show TownScene/m_skillLearnPanel", "send TownScene/m_skillLearnPanel/m_buySkillLIstGrid/LearnSkillList SkillLearn",
			"send TownScene/m_learnSkillConfirmPanel YesButton", "send " + Skill + " SkillDoStrengthen", "show TownScene/m_skillStrengthenConfirmPanel",
			"send TownScene/m_skillStrengthenConfirmPanel YesButton", "show " + Skill + "/m_goldIcon", "send " + Skill + " SkillDoRemove", "send TownScene/m_removeSkillConfirmPanel YesButton",
			"send " + Skill + " SkillBelong", "send " + Skill + " SkillExit");

		Assert.Equal("Counter Rest Attack Shield Bash", string.Join(" ", Regex.Matches(Shown(o, Skill + "/m_belongSkillListGrid"), "m_text  \"([^\"]+)\"").Select(m => m.Groups[1].Value)));
		Assert.Matches("m_nameLabel\\s+m_text  \"Counter\"\\s+m_enableUseTypeLabel\\s+m_text  \"Basic Skill\"\\s+m_skillTypeLabel\\s+m_text  \"Active\"", o);
		// Grade 2 gives Knight two slots for learned skills, both free; the common Guard book is offered to a defender.
		Assert.Equal(2, Regex.Matches(Shown(o, Skill + "/m_selectSkillListGrid"), "m_text  \"\"").Count);
		Assert.Matches("LearnSkillList\\s+m_skillNameLabel\\s+m_text  \"Guard\"\\s+m_numLabel\\s+m_text  \"x2\"", o);
		Assert.DoesNotContain("m_alreadyLearnSprite", Shown(o, "TownScene/m_skillLearnPanel"));
		// At max grade 3 level n costs 2500 * 2^n gold and 3n stones: 5,000 and 3 for level 1, then 10,000 and 6 for level 2.
		Assert.Matches("m_goldIcon\\s+m_iconSprite\\s+m_numLabel\\s+m_text  \"5,000\"\\s+m_skillStoneIcon\\s+m_iconSprite\\s+m_numLabel\\s+m_text  \"3\"", Shown(o, "TownScene/m_skillStrengthenConfirmPanel"));
		Assert.Contains("\"10,000\"", Shown(o, Skill + "/m_goldIcon"));
		// One strengthening leaves 10,000 - 5,000 gold, 10 - 3 stones and one of the two books.
		// The learned skill 20 is then removed.
		Assert.Equal(new[] { 5000, 7, 1 }, new[] { 1, 5, 80 }.Select(i => Item(saved, i)));
		Assert.Null(saved.SelectSingleNode("ROOT/Team/Mate/Skill[@Index='20']"));
		Assert.Equal(new[] { "1", "1", "1" }, new[] { "NumLearnSkill", "NumStrengthenSkill", "NumRemoveSkill" }.Select(a => saved.SelectSingleNode("ROOT/Player/@" + a).Value));
	}

	[Fact]
	public void T3_ALearnedAndStrengthenedSkillStaysInItsSlotAfterARestart()
	{
		const string Skill = "TownScene/m_skillPanel";
		using (HostSession session = new HostSession())
		{
			session.PlaceBackup(Backup(Knight, new[] { 1, 10000, 5, 10, 80, 2 }));
			// This Run learns and strengthens but never backs up, so the skill can reach the
			// closing backup only through the local saves.
			session.Run(null, HostSession.SignIn.Concat(new[] { "send " + Team + " OpenPanel", "send " + Team + "/m_teamListPanel TeamSelect 11", "send " + Team + " SkillEnter", "send " + Skill + " SkillSelect",
				"send " + Skill + "/m_selectSkillListGrid/SkillList SkillListButton", "send TownScene/m_skillLearnPanel/m_buySkillLIstGrid/LearnSkillList SkillLearn",
				"send TownScene/m_learnSkillConfirmPanel YesButton", "send " + Skill + " SkillDoStrengthen", "send TownScene/m_skillStrengthenConfirmPanel YesButton" }).ToArray());
			// StartGame is used instead of LoadData, so this start loads the local saves and not
			// the cloud backup placed earlier.
			session.Run(null, new[] { "wait 7", "send LoginScene/m_andMenuPanel StartGame", "wait 5" }.Concat(HostSession.BackUp).ToArray());
			XmlDocument saved = session.ReadBackup();
			Assert.Equal("2", saved.SelectSingleNode("ROOT/Team/Mate/Skill[@Index='20' and @SlotIndex='Select1']/@Level")?.Value);
		}
	}

	[Fact]
	public void T4_AFullBagRefusesANewItemUntilRunesAreSoldAndTheBagIsExpanded()
	{
		// The bag's fifty slots hold five items (the refilled action points among them) and 45 runes: one highest and 44 plain ones.
		string runes = "<Rune><Rune Array=\"0\" ItemIndex=\"32\" ItemGrade=\"Highest\"><Main Array=\"0\" Status=\"PhysicalAttack\" Level=\"3\" /></Rune>" + string.Concat(Enumerable.Range(1, 44)
			.Select(i => "<Rune Array=\"" + i + "\" ItemIndex=\"30\" ItemGrade=\"Normal\"><Main Array=\"0\" Status=\"MaxHealthPoint\" Level=\"0\" /></Rune>")) + "</Rune>";
		// The buy steps are joined with \n so they can be pasted in twice; the whole script is
		// split back into lines at the end.
		string buy = "send " + Shop + "/m_shopList0 ShopBuyClick\nsend " + Shop + "/m_comfirmPanel CompleteTrade\nshow UIRoot";
		string o = Play(Backup(Knight, new[] { 1, 100000, 2, 500, 10, 3, 20, 5 }, Today(out int now) + runes + Offers(now, "FreeNum=\"3\"", 2, 0, 5)),
			out XmlDocument saved, ("send " + Bag + " OpenPanel\nshow " + Bag + "/m_invenNumLabel\nsend " + Shop + " OpenPanel\n" + buy + "\nsend " + Bag + " LumpSellEnter\n"
			+ "show " + Bag + "/m_lumpSellPanel/m_numRuneLabel\nsend " + Bag + "/m_lumpSellPanel LumpSellOK\nshow UIRoot\n"
			+ "send " + Bag + " ExpansionInvenEnter\nshow " + Bag + "/m_expansionInvenPanel\nsend " + Bag + "/m_expansionInvenPanel ExpansionInven\nwait 1\n"
			+ "send " + Bag + " ExpansionInvenEnter\nshow " + Bag + "/m_expansionInvenPanel\nsend " + Bag + "/m_expansionInvenPanel ExpansionInven\nshow " + Bag + "/m_invenNumLabel\n"
			+ buy + "\nsend " + Bag + "/m_invenGrid/InvenList InvenSelect\nshow UIRoot").Split('\n'));

		// The bag starts at 50 / 50. The 44 plain runes sell at 100 each and the highest rune
		// stays. Two expansions take the bag from 50 to 62 to 74 slots, and five items plus one
		// rune make the 6.
		Assert.Contains("\"50 / 50\"", o);
		Assert.Contains("The bag is full.", o);
		Assert.Contains("\"44 runes\"", o);
		Assert.Contains("Sold for 4400 gold.", o);
		Assert.Contains("\"10000\"", o);
		Assert.Contains("\"20000\"", o);
		Assert.Contains("\"6 / 74\"", o);
		Assert.Matches("DetailItemIconPanel\\s+m_itemIconSprite\\s+m_nameLabel\\s+m_text  \"Gold\"\\s+m_numLabel\\s+m_text  \"x74200\"", o);
		// Sold runes pay their price; each expansion costs double the last and adds twelve slots.
		Assert.Equal(100000 + 4400 - 10000 - 20000 - 200, Item(saved, 1));
		Assert.Equal(1, Item(saved, 12));
		Assert.Equal(new[] { "74", "2" }, new[] { saved.SelectSingleNode("ROOT/Inven/@Num").Value, saved.SelectSingleNode("ROOT/Inven/@ExpansonNum").Value });
		Assert.Single(saved.SelectNodes("ROOT/Rune/Rune"));
	}

	[Fact]
	public void T5_TheShopSellsAtItsDiscountUntilSoldOutAndRefreshesFreeThenForDoublingGoldOrCrystal()
	{
		string refresh = "send " + Shop + " ClickRefreshShop\nshow " + Shop + "/m_refreshConfirm";
		// The refresh confirm is shown four times: before the free, the gold and the crystal
		// refresh, and once more before cancelling.
		string o = Play(Backup(Knight, new[] { 1, 10000, 3, 5 }, Today(out int now) + Offers(now, "FreeNum=\"1\" GoldNum=\"2\" CrystalNum=\"0\"", 4, 15, 1, 2, 0, 3)),
			out XmlDocument saved, ("send " + Shop + " OpenPanel\nshow " + Shop + "\nsend " + Shop + "/m_shopList0 ShopBuyClick\nshow " + Shop + "/m_comfirmPanel\n"
			+ "send " + Shop + "/m_comfirmPanel CompleteTrade\nshow " + Shop + "/m_shopList0\n" + refresh + "\nsend " + Shop + "/m_refreshConfirm FreeClick\nwait 1\n"
			+ refresh + "\nsend " + Shop + "/m_refreshConfirm GoldClick\nwait 1\n" + refresh + "\nsend " + Shop + "/m_refreshConfirm CrystalClick\nwait 1\n"
			+ refresh + "\nsend " + Shop + "/m_refreshConfirm ClickCancelRefresh\nsend " + Shop + "/m_menuButtonList/ShopCategoryList#5 ClickCategory\n"
			+ "send " + Shop + "/m_shopList0 ShopBuyClick\nsend " + Shop + "/m_comfirmPanel CompleteTrade\nwait 1\nshow " + Shop + "/m_resultPanel").Split('\n'));

		// 400 gold at 15% off is 340; the one in stock sells out.
		Assert.Contains("\"Red Rune 5\"", o);
		Assert.Contains("\"15% off\"", o);
		Assert.Contains("\"-340\"", o);
		Assert.Contains("\"+5\"", o);
		Assert.Matches("m_shopList0(\\s+\\S+(  \"[^\"]*\")?)*?\\s+m_soldOutSprite", o);
		Assert.Contains("\"1 free refreshes\"", o);
		Assert.Contains("\"0 free refreshes\"", o);
		// Gold doubles with each paid refresh; crystal goes up by one with each crystal refresh.
		Assert.Equal(new[] { 400, 1, 800, 1, 800, 2 }, Regex.Matches(o, "\"x ([1-9]\\d*)\"").Select(m => int.Parse(m.Groups[1].Value)));
		// Gold paid out twice: 340 for the discounted rune and 400 for the one gold refresh, so
		// 10,000 - 740 = 9,260. The crystal refresh took one of the five crystals.
		Assert.Equal(10000 - 340 - 400, Item(saved, 1));
		Assert.Equal(new[] { 5, 4 }, new[] { Item(saved, 20), Item(saved, 3) });
		// Free goes from 1 to 0, gold from 2 to 3, and crystal from 0 to 1, one step per refresh.
		Assert.Equal(new[] { "0", "3", "1" }, new[] { "FreeNum", "GoldNum", "CrystalNum" }.Select(a => saved.SelectSingleNode("ROOT/Shop/@" + a).Value));
		// Fifty crystals bought with money: the billing stand-in leaves them unpaid and the result panel says so.
		Assert.Matches("m_title\\s+m_text  \"Purchase\"\\s+m_text\\s+m_text  \"The purchase was not made.\"", o);
		Assert.Equal("0", saved.SelectSingleNode("ROOT/Player/@BuyCrystal").Value);
	}

	[Fact]
	public void T6_ActionPointsStaminaAndTheShopComeBackWithTimeAndAPotionRefillsThePoints()
	{
		// Stamina and action points were last counted at this second, and the shop 7,195 seconds
		// ago, five seconds short of two hours. "NOW" is replaced after the string is built, so
		// both attributes get the same second.
		string backup = Backup("<Mate UnitIndex=\"11\" Level=\"5\" Grade=\"2\" MaxGrade=\"3\" CurrStamina=\"10\" MaxStamina=\"100\" LastStaminaTime=\"NOW\" />",
			new[] { 1, 1000, 2, 500, 3, 30, 10, 1 }, Today(out int now) + "<Player LastActionPointTime=\"NOW\" />" + Offers(now - 7195, "FreeNum=\"3\"", 2, 0, 1)).Replace("NOW", now.ToString());
		string o = Play(backup, out XmlDocument saved, "show TownScene/m_assetsPanel", "wait 280", "show TownScene/m_assetsPanel",
			"send TownScene/m_assetsDetailPanel OpenPanel", "show TownScene/m_assetsDetailPanel", "send TownScene/m_assetsDetailPanel AssetRecoveryActionPoint",
			"show UIRoot", "wait 1", "show TownScene/m_assetsPanel");

		Assert.Matches("\"1,000\"\\s+m_soulLabel\\s+m_text  \"500\"\\s+m_crystalLabel\\s+m_text  \"30\"\\s+m_actionPointLabel\\s+m_text  \"0 / 40\"", o);
		Assert.Contains("\"1 / 40\"", o);
		Assert.Contains("1 remaining action points were sold for 10 gold.", o);
		Assert.Contains("\"40 / 40\"", o);
		// The potion sells the one remaining point for 10 gold and fills the points to 40. Gold
		// becomes 1,000 + 10 = 1,010, item 4 holds the 40 points, and the single potion, item 10,
		// is gone.
		Assert.Equal(new[] { 1010, 40, 0 }, new[] { 1, 4, 10 }.Select(i => Item(saved, i)));
		// One stamina every 90 seconds; the shop's two hours ran out and its offers are due for renewal.
		Assert.Equal("13", Unit(saved, 11, "CurrStamina"));
		// The shop's clock reads 7,195 + 280 = 7,475 seconds, which is past 7,200.
		Assert.Equal("True", saved.SelectSingleNode("ROOT/Shop/@Refresh").Value);
	}

	[Fact]
	public void GrowthAndAJobAreRefusedWithTheirMessageWhenTheUnitOrThePurseFallsShort()
	{
		// Knight is at level 20, grade 2, and the bag holds only 100 gold and three of item 66.
		// Each growth step and the Ranger job therefore meets a shortage or a limit.
		string o = Play(Backup("<Mate UnitIndex=\"11\" Level=\"20\" Grade=\"2\" MaxGrade=\"3\" />" + Naby, new[] { 1, 100, 66, 3 }), out XmlDocument saved,
			"send " + Team + " OpenPanel", "send " + Team + "/m_teamListPanel TeamSelect 10", "send " + Team + " StrengthenEnter", "show " + Team + "/m_strengthenPanel",
			"send " + Team + " StrengthenExit", "send " + Team + "/m_teamListPanel TeamSelect 11", "send " + Team + " StrengthenEnter", "show " + Team + "/m_strengthenPanel",
			"send " + Team + " StrengthenExit", "send " + Team + " EvolutionEnter", "show TownScene/m_evolutionPanel", "send " + Team + " EvolutionExit",
			"send " + Team + "/m_teamListPanel TeamSelect 12", "send " + Team + " CombinationEnter", "show " + Team + "/m_combinationPanel", "send " + Team + " CombinationExit",
			"send TownScene/m_playerPanel PlayerEvolutionEnter", "show UIRoot", "send TownScene/m_playerPanel PlayerRebirthEnter", "show TownScene/m_rebirthPanel",
			"send TownScene/m_playerPanel/m_newJobPanel OpenPanel Ranger", "send TownScene/m_playerPanel/m_newJobPanel YesButton", "show UIRoot");

		// Naby lacks soul and gold; Knight is at the player's level cap, which hides the shortage.
		Assert.Matches("m_requireSoulLabel\\s+m_text  \"500 soul\"\\s+m_requireGoldLabel\\s+m_text  \"1250 gold\"\\s+m_lackAssetsLabel\\s+m_text  \"Not enough soul or gold.\"", o);
		Assert.Matches("m_limitPlayerLevelLabel\\s+m_text  \"Max Lv.20\"", o);
		Assert.Single(Regex.Matches(o, "Not enough soul or gold."));
		Assert.Contains("\"3 / 10\"", o);
		Assert.Equal(3, Regex.Matches(o, "Not enough materials or gold.").Count);
		Assert.Contains("Already at the highest grade.", o);
		Assert.Contains("Not enough assets.", o);
		// Nothing was spent or changed. Gold, item 66, Knight's level and grade, the missing
		// Hunter and the locked Ranger job are all as the backup had them.
		Assert.Equal(new[] { 100, 3 }, new[] { 1, 66 }.Select(i => Item(saved, i)));
		Assert.Equal(new[] { "20", "2" }, new[] { Unit(saved, 11, "Level"), Unit(saved, 11, "Grade") });
		Assert.Null(Unit(saved, 12, "Level"));
		Assert.Equal("False", saved.SelectSingleNode("ROOT/Player/@EnableRanger").Value);
	}

	[Fact]
	public void CountsAndPricesStopAtTheirCapsAndASpentItemLeavesTheBagUnlessItIsKept()
	{
		string rune = "<Rune><Rune Array=\"0\" ItemIndex=\"30\" ItemGrade=\"Normal\"><Main Array=\"0\" Status=\"MaxHealthPoint\" Level=\"0\" /></Rune></Rune>";
		// Gold starts at 2,100,000,000, and the 500 soul pays Naby's level up exactly. The swapped
		// Inven line gives 158 slots after nine expansions, since 50 + 9 × 12 = 158.
		string backup = Backup(Naby, new[] { 1, 2100000000, 2, 500, 60, 10 }, Today(out int now) + rune + Offers(now, "FreeNum=\"0\" GoldNum=\"12\" CrystalNum=\"25\"", 2, 0, 1));
		string o = Play(backup.Replace("<Inven Num=\"50\">", "<Inven Num=\"158\" ExpansonNum=\"9\">"), out XmlDocument saved,
			"send " + Bag + " LumpSellEnter", "send " + Bag + "/m_lumpSellPanel LumpSellOK", "show UIRoot", "send " + Team + " OpenPanel", "send " + Team + "/m_teamListPanel TeamSelect 10",
			"send " + Team + " StrengthenEnter", "send " + Team + "/m_strengthenPanel LevelUp", "send TownScene/m_playerPanel/m_newJobPanel OpenPanel Defender",
			"send TownScene/m_playerPanel/m_newJobPanel YesButton", "send " + Bag + " OpenPanel", "send " + Bag + " ExpansionInvenEnter", "show " + Bag + "/m_expansionInvenPanel",
			"send " + Shop + " OpenPanel", "send " + Shop + " ClickRefreshShop", "show " + Shop + "/m_refreshConfirm");

		// Gold at 2,100,000,000 takes no more, so the sale adds nothing and the level up takes 1,250.
		Assert.Contains("Sold for 100 gold.", o);
		Assert.Equal(2100000000 - 1250, Item(saved, 1));
		// By T4's doubling from 10,000, the tenth expansion would cost 5,120,000. The shown
		// 1,280,000 is 10,000 × 2^7, where the price stops.
		Assert.Contains("\"1280000\"", o);
		Assert.Contains("\"x 128000\"", o);
		// In T5 the crystal price rose from 1 to 2 as CrystalNum went from 0 to 1, so 25 would
		// give 26. The shown 20 is the cap.
		Assert.Contains("\"x 20\"", o);
		// Soul is kept at zero; the spent soul stones leave the bag.
		Assert.Equal("0", saved.SelectSingleNode("ROOT/Inven/Item[@Index='2']/@Num").Value);
		Assert.Null(saved.SelectSingleNode("ROOT/Inven/Item[@Index='60']"));
	}
}
