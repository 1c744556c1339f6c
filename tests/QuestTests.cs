/*
 * Plays quests through the host and reads the results from its transcript. Play puts the login
 * lines in front of each test's lines, and Run returns everything the host printed. After cuts
 * that text at each echoed command, so a test can pick the nth "show" of a path, and SoundOn and
 * Shows match the indented tree a "show" prints. Tests that need their own quests overwrite data
 * files in the session's copied folder before Run. A second Run in the same session starts from
 * the saves the first one left.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The tutorial quests (Q1) and the auto test (Q2) played through the host, then the action kinds and
/// the start conditions they rest on, run from quest files written into the session's copy of the data.
/// </summary>
public class QuestTests
{
	/// <summary>
	/// Each wait lets a scene change finish before the next command. Choosing English here is what
	/// makes the texts checked below English; the auto test skips the choice and gets Korean.
	/// </summary>
	static readonly string[] Login = { "send LoginScene EndFadeIn", "wait 4", "send LoginScene/m_settingLanguagePanel SelectEnglish", "wait 3",
		"send LoginScene/m_andMenuPanel StartGame", "wait 5" };

	static string[] Play(params string[] lines) { return Login.Concat(lines).ToArray(); }

	// What the host printed after the nth time the command was typed, up to the next command.
	static string After(string output, string command, int nth = 0)
	{
		// The output is split at each "\n> " prompt, so each part starts with its echoed command.
		// Comparing the whole first line keeps "show TownScene" from also picking up "show
		// TownScene/m_talkDialog". With three option-panel shows, nth 0, 1 and 2 pick them in
		// typing order. Asking past the last one makes ElementAt throw, which fails the test.
		return output.Split("\n> ").Where(part => part.Split('\n')[0].Trim() == command).ElementAt(nth);
	}

	static bool SoundOn(string shown) { return Regex.IsMatch(shown, @"m_soundButton\r?\n\s+m_onSprite"); }

	/// <summary>
	/// The label goes into the pattern as regex while the text is escaped. The two spaces after
	/// m_text are matched literally, as every "show" check in these tests expects them.
	/// </summary>
	static bool Shows(string shown, string label, string text) { return Regex.IsMatch(shown, label + "\\s+m_text  \"" + Regex.Escape(text) + "\""); }

	static void WriteData(HostSession game, string file, string text)
	{
		// File.WriteAllText overwrites the copied file but creates no folders, so a path such as
		// Quest/Tutorial1.xml needs that folder to be in the copied data.
		File.WriteAllText(Path.Combine(game.Folder, "Assets", "Resources", "GameData", file), text);
	}

	[Fact]
	public void TutorialsTalkHighlightRefuseOtherButtonsAndAdvanceOnTheirOwnClick()
	{
		using (HostSession game = new HostSession())
		{
			// Each option-panel show follows a sound click. The first comes half a second into the
			// talk's highlight, the second while the step waits for the quest list tab, and the
			// third after m_questListButton was clicked.
			string output = game.Run(null, Play(
				"show TownScene/m_talkDialog", "tap TownScene/m_talkDialog", "wait 1", "tap TownScene/m_talkDialog", "wait 1",
				// what the town's quest and option buttons do
				"send TownScene/m_questPanel OpenPanel", "send TownScene/m_optionPanel OpenPanel", "wait 1",
				"tap TownScene/m_talkDialog", "wait 0.5", "click m_soundButton", "show TownScene/m_optionPanel",
				"wait 1.2", "click m_soundButton", "show TownScene/m_optionPanel",
				"click m_questListButton", "wait 1", "click m_soundButton", "show TownScene/m_optionPanel", "show TownScene/m_talkDialog",
				"tap TownScene/m_talkDialog", "wait 2", "show TownScene/m_rewardPanel",
				"send TownScene/m_rewardPanel QuestRewardPanelOK", "wait 2", "show TownScene"));

			Assert.Contains("\"You are awake at last.\"", After(output, "show TownScene/m_talkDialog"));
			// refused while the highlight runs and while the button step waits for the quest list tab
			Assert.True(SoundOn(After(output, "show TownScene/m_optionPanel")) && SoundOn(After(output, "show TownScene/m_optionPanel", 1)));
			// Only the third click, which comes after the quest list tab moved the step on,
			// switches the sound off.
			Assert.False(SoundOn(After(output, "show TownScene/m_optionPanel", 2)));
			Assert.Contains("\"Your quests are listed here.\"", After(output, "show TownScene/m_talkDialog", 1));
			Assert.Contains("\"Quest complete: First Steps\"", After(output, "show TownScene/m_rewardPanel"));
			string town = After(output, "show TownScene");
			// After the reward panel's OK, the town shows 500 gold and Tutorial2's first line.
			Assert.True(Shows(town, "m_goldLabel", "500"));
			Assert.Contains("\"Let us look at your team.\"", town);

			const string Grid = "show TownScene/m_teamManager/m_teamListPanel/m_teamListGrid", Options = "show TownScene/m_optionPanel";
			// This Run reuses the same session's saves, so it picks Tutorial2 up where the first
			// Run left it. No language is chosen here, yet the texts are English, because the
			// earlier choice was saved.
			string restart = game.Run(null, "send LoginScene EndFadeIn", "wait 4", "send LoginScene/m_andMenuPanel StartGame", "wait 5", "show TownScene",
				// Tutorial2 waits for the practice Naby's entry in the team list, Tutorial3 for the potion its reward put in the bag
				"send TownScene/m_teamManager OpenPanel", "send TownScene/m_optionPanel OpenPanel", "wait 1", "tap TownScene/m_talkDialog", "wait 0.5",
				Grid, "show UIRoot", Options, "click m_soundButton", Options, "tap TownScene/m_teamManager/m_teamListPanel/m_teamListGrid/TeamList/m_button",
				"wait 1", "click m_soundButton", Options, "show TownScene/m_talkDialog", "tap TownScene/m_talkDialog", "wait 2", "tap TownScene/m_talkDialog", "wait 2",
				Grid, "send TownScene/m_rewardPanel QuestRewardPanelOK", "send TownScene/m_invenPanel OpenPanel", "wait 2", "tap TownScene/m_talkDialog", "wait 1",
				// the bag holds gold, the action points of a game started at noon, then the potion
				"show UIRoot", "click m_soundButton", Options, "tap TownScene/m_invenPanel/m_invenGrid/InvenList#2/m_selectButton", "wait 1",
				"click m_soundButton", Options, "show TownScene/m_talkDialog", "tap TownScene/m_talkDialog", "wait 2", "show TownScene/m_rewardPanel");
			town = After(restart, "show TownScene");
			Assert.Contains("\"Let us look at your team.\"", town);
			Assert.True(Shows(town, "m_goldLabel", "500"));
			Assert.Contains("\"lv 1 Naby\"", After(restart, Grid));
			Assert.Contains("ClickButtonEffect", After(restart, "show UIRoot"));
			// The sound state is read rather than assumed, because the first Run switched it off.
			// Option shows 0 and 1 bracket a refused click, and show 2 follows the tap on the team
			// list entry, which moves the step on.
			bool sound = SoundOn(After(restart, Options));
			Assert.True(SoundOn(After(restart, Options, 1)) == sound && SoundOn(After(restart, Options, 2)) != sound);
			Assert.Contains("\"Each job has its own skills.\"", After(restart, "show TownScene/m_talkDialog"));
			// The second grid show comes after Tutorial2's talk has ended, and the practice Naby
			// is no longer listed.
			Assert.DoesNotContain("Naby", After(restart, Grid, 1));
			Assert.Contains("ClickButtonEffect", After(restart, "show UIRoot", 1));
			// Shows 3 and 4 repeat the pattern with the state flipped. The click before the potion
			// is chosen is refused, and the click after it switches the sound back.
			Assert.True(SoundOn(After(restart, Options, 3)) != sound && SoundOn(After(restart, Options, 4)) == sound);
			Assert.Contains("\"Now you are ready for the town.\"", After(restart, "show TownScene/m_talkDialog", 1));
			Assert.Contains("\"Quest complete: Into the Town\"", After(restart, "show TownScene/m_rewardPanel"));
		}
	}

	[Fact]
	public void AutoTestModePlaysTheTutorialToItsEnd()
	{
		using (HostSession game = new HostSession())
		{
			string output = game.Run(null, "send LoginScene AutoTestMode", "wait 10", "show TownScene",
				"send TownScene/m_questPanel OpenPanel", "wait 1", "show TownScene/m_questPanel/m_questGrid");

			string town = After(output, "show TownScene");
			Assert.True(Shows(town, "m_goldLabel", "1,000") && Shows(town, "m_crystalLabel", "50"));
			Assert.DoesNotContain("m_talkDialog", town);
			string list = After(output, "show TownScene/m_questPanel/m_questGrid");
			// the quests that follow the tutorial are open; no language was chosen, so they read in Korean
			Assert.Contains("\"[안내] 이름 짓기\"", list);
			Assert.Contains("\"[스토리] 숲 순찰\"", list);
		}
	}

	[Fact]
	public void ActionsBranchPayFailAndRestartWaitAndComplete()
	{
		using (HostSession game = new HostSession())
		{
			// Only Tutorial1 is listed, as the start quest. Its reward is five of item 3, which is
			// not gold (gold is item 1 in the town tests' backups), so gold moves only with
			// Phase2's Assets.
			WriteData(game, "QuestScriptList.xml", "<ROOT><Quest QuestIndex=\"1\" QuestIndexName=\"Tutorial1\" Type=\"MainStory\" StartQuest=\"True\" DirectProcess=\"True\">" +
				"<ClearReward><ItemList ItemIndex=\"3\" ItemNum=\"5\" /></ClearReward></Quest></ROOT>");
			// Phase1 talks and then branches on the first message it gets: ChatSkip leads to
			// Phase2 and ClickButton to Phase3. Phase2 pays 100 gold and fails the quest. Phase3
			// waits one second and then talks. The file names only the speaker, so the texts and
			// quest title asserted below come from the copied data.
			WriteData(game, "Quest/Tutorial1.xml", "<ROOT><Phase Name=\"Phase1\"><Chat><Talk Name=\"Naby\"/></Chat>" +
				"<Divergence><Message Index=\"ChatSkip\" PhaseName=\"Phase2\"/><Message Index=\"ClickButton\" PhaseName=\"Phase3\"/></Divergence></Phase>" +
				"<Phase Name=\"Phase2\"><Assets Gold=\"100\"/><Fail/></Phase>" +
				"<Phase Name=\"Phase3\"><ElapsedTime Time=\"1\"/><Chat><Talk Name=\"Naby\"/></Chat></Phase></ROOT>");

			// After the fail, the sound click sends the restarted Phase1 down its ClickButton
			// branch. The dialog is then shown half a second after that click and again a second
			// and a half after it.
			string output = game.Run(null, Play(
				"show TownScene/m_talkDialog", "tap TownScene/m_talkDialog", "wait 1",
				"send TownScene/m_talkDialog ChatSkip", "wait 1", "show UIRoot", "show TownScene/m_assetsPanel",
				"send UIRoot/Camera/Center/MessageBoxOK OKButton", "wait 1", "show UIRoot", "show TownScene/m_talkDialog",
				"tap TownScene/m_talkDialog", "wait 1", "send UIRoot/Camera/Center/MessageBoxOK OKButton",
				"send TownScene/m_optionPanel OpenPanel", "wait 1", "click m_soundButton", "wait 0.5", "show TownScene/m_talkDialog",
				"wait 1", "show TownScene/m_talkDialog", "tap TownScene/m_talkDialog", "wait 1", "show TownScene/m_rewardPanel",
				"show TownScene/m_assetsPanel"));

			Assert.Contains("\"You are awake at last.\"", After(output, "show TownScene/m_talkDialog"));
			// skip goes to Phase2, which pays and waits for the message box
			Assert.Contains("\"Gold 100", After(output, "show UIRoot"));
			Assert.True(Shows(After(output, "show TownScene/m_assetsPanel"), "m_goldLabel", "100"));
			// the failed quest starts again from Phase1
			Assert.Contains("\"Quest failed: First Steps\"", After(output, "show UIRoot", 1));
			Assert.Contains("\"You are awake at last.\"", After(output, "show TownScene/m_talkDialog", 1));
			// a click goes to Phase3, which talks a second after it
			Assert.Contains("is inactive", After(output, "show TownScene/m_talkDialog", 2));
			Assert.Contains("\"I am Naby. I will show you around.\"", After(output, "show TownScene/m_talkDialog", 3));
			Assert.Contains("\"Quest complete: First Steps\"", After(output, "show TownScene/m_rewardPanel"));
			// The 100 gold paid before the fail is kept, and the reward adds no gold.
			Assert.True(Shows(After(output, "show TownScene/m_assetsPanel", 1), "m_goldLabel", "100"));
		}
	}

	[Fact]
	public void QuestsOpenOnTheirStartConditionsAndItemConditionsFollowTheBag()
	{
		using (HostSession game = new HostSession())
		{
			// Tutorial1 starts itself and pays 100 of item 1, the gold that the HaveItem and
			// LackItem conditions count. The other four quests have empty rewards.
			WriteData(game, "QuestScriptList.xml", "<ROOT>" +
				"<Quest QuestIndex=\"1\" QuestIndexName=\"Tutorial1\" Type=\"Story\" StartQuest=\"True\" DirectProcess=\"True\"><ClearReward><ItemList ItemIndex=\"1\" ItemNum=\"100\" /></ClearReward></Quest>" +
				string.Concat(new[] { "2 Tutorial2", "3 Tutorial3", "10 StoryStage1", "30 ExplainName" }.Select(q =>
					string.Format("<Quest QuestIndex=\"{0}\" QuestIndexName=\"{1}\" Type=\"Story\"><ClearReward /></Quest>", q.Split(' ')[0], q.Split(' ')[1]))) +
				"</ROOT>");
			string[][] conditions = {
				new[] { "Tutorial1", "" },
				new[] { "Tutorial2", "<HaveItem><Item ItemIndex=\"Gold\" Num=\"100\"/></HaveItem><QuestComplete QuestIndex=\"Tutorial1\"/>" },
				new[] { "Tutorial3", "<LackItem><Item ItemIndex=\"Gold\" Num=\"100\"/></LackItem><PlayerLevel Level=\"3\"/>" },
				new[] { "StoryStage1", "<PlayerLevel Level=\"4\"/>" },
				new[] { "ExplainName", "<StageComplete StageIndex=\"Stage1\"/>" } };
			// Each quest file holds its start conditions and one phase that ends after half a
			// second. A started quest therefore completes within the one-second waits typed below.
			foreach (string[] quest in conditions)
				WriteData(game, "Quest/" + quest[0] + ".xml", "<ROOT><ActiveCondition>" + quest[1] + "</ActiveCondition><Phase Name=\"Phase1\"><ElapsedTime Time=\"0.5\"/></Phase></ROOT>");

			string output = game.Run(null, Play(
				"send TownScene/m_questPanel OpenPanel", "wait 1", "show TownScene/m_questPanel/m_questGrid",
				"send TownScene/m_rewardPanel QuestRewardPanelOK", "wait 1",
				"send TownScene/m_questPanel OpenPanel", "wait 1", "show TownScene/m_questPanel/m_questGrid"));

			// Titles are taken from each "[Story] ..." label and sorted, so the grid's order does
			// not matter. StoryStage1 needs level 4 and ExplainName needs a cleared Stage1, so
			// neither is expected in either list.
			string[] Listed(int nth) { return Regex.Matches(After(output, "show TownScene/m_questPanel/m_questGrid", nth), "\"\\[Story\\] ([^\"]*)\"").Select(m => m.Groups[1].Value).OrderBy(n => n).ToArray(); }
			// players start at level 3 with no gold; the start quest has completed and waits for its reward
			Assert.Equal(new[] { "First Steps", "Into the Town" }, Listed(0));
			// the reward's gold opens the HaveItem quest and closes the LackItem one
			Assert.Equal(new[] { "Team Up" }, Listed(1));
		}
	}
}
