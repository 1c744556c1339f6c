using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[CollectionDefinition("BattleInProcess", DisableParallelization = true)]
public class BattleInProcessCollection { }

/// <summary>Enemy turns (B4), buffs (B5), battle speed and auto battle (B7).</summary>
[Collection("BattleInProcess")]
public class BattleAiTests : IClassFixture<BattleAiTests.Battle>
{
	/// <summary>
	/// The stage AiBuffTest run in this process as the host starts the game; a paused one is held in
	/// its Play state (pauseGame) so that each case starts one unit's turn itself.
	/// </summary>
	public class Battle : IDisposable
	{
		readonly HostSession m_copy = new HostSession();
		readonly string m_cwd = Environment.CurrentDirectory;

		public Battle() : this(true) { }

		protected Battle(bool pause)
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
			for (int i = 0; i < 600 && !BattleScene.Instance.IsCurrState(GameState.Play); i++)
			{
				if (BattleScene.Instance.IsCurrState(GameState.ShowEndCondition))
					Engine.Send(BattleScene.Instance.m_endConditionPanel.gameObject, "OnClick", null);
				Engine.Frame();
			}
			BattleScene.Instance.pauseGame = pause;
		}

		public Unit U(string indexName)
		{
			return ObjectManager.Instance.GetUnitList().First(u => u.unitStatus._unitScript._unitIndexName == indexName);
		}

