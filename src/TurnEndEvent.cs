/*
 * Steps run at the end of a turn, each driven through a TurnEndChecker. A step is Reset to
 * incomplete, started, and then polled through ProcessEvent until IsCompleteEvent reports true.
 * The steps cover waiting for every unit action and skill to finish, the turn list's dead and end
 * effects, and a possible counterattack by the defender. They also cover rest, recovery or
 * reaction for the turn unit, the ActionEnd broadcast, and finally BattleScene.EndTurn.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnEndBase
{
	protected TurnEndChecker m_parent;
	/// <summary>
	/// Cleared by Reset. Steps with no wait set it in Start; steps that wait set it in
	/// ProcessEvent.
	/// </summary>
	protected bool m_completeEvent;

	public virtual void Init(TurnEndChecker checker)
	{
		m_parent = checker;	
	}

	public virtual void Reset()
	{
		m_completeEvent = false;
	}
	
	public virtual void Start()
	{

	}

	public virtual void ProcessEvent()
	{

	}

	public virtual bool IsCompleteEvent()
	{
		return m_completeEvent;
	}


}

public class UnitActionEnd : TurnEndBase
{
	public override void Start ()
	{
	}

	public override void ProcessEvent ()
	{
		// Without a turn unit, the step never completes from here.
		if (BattleScene.Instance.turnUnit == null)
			return;

		if (false == ObjectManager.Instance.CheckAllUnitActionEnd ())
			return;

		if (false == SkillManager.Instance.IsEnd())
			return;

		if (SkillManager.Instance.IsEnd())
		{
			m_completeEvent = true;
		}
	}
}

public class TurnListDeadEffect : TurnEndBase
{
	public override void Start ()
	{
		BattleScene.Instance.m_turnListManager.SetDeadEffect();
	}
	
	public override void ProcessEvent ()
	{		
		if (BattleScene.Instance.m_turnListManager.IsEndEffect())
		{
			m_completeEvent = true;
		}
	}
}

public class CheckCounter : TurnEndBase
{
	public override void Start()
	{
		// Marked complete first, so every early return below still finishes the step; only a
		// counter that passes every check does more.
		m_completeEvent = true;

		// The checker's m_checkerCounter is set when a counter starts, and later runs skip the
		// check while it stays set.
		if (m_parent.m_checkerCounter)
			return;
		
		Unit attacker = BattleScene.Instance.turnUnit;
		
		if (attacker == null)
			return;
		
		if (BattleScene.Instance.turnUnit._skillTile == null)
			return;

		Unit defender = BattleScene.Instance.turnUnit._skillTile.GetUseUnit();
		if (defender == null)
			return;
		
		if (attacker.IsSameTeam(defender))
			return;
		
		if (attacker.id == defender.id)
			return;
		
		if (false == defender.IsEnableCounter())
			return;
		
		List<Tile> atkRangeList = new List<Tile>();
		// Collects the tiles within range of the defender's Start-slot skill, measured from its
		// own tile. The attacker's tile must be one of them.
		TileManager.Instance.pathFinding.CollectTileListByRange(atkRangeList, defender.GetCurrTile(), null, defender.unitStatus.GetRangeSize(SkillSlotIndex.Start));
		
		if (!atkRangeList.Contains(attacker.GetCurrTile()))
			return;
		
		defender._moveTile = defender.GetCurrTile();
		defender._skillTile = attacker.GetCurrTile();
		
		if (defender._skillTile.GetUseUnit() == null)
			return;
		
		defender.ClickSkill(defender.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Start));
		defender.SetState(UnitState.COUNTER);
		
		// Starting a counter also sets the checker's m_reset flag.
		m_parent.m_reset = true;
		m_parent.m_checkerCounter = true;
	}
}

public class CheckReaction : TurnEndBase
{
	public override void Start ()
	{
		{
			CutSceneManager.Instance.ActiveCutScene (false);
		}
		
		Unit attacker = BattleScene.Instance.turnUnit;
		if (!BattleScene.Instance.m_deadTurnUnit)
		{
			// Rest applies only when the turn unit can act, has not reacted yet and did not move
			// this turn.
			if (attacker != null &&  attacker.unitStatus.IsEnableAction() && attacker._statusSwitch._reAction == 0 && attacker._statusSwitch._notMove)
			{
				attacker._statusSwitch._rest = true;
				
				object[] param = new object[1];
				param[0] = attacker.id;
				
				// The exact comparison with 1.0 means any missing HP or MP triggers the recovery
				// skill. The step then returns and stays incomplete.
				if (attacker.unitStatus._currHpPercent != 1.0f || attacker.unitStatus._currMpPercent != 1.0f)
				{
					attacker.UseRecoverySkill();
					BattleScene.Instance.m_turnEndChecker.UseRecoverySkill();

					FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.Rest, param);
					return;
				}
				else
				{
					FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.Rest, param);
				}
			}

			// A reaction re-initialises the checker and gives the unit another action, leaving
			// this step incomplete.
			if (!attacker._statusSwitch._rest && attacker.unitStatus.IsEnableReaction (attacker._statusSwitch._reAction))
			{
				m_parent.Init ();
				BattleScene.Instance.turnUnit.Reaction ();
				return;
			}
			else if (attacker._statusSwitch._notMove || attacker._statusSwitch._notAttack)
			{
				// When no reaction follows, a unit that skipped moving or attacking gets the
				// SpeedUp effect at its model.
				ResourceManager.Instance.ClonePrefab("SpeedUp", attacker.modelPos);
			}
		}

		m_completeEvent = true;
	}
}

public class PrefareTurnEnd : TurnEndBase
{
	private float m_time;
	
	public override void Start ()
	{
		{
			CutSceneManager.Instance.ActiveCutScene (false);
		}
		
		object[] param = new object[1];
		// Reads the turn unit's id directly, so this step expects a turn unit to exist.
		param[0] = BattleScene.Instance.turnUnit.id;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ActionEnd, param);
		
		m_time = 0.1f;
		m_completeEvent = true;
	}
	
	public override void ProcessEvent ()
	{
		m_time -= Time.deltaTime;
		if (m_time <= 0.0f)
		{
			m_completeEvent = true;
		}
	}
}

public class TurnListEndEffectEnd : TurnEndBase
{
	public override void Start ()
	{
		// Starts the turn list's end effect and waits in ProcessEvent until the manager reports
		// that effects have ended.
		BattleScene.Instance.m_turnListManager.StartEndTurnEffect();
		
		if (!UserInfo.Instance.stageData.autoBattleSystem)
		{
			BattleInfoPanel.Instance.ClosePanel ();
		}
	}
	
	public override void ProcessEvent ()
	{		
		if (BattleScene.Instance.m_turnListManager.IsEndEffect())
		{
			m_completeEvent = true;
		}
	}
}

public class EndTurn : TurnEndBase
{
	public override void Start ()
	{
		// The final step hands control back to the battle scene and completes at once.
		BattleScene.Instance.EndTurn();
		m_completeEvent = true;
	}
}
