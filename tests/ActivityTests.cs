/*
 * Each test builds a cloud backup as XML text and plays a list of host commands through Play. The
 * commands are "send", "wait", "show" and "tap" lines, run between sign-in and the closing backup.
 * Each test then asserts on the text the host printed and on the XmlDocument saved at the end.
 * Saved reads one attribute from that document by XPath under ROOT. Time-dependent tests write
 * timestamps as seconds since the game's epoch minus an offset, so elapsed time is simulated
 * without waiting. Output is often split at echoed command lines such as "> send ..." so an
 * assertion sees only what one stretch of the script printed.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

/// <summary>
/// The town activities (jobs A1-A5), played by a returning player: the game starts, signs in and restores the
/// player's cloud backup (AndMenuPanel.LoadData), and at the end backs up again (Escape, GameEndPanel.BackupData),
/// so the saved results are read from that backup. The backup holds a team mate (Knight, level 20) and assets.
/// </summary>
public class ActivityTests
{
	/// <summary>
	/// Builds the backup as raw text, so every argument must already be well-formed XML. mate and
	/// player are spliced inside their tags as extra attributes, items as extra Item elements, and
	/// more as extra top-level elements after Quest. Item 1 is gold and item 2 is soul, as the
	/// Received Gold and Received Soul asserts below confirm against their counts. An empty
	/// argument adds nothing but a space inside the tag.
	/// </summary>
	static string Backup(string mate = "", string items = "", string more = "", string player = "")
	{
		return "<ROOT><Timer /><Team SelectPlayer=\"1\"><Player UnitIndex=\"1\" Level=\"3\" Grade=\"1\" MaxGrade=\"3\" " + player + " />"
			+ "<Mate UnitIndex=\"11\" Level=\"20\" Grade=\"2\" MaxGrade=\"3\" " + mate + " /></Team>"
			+ "<Inven Num=\"50\"><Item Index=\"1\" Num=\"100000\" /><Item Index=\"2\" Num=\"50000\" />" + items + "</Inven>"
			+ "<Quest><Remove Index=\"1\" /><Remove Index=\"2\" /><Remove Index=\"3\" /><Remove Index=\"10\" /></Quest>" + more + "</ROOT>";
	}

	/// <summary>The stages cleared with three stars at every difficulty, as the backup lists them.</summary>
	static string Cleared(params int[] stages)
	{
		// Builds one Complete per stage index, each with five Difficult children at score 100,
		// reward taken and one clear. For example, Cleared(11) yields a single Complete whose five
		// children run from Normal to OhMyGod. With no indexes the result is an empty Stage
		// element.
		return "<Stage>" + string.Concat(stages.Select(i => "<Complete Index=\"" + i + "\" EnableRandom=\"False\">" + string.Concat(new[] { "Normal", "Hard", "Hell", "Impossible", "OhMyGod" }
			.Select(d => "<Difficult Index=\"" + d + "\" MaxScore=\"100\" RecieveClearReward=\"True\" ClearNum=\"1\" />")) + "</Complete>")) + "</Stage>";
	}

	/// <summary>Plays the lines between sign-in and the closing backup; returns what the host printed and the backup.</summary>
	static string Play(string backup, out XmlDocument saved, string adResult = null, params string[] lines)
	{
		// adResult stays null in most tests; only the ad test passes "Skipped" and "Failed".
		// Callers that build their lines with Concat pass a finished array for the params.
		return HostSession.PlayFromBackup(backup, out saved, adResult, lines);
	}

	static string Saved(XmlDocument saved, string path)
	{
		// The ?. returns null when the node is absent, so callers write ?? "0" where an item spent
		// to zero may be dropped from the backup. The path should end at an attribute, because an
		// element node's Value is null.
		return saved.SelectSingleNode("ROOT/" + path)?.Value;
	}

	const string Arbeit = "TownScene/m_arbeitPanel", Lab = "TownScene/m_laboratoryPanel", Ad = "TownScene/m_advertisingPanel";

	[Fact]
	public void A1_ArbeitSlotsUpToFiveThenAUnitWorksAndEndsEarlyForHalfItsEarnings()
	{
		// Buys one slot as four newline-joined lines. Repeating it four times and splitting with
		// SelectMany gives sixteen single lines. Those four purchases bring the saved Num to 5,
		// and the following AddArbeitSlot prints the refusal. The 300 of item 3 in the backup pays
		// for the purchases and is asserted spent at the end.
		string buySlot = "send " + Arbeit + " AddArbeitSlot\nwait 1\nsend " + Arbeit + "/m_arbeitAddSLotPanel YesButton\nwait 1";
		// After the slots, the unit works for a recruiting time of 1 and is ended early after a
		// 121-second wait. The "show" of the grid before ArbeitEnd captures the earnings label.
		string output = Play(Backup(items: "<Item Index=\"3\" Num=\"300\" />"), out XmlDocument saved, null,
			new[] { "send " + Arbeit + " OpenPanel", "wait 1" }
			.Concat(Enumerable.Repeat(buySlot, 4).SelectMany(s => s.Split('\n')))
			.Concat(new[] { "send " + Arbeit + " AddArbeitSlot", "show UIRoot" })
			.Concat(new[] { "send " + Arbeit + "/m_arbiteListGrid/ArbeitingList ArbeitChange", "wait 1",
				"send " + Arbeit + "/m_arbeitListPanel/m_arbeitEnableUnitListGrid/UnitIcon UnitClick",
				"send " + Arbeit + "/m_arbeitListPanel/m_recrutTimeList set_value 1",
				"send " + Arbeit + "/m_arbeitListPanel ChangeRecrutingTime", "show " + Arbeit + "/m_arbeitListPanel",
				"send " + Arbeit + "/m_arbeitListPanel Summit", "wait 121", "show " + Arbeit + "/m_arbiteListGrid",
				"send " + Arbeit + "/m_arbiteListGrid/ArbeitingList ArbeitEnd", "wait 1", "send " + Arbeit + "/m_arbeitEndPanel ArbeitEndOK", "wait 1", "show UIRoot" })
			.ToArray());

		Assert.Contains("No more work slots can be added.", output);
		// Worked: 45 a minute over the two whole minutes inside the 121-second wait prints "Earned
		// 90". Ending early pays half, which is 45, so gold goes from 100000 to 100045. No Slot
		// stays saved, and the give-up count rises on both the top-level Player and the Team mate.
		Assert.Contains("\"45 a minute\"", output);
		Assert.Contains("\"Earned 90\"", output);
		Assert.Contains("Received 45 Gold.", output);
		Assert.Equal("5", Saved(saved, "Arbeit/@Num"));
		Assert.Null(saved.SelectSingleNode("ROOT/Arbeit/Slot"));
		Assert.Equal("1", Saved(saved, "Player/@NumGiveupArbeit"));
		Assert.Equal("1", Saved(saved, "Team/Mate/@NumGiveupArbeit"));
		Assert.Equal("100045", Saved(saved, "Inven/Item[@Index='1']/@Num"));
		Assert.Equal("0", Saved(saved, "Inven/Item[@Index='3']/@Num") ?? "0");
	}

	[Fact]
	public void A2_QuestListsAndAnAchievementCountedByGainedGoldRewardedOnce()
	{
		// The Achive list is seeded with five finished entries but has no GainGold entry. Watching
		// the ad in the middle of the script pays 3000 gold (as A4 shows), and that gain is what
		// the gold achievement counts: "(3000/1000)".
		string output = Play(Backup(more: "<Achive><Complete Index=\"TutorialClear\" Array=\"2\" /><Complete Index=\"JoinStoryTeam\" Array=\"1\" />"
				+ "<Complete Index=\"StoryClear\" Array=\"1\" /><Complete Index=\"MeetMasu\" Array=\"1\" /><Complete Index=\"UnlockJob\" Array=\"1\" /></Achive>"),
			out XmlDocument saved, null,
			"send TownScene/m_questPanel OpenPanel", "wait 1",
			"send TownScene/m_questPanel/m_questGrid/QuestList QuestListClick",
			"show TownScene/m_questPanel",
			"send TownScene/m_questPanel ClickCompleteStoryQuestList",
			"show TownScene/m_questPanel/m_questGrid",
			"send TownScene/m_questPanel QuestExit", "wait 1",
			"send " + Ad + " OpenPanel", "wait 5", "send " + Ad + " AdvertisingShow", "send " + Ad + " AdvertisingExit", "wait 1",
			"send TownScene/m_achivementPanel OpenPanel", "wait 1",
			"send TownScene/m_achivementPanel/m_achivementGrid/AchivementList QuestListClick",
			"show TownScene/m_achivementPanel",
			"send TownScene/m_achivementPanel AchivementRecieveReward", "wait 1",
			"send TownScene/m_achivementPanel/m_achivementGrid/AchivementList QuestListClick",
			"show TownScene/m_achivementPanel");

		Assert.Contains("\"[Guide] Your Name\"", output);
		Assert.Contains("\"Tell Naby your name.\"", output);
		Assert.Contains("\"[Story] Forest Patrol\"", output);
		Assert.Contains("\"Gain 1000 gold. (3000/1000)\"", output);
		// IndexOf finds the echo of the reward command, so the asserts below only see the list
		// redrawn after taking the reward. There the next tier reads 3000/10000 without the
		// complete sprite. The saved GainGold Array is 0 and 10 of item 3 is received.
		string afterReward = output.Substring(output.IndexOf("AchivementRecieveReward"));
		Assert.Contains("\"Gain 10000 gold. (3000/10000)\"", afterReward);
		Assert.DoesNotContain("m_completeSprite", afterReward);
		Assert.Equal("0", Saved(saved, "Achive/Complete[@Index='GainGold']/@Array"));
		Assert.Equal("10", Saved(saved, "Inven/Item[@Index='3']/@Num"));
	}

	[Fact]
	public void AQuestSavedAsDoneTwiceIsAskedAboutOnceAndYesTakesItsRewardBackForCrystals()
	{
		// Quest 1 appears twice in the removed list, which is what makes the duplicate panel open
		// at start.
		string twice = Backup().Replace("<Remove Index=\"1\" />", "<Remove Index=\"1\" /><Remove Index=\"1\" />");
		string output = Play(twice, out XmlDocument saved, null, "show TownScene/m_duplicateQuestPanel", "send TownScene/m_duplicateQuestPanel Yes", "wait 1");

		// Tutorial1's 500 gold back, 300 crystals given, the quest listed once.
		Assert.DoesNotContain("[host] TownScene/m_duplicateQuestPanel is inactive", output);
		Assert.Equal("99500", Saved(saved, "Inven/Item[@Index='1']/@Num"));
		Assert.Equal("300", Saved(saved, "Inven/Item[@Index='3']/@Num"));
		Assert.Equal(new[] { "1", "2", "3", "10" }, saved.SelectNodes("ROOT/Quest/Remove/@Index").Cast<XmlNode>().Select(n => n.Value));

		// Answering No closes the panel and changes no asset, yet the saved removed list still
		// holds quest 1 only once, as after Yes.
		output = Play(twice, out saved, null, "send TownScene/m_duplicateQuestPanel No", "wait 1", "show TownScene/m_duplicateQuestPanel");
		Assert.Contains("[host] TownScene/m_duplicateQuestPanel is inactive", output);
		Assert.Equal("100000", Saved(saved, "Inven/Item[@Index='1']/@Num"));
		Assert.Equal("0", Saved(saved, "Inven/Item[@Index='3']/@Num") ?? "0");
		Assert.Equal(new[] { "1", "2", "3", "10" }, saved.SelectNodes("ROOT/Quest/Remove/@Index").Cast<XmlNode>().Select(n => n.Value));
	}

	[Fact]
	public void A3_RunesAreMadeOneAndTenSoldComposedEvolvedAndStrengthened()
	{
		// Level 10 runes stay out of the strengthening list: High Move, then the Normal ones by name (Block, Critical, Evade, Move x3).
		string runes = "<Rune>" + string.Concat(new[] { "High Move", "Normal Block", "Normal Critical", "Normal Evade", "Normal Move", "Normal Move", "Normal Move" }.Select((r, i) =>
			"<Rune Array=\"" + i + "\" ItemIndex=\"" + (r[0] == 'H' ? 31 : 30) + "\" ItemGrade=\"" + r.Split(' ')[0] + "\"><Main Array=\"0\" Status=\"" + r.Split(' ')[1] + "\" Level=\"10\" /></Rune>")) + "</Rune>";
		// Both prefixes end with '#'; each call site appends the icon's position number, so "#1"
		// and "#0" address different icons in the grid.
		string compose = Lab + "/m_compositeRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon#", evolve = Lab + "/m_evolutionRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon#";
		// The script makes one rune and then ten, sells one of the ten and then the rest, and
		// composes. It then evolves four Normal runes and sells the result, and strengthens the
		// first rune listed. The sold array below keeps those three sale messages in that order.
		string output = Play(Backup(items: "<Item Index=\"21\" Num=\"1\" /><Item Index=\"24\" Num=\"12\" />", more: runes), out XmlDocument saved, null,
			"send " + Lab + " OpenPanel", "wait 1",
			"send " + Lab + "/m_makeRunePanel MakeRune", "wait 1", "show " + Lab + "/m_gainEnhanceRunePanel/m_gainLabel",
			"send " + Lab + "/m_gainEnhanceRunePanel GainEnhanceRuneOK", "wait 1",
			"send " + Lab + "/m_makeRunePanel Make10Rune", "wait 1",
			"send " + Lab + "/m_gain10EnhanceRunePanel/m_makeRuneList0 Sell", "show UIRoot",
			"send " + Lab + "/m_gain10EnhanceRunePanel AllSellEnhanceRune", "wait 1", "show UIRoot",
			"send " + Lab + " CompositeRune", "wait 1", "send " + compose + "1 EnhanceRuneIconClick", "send " + compose + "0 EnhanceRuneIconClick", "show UIRoot",
			"send " + compose + "2 EnhanceRuneIconClick", "show " + Lab + "/m_compositeRunePanel/m_goldIcon", "send " + Lab + "/m_compositeRunePanel RuneCompositeOK", "wait 1",
			"send " + Lab + "/m_gainEnhanceRunePanel GainEnhanceRuneOK", "send " + Lab + " EvolutionRune", "wait 1",
			"send " + evolve + "1 EnhanceRuneIconClick", "send " + evolve + "2 EnhanceRuneIconClick", "send " + evolve + "3 EnhanceRuneIconClick", "send " + evolve + "4 EnhanceRuneIconClick",
			"send " + Lab + "/m_evolutionRunePanel RuneEvolutionOK", "wait 1", "send " + Lab + "/m_gainEnhanceRunePanel SellEnhanceRune", "show UIRoot",
			"send " + Lab + " StrengthenRune", "wait 1",
			"send " + Lab + "/m_strengthenRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick",
			"send " + Lab + "/m_strengthenRunePanel RuneStrengthenOK", "wait 2");

		Assert.Matches("\"Gained [A-Za-z ]*Rune\"", output);
		// Each "Sold the rune for" line yields one number. Selling all the remaining made runes
		// prints a single line, so exactly three numbers are expected.
		int[] sold = System.Text.RegularExpressions.Regex.Matches(output, "Sold the rune for (\\d+) gold").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(3, sold.Length);
		// A single made rune sells for one of three grade prices. The remaining runes sold
		// together fall between 900 and 3600.
		Assert.Contains(sold[0], new[] { 100, 200, 400 });
		Assert.InRange(sold[1], 900, 3600);
		// A High rune is refused beside a Normal one; two Normal runes compose for 10,000 gold and 4,000 soul, Block kept at 10 - 5 with Critical added.
		Assert.Contains("Runes must be of the same grade.", output);
		Assert.Contains("\"10,000\"", output);
		// The composed rune is the only one saved with a second Main entry (Array 1), so the XPath
		// selects it.
		Assert.Equal(new[] { "Block", "5", "Critical" }, new[] { "Main[@Array='0']/@Status", "Main[@Array='0']/@Level", "Main[@Array='1']/@Status" }
			.Select(a => Saved(saved, "Rune/Rune[Main/@Array='1']/" + a)));
		// Four level 10 Normal runes evolve into a High one, sold for 200 gold; the made rune, the composed one and High Move stay.
		Assert.Equal(200, sold[2]);
		// Three runes are left. The strengthening list skips level 10 and composite runes, so the
		// made rune is the only one it can offer; the soul check below rests on that.
		Assert.Equal(3, saved.SelectNodes("ROOT/Rune/Rune").Count);
		Assert.Null(saved.SelectSingleNode("ROOT/Rune/Rune[Main/@Status='Evade']"));
		// Soul left is 50000 minus the 4000 compose cost minus the strengthening cost. That cost
		// is 200, 560 or 1200 depending on which grade the made rune came out as.
		Assert.Contains(50000 - 4000 - int.Parse(Saved(saved, "Inven/Item[@Index='2']/@Num")), new[] { 200, 560, 1200 });
		// Worked: 100000 gold, minus 22000 for making one rune and ten, minus 10000 for composing,
		// plus every sale. Strengthening costs no gold here.
		Assert.Equal((100000 - 22000 - 10000 + sold.Sum()).ToString(), Saved(saved, "Inven/Item[@Index='1']/@Num"));
	}

	[Fact]
	public void AComposedRuneSoldFromTheGainPanelIsTheRuneThatIsSold()
	{
		// Three Normal level 10 runes; Block and Critical are composed, leaving Evade untouched.
		string runes = "<Rune>" + string.Concat(new[] { "Block", "Critical", "Evade" }.Select((status, i) =>
			"<Rune Array=\"" + i + "\" ItemIndex=\"30\" ItemGrade=\"Normal\"><Main Array=\"0\" Status=\"" + status + "\" Level=\"10\" /></Rune>")) + "</Rune>";
		string compose = Lab + "/m_compositeRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon#";
		string output = Play(Backup(more: runes), out XmlDocument saved, null, "send " + Lab + " OpenPanel", "wait 1", "send " + Lab + " CompositeRune", "wait 1",
			"send " + compose + "0 EnhanceRuneIconClick", "send " + compose + "1 EnhanceRuneIconClick", "send " + Lab + "/m_compositeRunePanel RuneCompositeOK", "wait 1",
			"send " + Lab + "/m_gainEnhanceRunePanel SellEnhanceRune", "show UIRoot");

		// The sale removes the composed rune itself, since both sources were consumed and only
		// Evade remains saved.
		Assert.Contains("Sold the rune for", output);
		Assert.Equal("Evade", Saved(saved, "Rune/Rune/Main/@Status"));
		Assert.Equal(1, saved.SelectNodes("ROOT/Rune/Rune").Count);
	}

	[Fact]
	public void A4_AnAdPaysItsRewardAndStartsTheCoolTime()
	{
		// The wait panel is shown after 1 second, while the ad is still being prepared. After 5
		// seconds the ad is shown, and 1 second later the panel is shown before and after
		// AdvertisingReset.
		string output = Play(Backup(), out XmlDocument saved, null,
			"send " + Ad + " OpenPanel", "wait 1", "show " + Ad + "/m_waitPanel", "wait 5",
			"send " + Ad + " AdvertisingShow", "wait 1", "show " + Ad, "send " + Ad + " AdvertisingReset", "show " + Ad + "/m_grid");

		Assert.Contains("\"Preparing the ad... 2\"", output);
		// Everything before the echo of the show command is cut away, so only lines printed once
		// the ad ran are checked.
		string afterAd = output.Substring(output.IndexOf("> send " + Ad + " AdvertisingShow"));
		// The cool time reads just under three minutes one second after the ad: 00:02:5x.
		Assert.Matches("\"Next ad 00:02:5\\d\"", afterAd.Split("AdvertisingReset")[0]);
		string[] parts = afterAd.Split("> send " + Ad + " AdvertisingReset");
		// The reward sprite appears exactly once before the reset and never after it. Gold gains
		// 3000, from 100000 to 103000.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(parts[0], "m_recieveRewardSprite"));
		Assert.DoesNotContain("m_recieveRewardSprite", parts[1]);
		Assert.Equal("103000", Saved(saved, "Inven/Item[@Index='1']/@Num"));
	}

	[Fact]
	public void A5_DungeonListsSuppressionTimerAndEndlessTrainingReset()
	{
		// The game clock now: the backup's Timer names no install day, so the game counts from 2015-01-01.
		int now = (int)(DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
		// Myst Time is two two-hour steps plus 100 seconds in the past. Event 31 starts now and
		// lasts a day. Event 51 started 3500 seconds ago with 3600 to run, so it closes 100
		// seconds into the session.
		string dungeon = string.Format("<Dungeon><Myst Myst0=\"0\" Myst1=\"0\" Myst2=\"0\" CurrNum=\"0\" MaxNum=\"3\" Time=\"{0}\" Endless=\"7\" EnableReset=\"True\" />"
			+ "<Event Index=\"31\" Start=\"{1}\" Duration=\"86400\" /><Event Index=\"51\" Start=\"{2}\" Duration=\"3600\" /></Dungeon>", now - 2 * 7200 - 100, now, now - 3500);
		string output = Play(Backup(more: dungeon), out XmlDocument saved, null,
			"send TownScene/m_emergencyNoticePanel OpenPanel", "wait 2", "show TownScene/m_emergencyNoticePanel",
			"wait 100", "show TownScene/m_emergencyNoticePanel/m_eventDungeonPanel",
			"send TownScene/m_trainingPanel OpenPanel", "wait 1", "show TownScene/m_trainingPanel",
			"send TownScene/m_trainingPanel/m_endlessTrainingPanel TrainingResetEndless", "wait 1", "show TownScene/m_trainingPanel");

		// parts[0] holds what was printed before "wait 100", parts[1] what followed up to the
		// reset command, and parts[2] what came after the reset.
		string[] parts = output.Split(new[] { "> wait 100", "> send TownScene/m_trainingPanel/m_endlessTrainingPanel" }, StringSplitOptions.None);
		// Two elapsed steps list two Misty stages. The next one is due in 7200 - 100 - 2 = 7098
		// seconds after the 2-second wait, which matches 70[89]\d.
		Assert.Equal(2, parts[0].Split("\"Misty ").Length - 1);
		Assert.Matches("Next suppression in 70[89]\\d s", parts[0]);
		Assert.Contains("\"Masu Lair\"", parts[0]);
		// Event 51 is shown as Masu Lair with 98 seconds left (01:38). After the 100-second wait
		// it is gone from the list and from the saved events, while Treasure Cave stays.
		Assert.Contains("\"Closes in 01:3", parts[0]);
		Assert.Contains("\"Treasure Cave\"", parts[1]);
		Assert.DoesNotContain("Masu Lair", parts[1]);
		// The reset changes the training panel's text from "10" to "3". It saves Endless 0 with
		// EnableReset False, so a reset can be used only once.
		Assert.Contains("\"10\"", parts[1]);
		Assert.DoesNotContain("\"10\"", parts[2]);
		Assert.Contains("\"3\"", parts[2]);
		Assert.Equal("0", Saved(saved, "Dungeon/Myst/@Endless"));
		Assert.Equal("False", Saved(saved, "Dungeon/Myst/@EnableReset"));
		Assert.Equal("2", Saved(saved, "Dungeon/Myst/@CurrNum"));
		Assert.Equal(new[] { "31" }, saved.SelectNodes("ROOT/Dungeon/Event/@Index").Cast<XmlNode>().Select(n => n.Value));
	}

	[Fact]
	public void A5_EndlessTrainingMystSuppressionAndAnEventDungeonAreWonByAutoBattleAndCounted()
	{
		int now = (int)(DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
		// Time is now, so no suppression step is due; slot Myst0 already holds stage 21 with
		// CurrNum 1.
		string dungeon = "<Dungeon><Myst Myst0=\"21\" Myst1=\"0\" Myst2=\"0\" CurrNum=\"1\" MaxNum=\"3\" Time=\"" + now + "\" Endless=\"0\" EnableReset=\"True\" />"
			+ "<Event Index=\"31\" Start=\"" + now + "\" Duration=\"86400\" /></Dungeon>";
		// Auto battle asks for an earlier three-star clear: Endless1, Myst1 and EventDungeon1 have one.
		dungeon += Cleared(41, 21, 31);
		// Each battle is entered through auto battle, confirmed, and given 60 seconds to finish
		// before the next line.
		string[] auto = { "send TownScene/m_stageInfoPanel AutoBattleEnter", "send TownScene/m_stageInfoPanel/m_autoBattlePanel AutoBattleOK", "wait 60" };
		// The Replace lifts only the top-level team player to level 41. The mate's tag reads
		// UnitIndex 11 at Level 20, so it does not match.
		string output = Play(Backup(more: dungeon, player: "CurrStamina=\"100\" MaxStamina=\"100\"").Replace("UnitIndex=\"1\" Level=\"3\"", "UnitIndex=\"1\" Level=\"41\""), out XmlDocument saved, null, new[] {
				"send TownScene/m_trainingPanel OpenPanel", "wait 1", "send TownScene/m_trainingPanel/m_endlessTrainingPanel/m_endlessInfo2 TrainingEndlessSelect" }
			.Concat(auto).Concat(new[] { "send TownScene/m_emergencyNoticePanel OpenPanel", "wait 2",
				"send TownScene/m_emergencyNoticePanel/m_suppressonPanel/m_listGrid/SuppressionMystInfoList DifficultNormal" })
			.Concat(auto).Concat(new[] { "send TownScene/m_emergencyNoticePanel OpenPanel", "wait 2",
				"send TownScene/m_emergencyNoticePanel/m_eventDungeonPanel/m_listGrid/EventDungeonInfoList DifficultNormal" })
			.Concat(auto).ToArray());

		// Three battles ran. The endless floor goes 0 to 1, and the cleared suppression empties
		// Myst0 and drops CurrNum from 1 to 0. Each of the three player counters reaches 1.
		Assert.Equal(3, output.Split("[Scene] BattleScene").Length - 1);
		Assert.Equal("1", Saved(saved, "Dungeon/Myst/@Endless"));
		Assert.Equal("0", Saved(saved, "Dungeon/Myst/@CurrNum"));
		Assert.Equal("0", Saved(saved, "Dungeon/Myst/@Myst0"));
		Assert.Equal(new[] { "1", "1", "1" }, new[] { "NumEndlessTraining", "NumCleanupMyst", "NumUseEventDungeon" }.Select(a => Saved(saved, "Player/@" + a)));
	}

	[Fact]
	public void A5_AHellBattleAtLevel41OpensOneMasuDungeonAndEnteringItRemovesIt()
	{
		// Stage1 cleared, so its difficulty can be chosen; each Hell start and exit returns to the town, whose roll opens a Masu
		// dungeon about one time in four (28 tries, as the 61 action points allow, and 5 left for the Masu Lair).
		string[] hellBattle = { "send TownScene/m_stageManager/m_stageGrid/Stage StageEnter",
			"send TownScene/m_stageDifficultPanel DifficultHell", "send TownScene/m_stageInfoPanel StageStart", "wait 1", "send BattleScene BattleExit", "wait 1" };
		// Events panel path, shown once after the 28 Hell battles and once after the Masu Lair
		// battle.
		string events = "TownScene/m_emergencyNoticePanel/m_eventDungeonPanel";
		// The extra top-level Player element raises the player level cap to 41, and Cleared(11)
		// lets Stage1's difficulty be chosen.
		string output = Play(Backup(player: "CurrStamina=\"1000\" MaxStamina=\"1000\"",
				more: "<Player MaxPlayerLevel=\"41\" />" + Cleared(11)),
			out XmlDocument saved, null, Enumerable.Repeat(hellBattle, 28).SelectMany(l => l).Concat(new[] {
				"send TownScene/m_emergencyNoticePanel OpenPanel", "wait 2", "show " + events,
				"send " + events + "/m_listGrid/EventDungeonInfoList DifficultNormal", "send TownScene/m_stageInfoPanel StageStart", "wait 3",
				"tap BattleScene/m_endConditionPanel", "wait 1", "tap BattleScene/Tile1_2", "send BattleScene/m_dispositionPanel CompleteDisposition", "wait 1",
				"send BattleScene/m_confirmBattleEndPanel OpenPanel", "send BattleScene/m_confirmBattleEndPanel BattleEndOK", "wait 3",
				"tap BattleScene/m_resultPanel", "wait 3", "send TownScene/m_emergencyNoticePanel OpenPanel", "wait 2", "show " + events }).ToArray());

		// lists[1] runs from the first events "show" to the second, which covers the Masu Lair
		// listing and its battle. lists[2] follows the second "show", where the Lair is gone.
		string[] lists = output.Split("> show " + events);
		Assert.Contains("\"Masu Lair\"", lists[1]);
		Assert.Contains("[Scene] BattleScene", lists[1]);
		Assert.DoesNotContain("Masu Lair", lists[2]);
		Assert.Equal("1", Saved(saved, "Achive/@MeetMasu"));
		Assert.Empty(saved.SelectNodes("ROOT/Dungeon/Event"));
	}

	[Fact]
	public void ArbeitPaysByCareerLevelHoursAndKindAndASlotCostsCrystals()
	{
		// The mate has 10 works done and 2 given up. Slot 0 works for soul at 12 a minute from
		// StartTime 0 for 28800 seconds (8 hours), a span long passed.
		string output = Play(Backup(mate: "NumCompleteArbeit=\"10\" NumGiveupArbeit=\"2\"",
				more: "<Arbeit Num=\"2\"><Slot Index=\"0\" UnitIndex=\"11\" Gold=\"False\" AssetPerMinute=\"12\" StartTime=\"0\" RecruitingTime=\"28800\" /></Arbeit>"),
			out XmlDocument saved, null,
			"send " + Arbeit + " OpenPanel", "wait 1", "show " + Arbeit + "/m_arbiteListGrid",
			"send " + Arbeit + "/m_arbiteListGrid/ArbeitingList RecieveAsset", "wait 1", "show UIRoot",
			"send " + Arbeit + "/m_arbiteListGrid/ArbeitingList ArbeitChange", "wait 1",
			"send " + Arbeit + "/m_arbeitListPanel/m_arbeitEnableUnitListGrid/UnitIcon UnitClick",
			"send " + Arbeit + "/m_arbeitListPanel/m_recrutTimeList set_value 8",
			"send " + Arbeit + "/m_arbeitListPanel ChangeRecrutingTime", "show " + Arbeit + "/m_arbeitListPanel",
			"send " + Arbeit + "/m_arbeitListPanel ClickSoul", "show " + Arbeit + "/m_arbeitListPanel",
			"send " + Arbeit + "/m_arbeitListPanel ArbeitExitPanel", "wait 1",
			"send " + Arbeit + " AddArbeitSlot", "wait 1", "send " + Arbeit + "/m_arbeitAddSLotPanel YesButton", "wait 1", "show UIRoot");

		// A work whose time passed while the game was closed is paid in full: 8 h at 12 soul a minute.
		Assert.Contains("\"Worked 08:00:00\"", output);
		// Worked: 480 minutes at 12 soul a minute is 5760, added to 50000 for the saved 55760.
		Assert.Contains("Received 5760 Soul.", output);
		// 11 done and 2 given up: career 1 + (11 - 6) / 100; level 20: 2.0; 8 hours: 1.08; 15 + 15 * 1.05 * 2 * 1.08 = 49, soul a quarter.
		Assert.Contains("\"Done 11\"", output);
		Assert.Contains("\"Career bonus 5%\"", output);
		Assert.Contains("\"49 a minute\"", output);
		// The soul rate is 49 / 4 = 12.25, shown as 12 once the fraction is dropped.
		Assert.Contains("\"12 a minute\"", output);
		Assert.Contains("\"Total income 5760\"", output);
		// The backup holds no item 3, so buying a slot fails and the saved Num stays 2.
		Assert.Contains("Not enough assets.", output);
		Assert.Equal("2", Saved(saved, "Arbeit/@Num"));
		Assert.Equal("1", Saved(saved, "Player/@NumCompleteArbeit"));
		Assert.Equal("55760", Saved(saved, "Inven/Item[@Index='2']/@Num"));
	}

	[Fact]
	public void RuneListsLeaveOutWhatEachWorkCannotTakeAndCostByGradeAndLevel()
	{
		// Format templates: a rune takes array index, item index, grade and its Main children; a
		// Main takes array index, status and level.
		string rune = "<Rune Array=\"{0}\" ItemIndex=\"{1}\" ItemGrade=\"{2}\">{3}</Rune>", main = "<Main Array=\"{0}\" Status=\"{1}\" Level=\"{2}\" />";
		// Four runes: Highest ArmorPenetration at level 10, a Highest composite of Block and
		// Critical, Highest Move at level 4, and Normal Evade at level 0.
		string runes = "<Rune>" + string.Format(rune, 0, 32, "Highest", string.Format(main, 0, "ArmorPenetration", 10))
			+ string.Format(rune, 1, 32, "Highest", string.Format(main, 0, "Block", 3) + string.Format(main, 1, "Critical", 2))
			+ string.Format(rune, 2, 32, "Highest", string.Format(main, 0, "Move", 4))
			+ string.Format(rune, 3, 30, "Normal", string.Format(main, 0, "Evade", 0)) + "</Rune>";
		string output = Play(Backup(more: runes), out XmlDocument saved, null,
			"send " + Lab + " OpenPanel", "wait 1",
			"send " + Lab + " StrengthenRune", "wait 1",
			"send " + Lab + "/m_strengthenRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick",
			"show " + Lab + "/m_strengthenRunePanel",
			"send " + Lab + " CompositeRune", "wait 1",
			"send " + Lab + "/m_compositeRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick",
			"show " + Lab + "/m_compositeRunePanel",
			"send " + Lab + " EvolutionRune", "wait 1",
			"send " + Lab + "/m_evolutionRunePanel/m_enhanceRuneGrid/EnhanceRuneIcon EnhanceRuneIconClick",
			"show " + Lab + "/m_evolutionRunePanel");

		// panels[0] covers strengthening, panels[1] composing and panels[2] evolving, each cut at
		// the echo of the next panel's command.
		string[] panels = output.Split(new[] { "> send " + Lab + " CompositeRune", "> send " + Lab + " EvolutionRune" }, StringSplitOptions.None);
		// Strengthening: below level 10 and not composite, highest grade first; Highest at level 4: 91 - 4 * 9 %, 1200 * 5 soul.
		Assert.Equal(new[] { "Move", "Move", "Evade" }, System.Text.RegularExpressions.Regex.Matches(panels[0], "\"(Move|Evade|Armor Penetration|Block)\"").Select(m => m.Groups[1].Value));
		Assert.Contains("\"+4 success chance 55% (fail bonus 0%)\"", panels[0]);
		Assert.Contains("\"6,000\"", panels[0]);
		// Composing: not composite and not level 0; two Highest runes cost 200000 gold and 80000 soul.
		Assert.DoesNotContain("Evade", panels[1]);
		Assert.DoesNotContain("Block", panels[1]);
		Assert.Contains("\"200,000\"", panels[1]);
		Assert.Contains("\"80,000\"", panels[1]);
		// Evolving: level 10 only; Highest takes the main rune and two more.
		Assert.DoesNotContain("Move", panels[2]);
		// Highest evolution shows material slots 0 and 1 but not 2.
		Assert.Contains("m_materialList1", panels[2]);
		Assert.DoesNotContain("m_materialList2", panels[2]);
		// Only lists and costs were shown, so all four runes stay saved.
		Assert.Equal(4, saved.SelectNodes("ROOT/Rune/Rune").Count);
	}

	[Fact]
	public void AnAdNotWatchedToTheEndPaysNothingAndTheDailyLockoutCountsFromItsStart()
	{
		// The same five lines run twice, with a different ad result each time.
		string[] lines = { "send " + Ad + " OpenPanel", "wait 5", "send " + Ad + " AdvertisingShow", "wait 1", "show " + Ad };
		// A skipped ad starts no cool time, so the label reads 00:00:00, and pays no gold.
		string output = Play(Backup(), out XmlDocument saved, "Skipped", lines);
		Assert.Contains("\"Next ad 00:00:00\"", output);
		Assert.DoesNotContain("m_recieveRewardSprite", output);
		Assert.Equal("100000", Saved(saved, "Inven/Item[@Index='1']/@Num"));

		int now = (int)(DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
		// The lockout began 1000 seconds ago. Worked: 86400 - 1000 = 85400 seconds is 23:43:20,
		// and the roughly 6 seconds of waits bring the label to 23:43:1x, which the regex allows.
		output = Play(Backup(more: "<Player ResetAdvertisingTime=\"" + (now - 1000) + "\" />"), out saved, "Failed", lines);
		Assert.Matches("\"Next ad 23:4[23]:\\d\\d\"", output);
		Assert.Equal("100000", Saved(saved, "Inven/Item[@Index='1']/@Num"));
	}

	[Fact]
	public void MystSuppressionCatchesUpOneStageEachTwoHoursUpToItsSlots()
	{
		int now = (int)(DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
		// Five two-hour steps have passed, but the slots cap at MaxNum 3. CurrNum rises from 1 to
		// 3, Myst0 keeps stage 22 and Myst2 is filled.
		string output = Play(Backup(more: "<Dungeon><Myst Myst0=\"22\" Myst1=\"0\" Myst2=\"0\" CurrNum=\"1\" MaxNum=\"3\" Time=\"" + (now - 5 * 7200) + "\" Endless=\"0\" EnableReset=\"True\" /></Dungeon>"),
			out XmlDocument saved, null,
			"send TownScene/m_emergencyNoticePanel OpenPanel", "wait 2", "show TownScene/m_emergencyNoticePanel/m_suppressonPanel");

		Assert.Equal(3, output.Split("SuppressionMystInfoList").Length - 1);
		Assert.Contains("\"Next suppression in 0 s\"", output);
		Assert.Equal("3", Saved(saved, "Dungeon/Myst/@CurrNum"));
		Assert.Equal("22", Saved(saved, "Dungeon/Myst/@Myst0"));
		Assert.NotEqual("0", Saved(saved, "Dungeon/Myst/@Myst2"));
		// The saved Time restarts from the present, within the 120 seconds the session may take.
		Assert.InRange(int.Parse(Saved(saved, "Dungeon/Myst/@Time")), now, now + 120);
	}
}