		public void Put(Unit u, int x, int y)
		{
			Tile tile = TileManager.Instance.GetTile(x, y);
			if (u.GetCurrTile().GetUseUnit() == u)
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

	public sealed class RunningBattle : Battle { public RunningBattle() : base(false) { } }

	readonly Battle m_battle;

	public BattleAiTests(Battle battle)
	{
		m_battle = battle;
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
			u.SetState(UnitState.ACTION_END);
			u.ResetAI();
			u.unitStatus.Release();
			u.unitStatus._currHp = u.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint);
			u.unitStatus._currMp = u.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint);
			u.unitStatus._unitEssence = 0;
		}
		Def.unitStatus._currHp = 64;
		m_battle.Put(Gob, 7, 2);
		if (near)
		{
			m_battle.Put(Beast, 6, 3); m_battle.Put(Atk, 3, 3); m_battle.Put(Def, 4, 5); m_battle.Put(Mag, 4, 1);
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
			(AiType.AttackerAI, 0.15f, () => null, false),	// rests where fewer enemies reach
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
		Func<Tile, int> reaching = t => new[] { Atk, Def, Mag }.Count(u => D(u.GetCurrTile(), t) <= u.unitStatus.GetMoveSize() + 1);
		Assert.True(reaching(Beast._moveTile) < reaching(T(6, 3)));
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

	[Fact]
	public void WatchAisWaitUntilTheySeeAreHitOrHearTheAlert()
	{
		// ai, near, acts this turn (else stays or patrols without a skill), AI afterwards, wakes the
		// sleeping goblin next to it
		var rows = new (AiType ai, bool near, bool acts, AiType after, bool wakes)[]
		{
			(AiType.SleepAI, true, false, AiType.SleepAI, false),
			(AiType.SightAI, false, false, AiType.SightAI, false),
			(AiType.SightAI, true, true, AiType.AttackerAI, true),
			(AiType.PatrolSightAI, false, false, AiType.PatrolSightAI, false),
			(AiType.PatrolSightAI, true, true, AiType.AttackerAI, true),
			(AiType.PatrolAlertAI, false, false, AiType.PatrolAlertAI, false),
			(AiType.PatrolAlertAI, true, true, AiType.AttackerAI, true),
			(AiType.NexusMarchAI, true, true, AiType.AttackerAI, false),
			(AiType.NexusMarchAI, false, false, AiType.NexusMarchAI, false),	// marches on the player's nexus
			(AiType.AlertAI, false, false, AiType.AlertAI, false),
			(AiType.AlertAI, true, true, AiType.AttackerAI, true),
		};
		foreach (var row in rows)
		{
			Layout(row.near, row.ai);
			Gob.ChangeAI(AiType.SleepAI);
			if (row.ai == AiType.AlertAI && row.near)
				m_battle.Put(Def, 5, 3);	// inside the first alert range, the basic attack's reach
			Unit nexus = null;
			if (row.ai == AiType.NexusMarchAI && !row.near)
			{
				m_battle.Put(Beast, 3, 7);	// the nexus one way, the players the other
				nexus = ObjectManager.Instance.AddUnit(Util.ChangeFromUnitNameToUnitIndex("Nexus"), T(7, 7), 1, 1, TeamIndex.PLAYER, AiType.None);
			}
			Tile start = Beast.GetCurrTile();
			var r = m_battle.Think(Beast);
			string what = row.ai + (row.near ? " near" : " far");
			Assert.True(row.acts == (r.skill != null), what);
			Assert.True(Beast.GetAi().GetType().Name == row.after.ToString(), what + ": " + Beast.GetAi().GetType().Name);
			Tile goal = Beast.GetAi().IsPatrolAI() ? T(5, 7) : nexus?.GetCurrTile();
			if (!row.acts)
				Assert.True(goal != null ? D(r.move, goal) < D(start, goal) : r.move == start, what + " moved");
			if (nexus != null)
				ObjectManager.Instance.RemoveObject(nexus);
			Assert.True(row.wakes == Gob.GetAi() is AttackerAI, what + " goblin");
		}

		// A hit wakes a sleeping, marching or watching unit.
		foreach (AiType ai in new[] { AiType.SleepAI, AiType.NexusMarchAI, AiType.SightAI })
		{
			Layout(false, ai);
			Beast.SetDamage(1, Atk);
			Assert.IsType<AttackerAI>(Beast.GetAi());
			Assert.False(Beast._statusSwitch._sleepAI);
		}
	}

	// A buff the beast puts on the defender, ending after the defender's next turn unless keep says more.
	Buff AddBuff(BuffType type, Action<BuffData> set = null, bool good = true, int keep = 1)
	{
		BuffData data = new BuffData();
		data.Reset();
		data._buffType = type;
		data._keepTurn = keep;
		data._statIndex = StatusIndex.PhysicalAttack;
		data._message = ActionEventMessage.Rest;
		set?.Invoke(data);
		Def.unitStatus.AddBuff(data, Beast, good, 20, "Test");
		return Def.unitStatus.GetBuffList().LastOrDefault();
	}

	static void Send(ActionEventMessage msg, params object[] param) { FFMonoBehaviourManager.Instance.SendEventActionMessage(msg, param); }

	void EndDefTurn()
	{
		Def.unitStatus.EndTurn();
		Def.unitStatus.UpdateFrame();
	}

	[Fact]
	public void StatBuffsAddWhileTheyLastAndTakeItAllBackWhenTheyEnd()
	{
		// type, data, what happens while it lasts, the stat bonus expected from the stat before it
		var rows = new (BuffType type, Action<BuffData> set, Action<Buff> act, Func<float, float> bonus)[]
		{
			(BuffType.AddStatBuff, d => d._value = 10, null, a => 10),
			(BuffType.AddPercentStatBuff, d => d._value = 50, null, a => a / 2),
			// 5 a stack up to 10: the third stack is refused
			(BuffType.AccumStatBuff, d => { d._value = 5; d._maxValue = 10; }, b => { b.SetOverlap(Beast); b.SetOverlap(Beast); }, a => 10),
			(BuffType.AccumStatByMessageBuff, d => d._value = 5, b => { Send(ActionEventMessage.Rest, Def.id); Send(ActionEventMessage.Rest, Atk.id); Send(ActionEventMessage.Rest, Def.id); }, a => 10),
			// 20 at full loss of HP: the defender has lost 60%
			(BuffType.AddTargetStatByMessageBuff, d => { d._value = 20; d._targetStatIndex = StatusIndex.MaxHealthPoint; }, b => Send(ActionEventMessage.Rest, Def.id), a => 12),
			(BuffType.ProvocationBuff, d => d._value = 4, null, a => 4),
		};
		foreach (var row in rows)
		{
			Layout(true, AiType.AttackerAI);
			float attack = Def.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack);
			Buff buff = AddBuff(row.type, row.set);
			row.act?.Invoke(buff);
			Assert.True(row.bonus(attack) == Def.unitStatus.GetBuffStatus(StatusIndex.PhysicalAttack), row.type + ": " + Def.unitStatus.GetBuffStatus(StatusIndex.PhysicalAttack));
			EndDefTurn();
			Assert.True(0 == Def.unitStatus.GetBuffStatus(StatusIndex.PhysicalAttack), row.type + " after its end");
			Assert.Empty(Def.unitStatus.GetBuffList());
		}

		// A passive raises the stat itself, for the whole battle; essence sets the bonus anew on each message.
		Layout(true, AiType.AttackerAI);
		float before = Def.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack);
		AddBuff(BuffType.PassiveStatBuff, d => d._value = 50);
		EndDefTurn();
		Assert.Equal(before * 1.5f, Def.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack), 3);
		AddBuff(BuffType.EssenceBuff, d => d._value = 2, keep: 9);
		foreach (int essence in new[] { 3, 3, 5 })
		{
			Def.unitStatus._unitEssence = essence;
			Send(ActionEventMessage.Rest, Def.id);
		}
		Assert.Equal(10, Def.unitStatus.GetBuffStatus(StatusIndex.PhysicalAttack));
	}

	[Fact]
	public void StateBuffsHoldTheirStateUntilTheyEndOrAreResisted()
	{
		UnitStatusSwitch sw = null;
		var rows = new (BuffType type, Func<bool> on)[]
		{
			(BuffType.ConfusionBuff, () => sw._confusion && !Def.unitStatus.IsEnableControll() && Def.autoPlayer),
			(BuffType.DamageReflectionBuff, () => sw._damageReflection == 30),
			(BuffType.DontActionBuff, () => !Def.unitStatus.IsEnableAction()),
			(BuffType.RestraintBuff, () => !Def.unitStatus.IsEnableAction() && Def.IsRestraint()),
			(BuffType.FixDamageBuff, () => Def.unitStatus.IsFixDamage()),
			(BuffType.ImmuneMagicalBuff, () => sw._immuneMagical),
			(BuffType.ImmunePhysicalBuff, () => sw._immunePhysical),
			(BuffType.ImmuneProvocationBuff, () => sw._immuneProvocation),
			(BuffType.ImmuneStunBuff, () => sw._immuneStun),
			(BuffType.NoDamageBuff, () => sw._noDamage),
			(BuffType.PathFinding, () => sw._pathFinding),
			(BuffType.SleepBuff, () => sw._sleep),
			(BuffType.ProvocationBuff, () => sw._provocationTarget == Beast),
		};
		foreach (var row in rows)
		{
			Layout(true, AiType.AttackerAI);
			Def.autoPlayer = false;
			sw = Def._statusSwitch;
			AddBuff(row.type, d => d._value = 30);
			Assert.True(row.on(), row.type.ToString());
			EndDefTurn();
			Assert.False(row.on(), row.type + " after its end");
		}

		// An immunity turns its buff away at once.
		foreach (var pair in new[] { (BuffType.ImmuneStunBuff, BuffType.DontActionBuff), (BuffType.ImmuneProvocationBuff, BuffType.ProvocationBuff) })
		{
			Layout(true, AiType.AttackerAI);
			AddBuff(pair.Item1);
			AddBuff(pair.Item2);
			Assert.True(Def.unitStatus.IsEnableAction() && sw._provocationTarget == null, pair.Item2.ToString());
		}

		// Sleep ends at the first hit; provocation and restraint when their caster dies.
		Layout(true, AiType.AttackerAI);
		AddBuff(BuffType.SleepBuff, keep: 9);
		AddBuff(BuffType.ProvocationBuff, keep: 9);
		AddBuff(BuffType.RestraintBuff, keep: 9);
		Send(ActionEventMessage.DamageStart, Atk.id);
		Send(ActionEventMessage.DeadEnd, Atk.id, TeamIndex.PLAYER);
		Assert.True(sw._sleep && sw._provocationTarget == Beast && Def.IsRestraint());
		Send(ActionEventMessage.DamageStart, Def.id);
		Send(ActionEventMessage.DeadEnd, Beast.id, TeamIndex.ENEMY);
		Def.unitStatus.UpdateFrame();
		Assert.True(!sw._sleep && sw._provocationTarget == null && !Def.IsRestraint() && Def.unitStatus.GetBuffList().Count == 0);
	}

	[Fact]
	public void ABuffThatSendsAMessageAsItStartsIsAddedOnceByTheSkillThatCastsIt()
	{
		// The beast's Guard (Select2, which DrakeAI casts on itself with nobody in reach) made a stun, then a mana drain.
		BuffData guard = Beast.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2).GetSkillLevelData()._buffList[0];
		var kept = (guard._buffType, guard._targetStatIndex, guard._targetValue);
		try
		{
			guard._targetStatIndex = StatusIndex.MaxManaPoint;
			guard._targetValue = -25;
			foreach (BuffType type in new[] { BuffType.DontActionBuff, BuffType.InstanceMpTargetStatBuff })
			{
				Layout(false, AiType.DrakeAI);
				guard._buffType = type;
				float mana = Beast.unitStatus._currMp;
				m_battle.Think(Beast);
				BattleScene.Instance.pauseGame = false;
				for (int i = 0; i < 300 && !Beast.IsCurrState(UnitState.ACTION_END); i++)
					Engine.Frame();
				BattleScene.Instance.pauseGame = true;
				if (type == BuffType.InstanceMpTargetStatBuff)
				{
					// Guard's own 10, then a quarter of the maximum, once.
					Assert.Equal(mana - 10 - Beast.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint) / 4, Beast.unitStatus._currMp);
					continue;
				}
				Assert.True(Beast.unitStatus.GetBuffList().Count == 1 && !Beast.unitStatus.IsEnableAction());
				for (int turn = 0; turn < 2; turn++)
				{
					Beast.unitStatus.EndTurn();
					Beast.unitStatus.UpdateFrame();
				}
				Assert.True(Beast.unitStatus.IsEnableAction());
			}
		}
		finally
		{
			(guard._buffType, guard._targetStatIndex, guard._targetValue) = kept;
			// Guard's three-turn cooldown runs out, for the cases after this one.
			for (int turn = 0; turn < 3; turn++)
				Beast.unitStatus.EndTurn();
		}
	}

	[Fact]
	public void MessageAndTurnBuffsChangeHpManaEssenceAndAddBuffs()
	{
		UnitStatus st = Def.unitStatus;
		// type, data, what happens, the defender's HP, MP and essence afterwards, buffs left on it
		var rows = new (BuffType type, Action<BuffData> set, Action act, float hp, float mp, int essence, int buffs)[]
		{
			(BuffType.AddHpByMessageBuff, d => { d._targetStatIndex = StatusIndex.MaxHealthPoint; d._targetValue = 10; }, () => { Send(ActionEventMessage.Rest, Atk.id); Send(ActionEventMessage.Rest, Def.id); }, 80, 40, 0, 1),
			(BuffType.AddMpByMessageBuff, d => { d._targetStatIndex = StatusIndex.MaxManaPoint; d._targetValue = -25; }, () => Send(ActionEventMessage.Rest, Def.id), 64, 30, 0, 1),
			(BuffType.AddStackBuff, d => { d._value = 15; d._maxValue = 20; }, () => { Send(ActionEventMessage.Rest, Def.id); Send(ActionEventMessage.Rest, Def.id); }, 64, 40, 20, 1),
			(BuffType.InstanceHpTargetStatBuff, d => { d._targetStatIndex = StatusIndex.MaxHealthPoint; d._targetValue = -10; }, () => st.UpdateFrame(), 48, 40, 0, 0),
			(BuffType.InstanceMpTargetStatBuff, d => { d._targetStatIndex = StatusIndex.MaxManaPoint; d._targetValue = -50; }, () => st.UpdateFrame(), 64, 20, 0, 0),
			// 5% of the maximum HP at each of its turns
			(BuffType.RestraintBuff, null, () => { st.StartTurn(); st.StartTurn(); }, 48, 40, 0, 1),
			(BuffType.AddBuffByMessageBuff, d => { d._value = 7; d._addBuffKeepTurn = 2; }, () => Send(ActionEventMessage.Rest, Def.id), 64, 40, 0, 2),
			// one enemy within a tile: the beast, moved next to the defender
			(BuffType.AddBuffAroundUnitByMessageBuff, d => { d._checkTileSize.x = 1; d._checkTileSize.z = 1; d._targetNum = 1; d._targetNumUp = true; d._addBuffKeepTurn = 2; },
				() => { Send(ActionEventMessage.Rest, Def.id); m_battle.Put(Beast, 4, 4); Send(ActionEventMessage.Rest, Def.id); }, 64, 40, 0, 2),
		};
		foreach (var row in rows)
		{
			Layout(true, AiType.AttackerAI);
			AddBuff(row.type, row.set, keep: 9);
			row.act();
			Assert.True(row.hp == st._currHp && row.mp == st._currMp && row.essence == st._unitEssence, row.type + $": {st._currHp} {st._currMp} {st._unitEssence}");
			Assert.True(row.buffs == st.GetBuffList().Count, row.type + " buffs " + st.GetBuffList().Count);
		}

		// The death sentence kills at the start of the defender's second turn.
		Layout(true, AiType.AttackerAI);
		AddBuff(BuffType.KillInstanceBuff, keep: 2);
		st.StartTurn();
		Assert.False(Def.IsCurrState(UnitState.DEAD));
		st.StartTurn();
		Assert.True(Def.IsCurrState(UnitState.DEAD));

		// The time bomb goes off at its end with the beast's attack; a cleanse defuses a debuff only.
		foreach (bool cleanse in new[] { false, true })
		{
			Layout(true, AiType.AttackerAI);
			AddBuff(BuffType.TimeBombBuff, d => d._value = 100, good: false);
			AddBuff(BuffType.AddStatBuff, d => d._value = 10);
			if (cleanse)
				st.Purification();
			EndDefTurn();
			Assert.Equal(cleanse ? 64 : 64 - (int)Beast.unitStatus.GetStatusValue(StatusIndex.PhysicalAttack), st._currHp);
		}
	}

	[Fact]
	public void SpeedStepsRoundAndStoppingTheStagesAutoBattleHandsTheUnitsBack()
	{
		BattleSpeedManager speed = BattleSpeedManager.Instance;
		var scales = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 4; i++)
		{
			speed.BattleSpeedUp();
			scales.Add(Time.timeScale);
			Assert.Equal(speed.battleSpeed, UserInfo.Instance.optionData.battleSpeed);
		}
		Assert.Equal(new float[] { 1, 2, 3, 4 }, scales.OrderBy(x => x));
		Assert.Equal((int)speed.battleSpeed + 1, Time.timeScale);
		// The battle's end sets real time and locks the speed until the next battle starts.
		BattleSpeed before = speed.battleSpeed;
		speed.EndBattle();
		speed.BattleSpeedUp();
		Assert.True(Time.timeScale == 1 && speed.battleSpeed == before);
		UserInfo.Instance.optionData.battleSpeed = BattleSpeed.Normal;
		speed.Start();
		speed.StartGame();

		// After a three-star clear the player's unit fights by itself at its idle turn.
		BattleScene scene = BattleScene.Instance;
		Layout(true, AiType.AttackerAI);
		Atk.autoPlayer = false;
		scene.StartTurn(Atk);
		UserInfo.Instance.stageData.CompleteStage(UserInfo.Instance.stageData.stageScript._stageIndex, ChanceManager.Instance.m_difficult, 0, 3, false);
		scene.m_autoBattleButton.onOff = true;
		scene.BattleAuto();
		scene.SetAutoBattle();
		m_battle.Frames(5);
		Assert.True(Atk.autoBattle && Atk.IsCurrState(UnitState.MOVE) && !scene.reserveAutoBattle);

		// Stopping the stage's auto battle hands the units back at the player's next idle turn.
		UserInfo.Instance.stageData.autoBattleSystem = true;
		scene.StopAutoBattleSystem();
		Assert.True(!UserInfo.Instance.stageData.autoBattleSystem && !scene.m_autoBattleButton.onOff && scene.reserveAutoBattle);
		foreach (bool handedBack in new[] { false, true })
		{
			Layout(true, AiType.AttackerAI);
			scene.StartTurn(Atk);
			scene.SetAutoBattle();
			m_battle.Frames(5);
			Assert.True(handedBack == Atk.IsCurrState(UnitState.IDLE) && !Atk.autoBattle);
		}
	}

	[Fact]
	public void BattleInfoListsTheTurnUnitsSkillsAndOnlyThePlayerPicksOne()
	{
		BattleScene scene = BattleScene.Instance;
		BattleInfoPanel info = scene.m_battleInfo;
		Layout(true, AiType.AttackerAI);
		Atk.autoPlayer = false;
		Atk.autoBattle = false;
		scene.StartTurn(Atk);
		SkillButtonInfo[] buttons = info.m_playerSkillGrid.GetComponentsInChildren<SkillButtonInfo>();
		Assert.Equal(new[] { SkillSlotIndex.Attack, SkillSlotIndex.Belong1 }, buttons.Select(b => b.m_skillInfo.GetSlotIndex()));
		Engine.Send(buttons[1].gameObject, "BattleSkill", null);
		Assert.Equal(SkillSlotIndex.Belong1, Atk.unitStatus._currSkillSlotIndex);
		info.BattleDetailStatInfoEnter();
		info.BattleDetailSkillInfoEnter();
		Assert.True(info.m_statDetailPanel.IsShow() && info.m_detailSkillPanel.IsShow());

		// The score: 20 a hit by the player's own units, -5 a hit on them, 200 for a kill at one blow.
		StageData stage = UserInfo.Instance.stageData;
		stage.attackDefenceScore = stage.killDeadScore = 0;
		Beast.SetDamage(5, Atk);
		Beast.SetDamage(5, Def);
		Atk.SetDamage(5, Beast);
		Gob.SetDamage(999, Atk);
		Assert.Equal(new[] { 35, 200 }, new[] { stage.attackDefenceScore, stage.killDeadScore });
	}
}

