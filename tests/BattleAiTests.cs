using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[CollectionDefinition("BattleInProcess", DisableParallelization = true)]
public class BattleInProcessCollection { }

/// <summary>Enemy turns (B4), buffs (B5), battle speed and auto battle (B7).</summary>
[Collection("BattleInProcess")]
public class BattleAiTests : IClassFixture<BattleAiTests.Battle>
{
	/// <summary>
	/// The stage AiBuffTest run in this process, as the host starts the game, held in its Play state
	/// (pauseGame) so that each case starts one unit's turn itself.
	/// </summary>
	public sealed class Battle : IDisposable
	{
		readonly HostSession m_copy = new HostSession();
		readonly string m_cwd = Environment.CurrentDirectory;

		public Battle()
		{
			Environment.CurrentDirectory = m_copy.Folder;
			if (ScriptManager.Instance == null)
			{
				TextReader input = Console.In;
				Console.SetIn(new StringReader(""));
				Type.GetType("Program, Host").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "Empty" } });
				Console.SetIn(input);
			}
			UserInfo.Instance.FirstSettingAfterPlay();
			UserInfo.Instance.stageData.stageScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("AiBuffTest"));
			Application.LoadLevel("BattleScene");
			Engine.Frame();
			foreach (Type t in new[] { typeof(BattleCamera), typeof(BattleSpeedManager), typeof(CutSceneManager) })
				if (t.GetProperty("Instance").GetValue(null) == null)
					SceneBuilder.Build(t.Name, false);
			for (int i = 0; i < 600 && !BattleScene.Instance.IsCurrState(GameState.Play); i++)
			{
				if (BattleScene.Instance.IsCurrState(GameState.ShowEndCondition))
					Engine.Send(BattleScene.Instance.m_endConditionPanel.gameObject, "OnClick", null);
				Engine.Frame();
			}
			BattleScene.Instance.pauseGame = true;
		}

		public Unit U(string indexName)
		{
			return ObjectManager.Instance.GetUnitList().First(u => u.unitStatus._unitScript._unitIndexName == indexName);
		}

		public void Put(Unit u, int x, int y)
		{
			Tile tile = TileManager.Instance.GetTile(x, y);
			u.GetCurrTile().UseTile(null, false);
			u.SetCurrTile(tile);
			tile.UseTile(u, false);
			u.pos = tile.pos;
		}

		/// <summary>Starts the unit's turn and returns what its AI chose once the unit sets out.</summary>
		public (Tile move, Tile skill, SkillSlotIndex slot) Think(Unit owner)
		{
			foreach (Unit u in ObjectManager.Instance.GetUnitList())
				u.SetState(UnitState.ACTION_END);
			BattleScene.Instance.StartTurn(owner);
			for (int i = 0; i < 60 && !owner.IsCurrState(UnitState.MOVE); i++)
				Engine.Frame();
			return (owner._moveTile, owner._skillTile, owner.unitStatus._currSkillSlotIndex);
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Engine.Frame();
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = m_cwd;
			m_copy.Dispose();
		}
	}

	readonly Battle m_battle;
	readonly ITestOutputHelper m_out;

	public BattleAiTests(Battle battle, ITestOutputHelper output)
	{
		m_battle = battle;
		m_out = output;
	}

	Unit Beast { get { return m_battle.U("Beast"); } }
	Unit Atk { get { return m_battle.U("PlayerAttacker"); } }
	Unit Def { get { return m_battle.U("PlayerDefender"); } }
	Unit Mag { get { return m_battle.U("PlayerMagician"); } }
	Unit Gob { get { return m_battle.U("Goblin"); } }

	static int D(Tile a, Tile b) { return Math.Abs(a.verticalIndex - b.verticalIndex) + Math.Abs(a.horizonIndex - b.horizonIndex); }
	static Tile T(int x, int y) { return TileManager.Instance.GetTile(x, y); }

	/// <summary>
	/// Near: the beast at (6,3) reaches every player, the defender at 40% HP, the magician with the
	/// most mana, the attacker with the most HP. Far: the players in the opposite corner.
	/// </summary>
	void Layout(bool near, AiType ai)
	{
		foreach (Unit u in ObjectManager.Instance.GetUnitList())
		{
			u.ResetAI();
			u.unitStatus.Release();
			u.unitStatus._currHp = u.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);
			u.unitStatus._unitEssence = 0;
		}
		Def.unitStatus._currHp = 64;
		m_battle.Put(Gob, 7, 2);
		if (near)
		{
			m_battle.Put(Beast, 6, 3); m_battle.Put(Atk, 3, 3); m_battle.Put(Def, 4, 5); m_battle.Put(Mag, 2, 1);
		}
		else
		{
			m_battle.Put(Beast, 7, 5); m_battle.Put(Atk, 0, 0); m_battle.Put(Def, 0, 1); m_battle.Put(Mag, 1, 0);
		}
		Beast.ChangeAI(ai);
	}

	[Fact]
	public void FightingAisTakeTheirTargetByTheirRuleAndKeepTheirGround()
	{
		// ai, owner HP share, target (null: no skill), stays on its tile
		var rows = new (AiType ai, float hp, Func<Unit> target, bool stays)[]
		{
			(AiType.AttackerAI, 1, () => Def, false),		// lowest HP, shot from a safer tile
			(AiType.RangerAI, 1, () => Def, false),
			(AiType.MagicianAI, 1, () => Def, false),
			(AiType.DefenderAI, 1, () => Def, true),
			(AiType.HoldAI, 1, () => Def, true),
			(AiType.CatapultAI, 1, () => Def, true),
			(AiType.HealerAI, 1, () => Def, true),
			(AiType.Kentauros_bAI, 1, () => Atk, true),	// highest HP
			(AiType.Kentauros_rAI, 1, () => Mag, false),	// most mana
			(AiType.StructureAI, 1, () => null, true),
			(AiType.AttackerAI, 0.15f, () => null, false),	// rests away from every enemy's reach
		};
		foreach (var row in rows)
		{
			Layout(true, row.ai);
			Beast.unitStatus._currHp = Beast.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint) * row.hp;
			Tile start = Beast.GetCurrTile();
			var r = m_battle.Think(Beast);
			string what = row.ai + " " + row.hp;
			Assert.True(Beast.IsCurrState(UnitState.MOVE), what);
			Assert.Equal(row.target()?.GetCurrTile(), r.skill);
			Assert.True(row.stays == (r.move == start), what);
		}
		Tile rest = Beast._moveTile;
		Assert.All(new[] { Atk, Def, Mag }, u => Assert.True(D(u.GetCurrTile(), rest) > u.unitStatus.GetMoveSize() + 1));
	}

	[Fact]
	public void SkillPatternAisUseTheSlotTheirTurnOrEssenceCallsFor()
	{
		// ai, near, essence, slots chosen on turns 1, 2, 3 of the same AI
		var rows = new (AiType ai, bool near, int essence, SkillSlotIndex[] slots)[]
		{
			(AiType.KentaurosAI, true, 0, new[] { SkillSlotIndex.Attack, SkillSlotIndex.Select1, SkillSlotIndex.Attack }),
			(AiType.KentaurosAI, true, 20, new[] { SkillSlotIndex.Select2 }),
			(AiType.WereBearAI, true, 0, new[] { SkillSlotIndex.Attack, SkillSlotIndex.Attack, SkillSlotIndex.Select1 }),
			(AiType.WereBearAI, true, 20, new[] { SkillSlotIndex.Select2 }),
			(AiType.BoneDrakeAI, true, 0, new[] { SkillSlotIndex.Select1, SkillSlotIndex.Select1, SkillSlotIndex.Select2 }),
			(AiType.DrakeAI, true, 0, new[] { SkillSlotIndex.Select1 }),
			(AiType.DrakeAI, false, 0, new[] { SkillSlotIndex.Select2 }),
			(AiType.CycropsAI, false, 0, new[] { SkillSlotIndex.Select2 }),
			(AiType.Cycrops_sAI, false, 0, new[] { SkillSlotIndex.Select2 }),
			(AiType.KingScorpion_sAI, false, 0, new[] { SkillSlotIndex.Select2 }),
		};
		foreach (var row in rows)
		{
			Layout(row.near, row.ai);
			for (int turn = 0; turn < row.slots.Length; turn++)
			{
				Beast.unitStatus._unitEssence = row.essence;
				Tile start = Beast.GetCurrTile();
				var r = m_battle.Think(Beast);
				Assert.True(row.slots[turn] == r.slot, row.ai + " turn " + (turn + 1) + ": " + r.slot);
				// The self-cast Guard is used where the unit stands.
				if (r.slot == SkillSlotIndex.Select2)
					Assert.True(r.move == start && r.skill == start, row.ai + " Select2 away from its tile");
			}
		}
	}
}
