/*
 * Checks start-up through the host: first start, restart, reset, restoring the backup, options and
 * refused sign-ins. It also calls some game types in process. Saved reads a record back from the
 * PlayerPrefs.txt that the host writes in the session folder and deserializes it, so tests can
 * check stored values as well as printed ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
	// The intro (fade, then three seconds of rain) ends in the language choice on a first start, in the sign-in after.
	static readonly string[] ToTown = { "wait 6", "show LoginScene/m_settingLanguagePanel", "send LoginScene/m_settingLanguagePanel SelectEnglish", "wait 2",
		"show LoginScene/m_andMenuPanel/m_label", "send LoginScene/m_andMenuPanel StartGame", "wait 3" };

	static string[] Then(string[] first, params string[] more) { return first.Concat(more).ToArray(); }

	// A record as the game saved it: PlayerPrefs holds each binary-formatted object as escaped base-64 text.
	static object Saved(HostSession game, string key)
	{
		// The key is matched together with its tab, so UnitSaveData_1 cannot match the line of
		// UnitSaveData_10. A missing key gives null; a missing file makes ReadAllLines throw.
		string line = File.ReadAllLines(Path.Combine(game.Folder, "Saves", "PlayerPrefs.txt")).FirstOrDefault(l => l.StartsWith(key + "\t"));
		if (line == null)
			return null;
		// The text after the key and tab is URL-escaped base-64. It is unescaped, decoded and
		// deserialized, and the caller casts the result to the type it expects.
		using (var stream = new MemoryStream(Convert.FromBase64String(Uri.UnescapeDataString(line.Substring(key.Length + 1)))))
			return new BinaryFormatter().Deserialize(stream);
	}

	[Fact]
	public void G1_FirstStartAsksTheLanguageSignsInAndReachesTheTown()
	{
		using (var game = new HostSession())
		{
			string o = game.Run(null, Then(ToTown, "show TownScene/m_talkDialog"));
			Assert.Contains("m_japaneseButton", o);
			// The account shown is the name of the user running the tests.
			Assert.Contains("\"Account: " + Environment.UserName + "\"", o);
			Assert.Contains("[Scene] TownScene", o);
			Assert.Contains("\"You are awake at last.\"", o);
			Assert.Equal(5, ((List<int>)Saved(game, "PlayerUnitList")).Count);
		}
	}

	[Fact]
	public void G2_ProgressSurvivesARestartAResetIsRefusedUntilTypedAndTheBackupRestores()
	{
		using (var game = new HostSession())
		{
			string o = game.Run(null, Then(ToTown, "send TownScene/m_advertisingPanel OpenPanel", "send TownScene/m_advertisingPanel AdvertisingShow",
				"key Escape", "wait 1", "send UIRoot/Camera/Center/GameEndPanel BackupData", "wait 1", "show UIRoot"));
			Assert.Contains("\"Your data is backed up.\"", o);

			const string reset = "LoginScene/m_andMenuPanel/m_resetDataConfirmPanel";
			o = game.Run(null, "wait 6", "send LoginScene/m_andMenuPanel StartGame", "wait 3", "show TownScene/m_assetsPanel/m_goldLabel");
			Assert.DoesNotContain("m_japaneseButton", o);
			// The restart reads the local saves: there is no language panel, and the gold is the
			// 3,000 that the backup also holds.
			Assert.Contains("\"3,000\"", o);

			// The lower-case "reset" is refused. Only "Reset" wipes the saves, after which the
			// game reaches the town once with 0 gold.
			o = game.Run(null, "wait 6", "send LoginScene/m_andMenuPanel Reset", "type " + reset + "/m_resetInput reset", "send " + reset + " Reset", "wait 2",
				"type " + reset + "/m_resetInput Reset", "send " + reset + " Reset", "wait 3", "show TownScene/m_assetsPanel/m_goldLabel");
			Assert.Single(Regex.Matches(o, @"\[Scene\] TownScene"));
			Assert.Contains("\"0\"", o);

			// Another device: nothing saved but the backup.
			File.Delete(Path.Combine(game.Folder, "Saves", "PlayerPrefs.txt"));
			o = game.Run(null, "wait 6", "send LoginScene/m_settingLanguagePanel SelectEnglish", "wait 2", "send LoginScene/m_andMenuPanel LoadData", "wait 3",
				"show TownScene/m_assetsPanel/m_goldLabel");
			// The backup outlived the reset, so loading it brings the 3,000 gold back.
			Assert.Contains("\"3,000\"", o);
		}
	}

	[Fact]
	public void G3_MusicSwitchIsReadBackAndALanguageChangeReloadsTheTown()
	{
		using (var game = new HostSession())
		{
			string o = game.Run(null, "wait 6", "send LoginScene/m_settingLanguagePanel SelectKorean", "wait 2", "send LoginScene/m_andMenuPanel StartGame", "wait 3",
				"send TownScene/m_optionPanel OpenPanel", "send TownScene/m_optionPanel MusicOnOff", "send TownScene/m_optionPanel ChangeLanguageEnter",
				"send TownScene/m_optionPanel/m_changeLanguagePanel SelectEnglish", "wait 3", "show TownScene/m_talkDialog");
			// There are two town loads: one from StartGame and one from the language change.
			Assert.Equal(2, Regex.Matches(o, @"\[Scene\] TownScene").Count);
			Assert.Contains("\"You are awake at last.\"", o);

			o = game.Run(null, "wait 6", "send LoginScene/m_andMenuPanel StartGame", "wait 3", "send TownScene/m_optionPanel OpenPanel", "show TownScene/m_optionPanel");
			// The next start reads the options back: sound is still on, and music is off as it was
			// switched in the first Run.
			Assert.Matches(@"m_soundButton\s+m_onSprite", o);
			Assert.Matches(@"m_musicButton\s+m_background", o);
			Assert.False(((OptionSaveData)Saved(game, "OptionSaveData"))._onMusic);
		}
	}

	[Fact]
	public void FreshInstallDefaultsComeWithoutSignInAndTheDebugStartSkipsTheTutorial()
	{
		using (var game = new HostSession())
		{
			string o = game.Run(null, "send LoginScene/m_startMenuPanel NoLogin", "wait 3", "show TownScene/m_talkDialog");
			// Without a language choice the talk comes in Korean and LanguageIndex.None is saved.
			// Every saved unit starts at level 3, and the selected unit is the first one in the
			// list.
			Assert.Contains("\"드디어 깨어났구나.\"", o);
			List<int> players = (List<int>)Saved(game, "PlayerUnitList");
			Assert.Equal(players[0], (int)Saved(game, "SelectPlayerUnitIndex"));
			Assert.All(players, unit => Assert.Equal(3, ((UnitSaveData)Saved(game, "UnitSaveData_" + unit)).level));
			Assert.Equal(40, ((PlayerSaveData)Saved(game, "PlayerSaveData"))._maxActionPoint);
			Assert.Equal(LanguageIndex.None, (LanguageIndex)Saved(game, "LanguageSaveData"));

			// The save check opens on the sixth tap only; the debug start wipes the saves and marks the tutorial done.
			string taps = string.Join("\n", Enumerable.Repeat("send LoginScene CheckSavedFile", 5));
			o = game.Run(null, Then(taps.Split('\n'), "show LoginScene/m_checkPanel", "send LoginScene CheckSavedFile", "wait 1", "show LoginScene/m_checkPanel",
				"send LoginScene DebugMode", "wait 2", "send LoginScene/m_andMenuPanel StartGame", "wait 3", "show TownScene"));
			// The show after five taps lacks the check panel's content, so that content appears
			// once, from the show after the sixth tap.
			Assert.Single(Regex.Matches(o, "TeamDataCheckComplete"));
			Assert.Contains("[Scene] TownScene", o);
			Assert.DoesNotContain("m_talkDialog", o);
		}
	}

	[Fact]
	public void RefusedSignInAsksForTheGamesAppForAnUpdateOrOffersToPlayUnlinked()
	{
		string[] signIn = { "wait 6", "send LoginScene/m_settingLanguagePanel SelectEnglish", "wait 2", "show LoginScene" };
		using (var game = new HostSession())
		{
			// Settings goes into the host's environment, where GAME_SIGNIN_RESULT sets the sign-in
			// outcome the game sees.
			game.Settings["GAME_SIGNIN_RESULT"] = "SIGN_IN_REQUIRED";
			string o = game.Run(null, Then(signIn, "send LoginScene/m_requireLoginPanel OKButton"));
			Assert.Contains("m_requireLoginPanel", o);
			Assert.DoesNotContain("Account:", o);
			Assert.Contains("[Application] OpenURL market://", o);
			Assert.Contains("[Application] Quit", o);
		}
		using (var game = new HostSession())
		{
			game.Settings["GAME_SIGNIN_RESULT"] = "SERVICE_VERSION_UPDATE_REQUIRED";
			Assert.Contains("m_requireUpdatePanel", game.Run(null, signIn));
		}
		using (var game = new HostSession())
		{
			game.Settings["GAME_SIGNIN_RESULT"] = "DEVELOPER_ERROR";
			// With DEVELOPER_ERROR, the link panel lets the player go on unlinked: no account is
			// shown, but the town loads.
			string o = game.Run(null, Then(signIn, "send LoginScene/m_linkAccountPanel NologinGoogle", "wait 3"));
			Assert.DoesNotContain("Account:", o);
			Assert.Contains("[Scene] TownScene", o);
		}
	}

	[Fact]
	public void UtilFormulasAndTextArguments()
	{
		// 100 defence against level 10 removes a third of the damage.
		Assert.Equal(33.33f, Util.CalcDefense(100, 10), 2);
		// Grade 1 caps the level at 20 and grade 6 at 70.
		Assert.Equal(new[] { 20, 70 }, new[] { 1, 6 }.Select(g => Util.GetMaxLevel(new UnitSaveData { _grade = g })));

		Assert.True(Util.CheckStringArgument("{0} of {1}", 1));
		Assert.False(Util.CheckStringArgument("{0} of {1}", 2));
		Assert.False(Util.CheckStringArgument("{{2}} {0}", 1));

		// Right to forward gives 90 and right to back gives 270, so the angle covers the full 0 to
		// 360 range instead of being the smaller of the two angles.
		Assert.Equal(90, Util.GetDegreeBetweenTwoVectors(Vector3.right, Vector3.forward, false), 3);
		Assert.Equal(270, Util.GetDegreeBetweenTwoVectors(Vector3.right, -Vector3.forward, false), 3);
		// Lower and Upper round toward negative and positive infinity. For -1.5 they give -2 and
		// -1, whereas a cast to int would give -1 for both.
		Assert.Equal(new[] { -2, -1 }, new[] { Util.Lower(-1.5f), Util.Upper(-1.5f) });
	}

	[Fact]
	public void AWornRuneSurvivesTheSaveFormat()
	{
		EquipData equip = new EquipData();
		equip._equipData[2] = new EnhanceRuneSaveData { _itemIndex = 31, _itemGrade = ItemGrade.High };
		equip._equipData[2]._mainStatus[0] = new EnhanceRuneStatusData { _status = EnhanceStatusIndex.MaxHealthPoint, _level = 4 };

		var formatter = new BinaryFormatter();
		using (var stream = new MemoryStream())
		{
			formatter.Serialize(stream, equip);
			// The stream is rewound first; otherwise Deserialize would start reading at its end.
			stream.Position = 0;
			EnhanceRuneSaveData rune = ((EquipData)formatter.Deserialize(stream))._equipData[2];
			Assert.Equal(ItemGrade.High, rune._itemGrade);
			Assert.Equal(4, rune._mainStatus[0]._level);
			Assert.False(rune.IsComposite());
		}
	}
}