/// <summary>
/// Jobs B4, B5 and B7 as the player meets them: B4 and B7 on the first story stage through the host, B5
/// on the stage AiBuffTest (which no menu leads to) played on its own in this process.
/// </summary>
[Collection("BattleInProcess")]
public class BattleAiJobTests : IClassFixture<BattleAiTests.RunningBattle>
{
	static readonly string[] ToStage = { "send TownScene/m_stageManager/m_stageGrid/Stage StageEnter" };
	static readonly string[] Placed = { "wait 3", "tap BattleScene/m_endConditionPanel", "wait 1", "tap BattleScene/Tile1_2",
		"send BattleScene/m_dispositionPanel CompleteDisposition", "wait 8" };
	static readonly string[] ToBattle = Lines(BattleTests.ToTown, ToStage);
	static readonly string[] AutoOnOff = { "tap BattleScene/m_autoBattleButton", "send BattleScene BattleAuto", "show BattleScene/m_notUsePanel" };

	static string[] Lines(params object[] parts)
	{
		return parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	// What the host printed for the n-th (from 0) of these lines, up to the next line.
	static string After(string output, string line, int n = 0)
	{
		string[] runs = output.Split(new[] { "> " + line + "\n" }, StringSplitOptions.None);
		Assert.True(runs.Length > n + 1, line + " was not run");
		string after = runs[n + 1];
		int next = after.IndexOf("\n> ", StringComparison.Ordinal);
		return next < 0 ? after : after.Substring(0, next);
	}

	readonly BattleAiTests.RunningBattle m_battle;

	public BattleAiJobTests(BattleAiTests.RunningBattle battle)
	{
		m_battle = battle;
	}

	[Fact]
	public void B4_TheArcherShootsFromAfarAndTheGoblinComesUpToStrike()
	{
		using (HostSession game = new HostSession())
		{
			string name = "show BattleScene/m_battleInfo/m_targetPanel/m_targetNameLabel";
			string output = game.Run(null, Lines(ToBattle, "send TownScene/m_stageInfoPanel StageStart", Placed,
				"tap BattleScene/Tile5_2", name, "send BattleScene ConfirmCancel", "tap BattleScene/Tile6_2", "show BattleScene/m_battleInfo/m_targetPanel",
				"send BattleScene ConfirmCancel", "send BattleScene ClickTurnEnd", "wait 8",
				"tap BattleScene/Tile2_2", name, "show BattleScene/m_battleInfo/m_playerHpLabel"));

			// The archer (from 6,4) stopped four tiles off to shoot; the goblin (from 6,2) came next to the player.
			Assert.Contains("\"lv 1 오크 궁수\"", After(output, name));
			// The goblin, still at (6,2), is out of the player's reach: no skill and no damage are shown for it.
			string far = After(output, "show BattleScene/m_battleInfo/m_targetPanel");
			Assert.True(far.Contains("\"lv 1 고블린\"") && !far.Contains("m_skillNameLabel") && !far.Contains("m_damageLabel"), far);
			Assert.Contains("\"lv 1 고블린\"", After(output, name, 1));
			Assert.Matches("\"1[0-3][0-9] / 144\"", After(output, "show BattleScene/m_battleInfo/m_playerHpLabel"));
		}
	}

	[Fact]
	public void B5_TheBeastGuardsWhileNobodyIsInReachAndTheGuardEndsAfterItsNextTurn()
	{
		// The players start out of the beast's reach, so its drake AI falls back on the guard.
		Unit beast = m_battle.U("Beast");
		var notices = new System.Collections.Generic.List<string>();
		float defence = 0;
		for (int i = 0; i < 12000 && notices.Count(n => n.StartsWith("야수")) < 2; i++)
		{
			Engine.Frame();
			string notice = BattlePopupInfo.Instance.m_label.GetText();
			if (notice != notices.LastOrDefault())
				notices.Add(notice);
			defence = Math.Max(defence, beast.unitStatus.GetBuffStatus(StatusIndex.PhysicalDefence));
		}
		Assert.Equal(new[] { "야수: 방어 태세 시작", "야수: 방어 태세 종료" }, notices.Where(n => n.StartsWith("야수")));
		Assert.Equal(20, defence);
		Assert.Equal(0, beast.unitStatus.GetBuffStatus(StatusIndex.PhysicalDefence));
	}

	[Fact]
	public void B7_AutoBattleIsRefusedUntilAThreeStarClearThenPlaysAndStopsAtThePlayersWord()
	{
		using (HostSession game = new HostSession())
		{
			string turn = "show BattleScene/m_gameInfoPanel/m_totalTurnLabel";
			// A fresh player is refused, by the stage panel and in the battle, and wins at Fast speed by holding out (three stars).
			// Back in the town at normal speed, the notice that refuses auto battle at Hard, not cleared yet, stays its two seconds (45 frames are 1.5 s).
			string refused = "\"별 세 개로 클리어한 스테이지에서만 자동 전투를 쓸 수 있습니다.\"";
			string first = game.Run(null, Lines(ToBattle, "send TownScene/m_stageInfoPanel AutoBattleEnter", "show UIRoot", "show TownScene/m_stageInfoPanel/m_autoBattlePanel",
				"send TownScene/m_stageInfoPanel StageStart", Placed, "send BattleSpeedManager BattleSpeedUp", "show UIRoot", AutoOnOff, "show BattleScene/m_autoBattleButton", BattleTests.HoldOut,
				ToStage, "send TownScene/m_stageDifficultPanel DifficultHard", "send TownScene/m_stageInfoPanel AutoBattleEnter", "frames 45", "show UIRoot"));
			Assert.Contains(refused, After(first, "show UIRoot"));
			Assert.Contains("m_autoBattlePanel is inactive", After(first, "show TownScene/m_stageInfoPanel/m_autoBattlePanel"));
			Assert.Contains("\"전투 속도: 빠름\"", After(first, "show UIRoot", 1));
			Assert.Contains(refused, After(first, AutoOnOff[2]));
			Assert.DoesNotContain("m_onSprite", After(first, "show BattleScene/m_autoBattleButton"));
			Assert.Contains(refused, After(first, "show UIRoot", 2));

			// The stage panel's auto battle now plays the stage. The speed is kept; auto battle in the battle plays the turns on,
			// and switched off the battle waits at the player's turn.
			string second = game.Run(null, Lines(BattleTests.Again, ToStage, "send TownScene/m_stageDifficultPanel DifficultNormal",
				"send TownScene/m_stageInfoPanel AutoBattleEnter", "send TownScene/m_stageInfoPanel/m_autoBattlePanel AutoBattleOK", "wait 60",
				ToStage, "send TownScene/m_stageDifficultPanel DifficultNormal", "send TownScene/m_stageInfoPanel StageStart", Placed,
				"show BattleSpeedManager", AutoOnOff, turn, "wait 10", turn, AutoOnOff, "wait 20", turn, "wait 20", turn, "show BattleScene/m_resultPanel"));
			Assert.Matches("\\[Scene\\] BattleScene[\\s\\S]*\\[Scene\\] TownScene", After(second, "wait 60"));
			Assert.Contains("\"Fast\"", After(second, "show BattleSpeedManager"));
			Assert.Contains("\"다음 턴부터 자동 전투를 합니다.\"", After(second, AutoOnOff[2]));
			Assert.Contains("\"다음 턴부터 자동 전투를 멈춥니다.\"", After(second, AutoOnOff[2], 1));
			int[] turns = Enumerable.Range(0, 4).Select(i => int.Parse(System.Text.RegularExpressions.Regex.Match(After(second, turn, i), "(\\d+)턴").Groups[1].Value)).ToArray();
			Assert.True(turns[1] > turns[0] && turns[3] == turns[2], string.Join(",", turns));
			Assert.Contains("m_resultPanel is inactive", After(second, "show BattleScene/m_resultPanel"));
		}
	}
}
