using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A unit on the battle map. Its states (UnitState) drive move, attack, damage and death; the
/// player acts through Click and ConfirmOK, an AI through ActiveActionByAI.
/// </summary>
public class Unit : FFMonoBehaviour
{
	public Transform m_transform;
	public GameObject m_model;
	public GameObject m_lHand;
	public GameObject m_rHand;
	public UnitStatusBar m_statusBar;

	StateMachine[] m_states;
	StateMachine m_currState;

	TeamIndex m_teamIndex;
	Tile m_currTile;
	Tile m_startTile;

	BaseAI m_ai;
	AiType m_aiType;

	// 이 유닛이 구속하고 있는 대상
	Unit m_restraintUnit;

	ShaderManager.ShaderInfo m_shaderInfo;

	public int id { get; set; }
	public bool autoPlayer { get; set; }
	public bool autoBattle { get; set; }

	public UnitStatus unitStatus { get; private set; }
	public UnitStatusSwitch _statusSwitch { get; private set; }

	public Tile _moveTile { get; set; }
	public Tile _skillTile { get; set; }
	public DamageType _damageType { get; set; }
	public int _killId { get; set; }

	public override void Awake()
	{
		base.Awake();
		m_transform = transform;

		// Same order as UnitState, so each state sits at its own index.
		m_states = new StateMachine[] { new IdleState(), new MoveState(), new AttackState(), new CounterState(),
			new DeadState(), new DamageState(), new ActionEndState(), new CastingState() };
		for (int i = 0; i < m_states.Length; i++)
		{
			m_states[i].Init((UnitState)i, this);
		}
	}

	/// <summary>
	/// Pooled units are Init again on reuse, so every per-battle value is set here.
	/// </summary>
	public void Init(int unitIndex, Tile genTile, int grade, int level, TeamIndex teamIndex)
	{
		m_teamIndex = teamIndex;
		_statusSwitch = new UnitStatusSwitch();
		// 맞기 전까지는 한방 사망 대상
		_statusSwitch._oneKill = true;
		autoPlayer = false;
		autoBattle = false;
		_damageType = DamageType.None;
		_killId = 0;
		_skillTile = null;
		m_restraintUnit = null;
		m_shaderInfo = new ShaderManager.ShaderInfo();
		m_shaderInfo.unit = this;
		// Set before the status, since buffs started with the skills already send messages.
		SetState(UnitState.ACTION_END);

		m_currTile = genTile;
		m_startTile = genTile;
		_moveTile = genTile;
		pos = genTile.pos;

		unitStatus = Util.CalcStatus(this, teamIndex, unitIndex, level, grade);
		unitStatus.SettingSkillInfo(teamIndex);
		// The tile asks whether the unit is gigantic, which needs the status.
		genTile.UseTile(this);

		foreach (Transform child in m_model.transform)
		{
			Destroy(child.gameObject);
		}
		GameObject model = ResourceManager.Instance.ClonePrefab(unitStatus._unitScript._unitIndexName);
		model.transform.parent = m_model.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;

		// AIs read the skills in SetOwner, so the AI comes after the status.
		m_aiType = unitStatus._unitScript._aiType;
		SetAI(m_aiType);

		m_statusBar.Refresh();
	}

	public void Release()
	{
		unitStatus.Release();
		SetAI(AiType.None);
		ResetTrail();
	}

	public void UpdateFrame()
	{
		unitStatus.UpdateFrame();
		m_currState.UpdateFrame();
	}

	public void AfterUpdateFrame()
	{
		m_currState.AfterUpdateFrame();
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// Pooled units stay registered for messages; only units in play answer.
		if (unitStatus == null || !gameObject.activeSelf)
			return;

		// FirstDamage counts once per turn.
		if (msg == ActionEventMessage.StartTurn)
			_statusSwitch._duplicateDamage = false;

		unitStatus.OccurEventActionMessage(msg, paramList);
		m_currState.OccurEventActionMessage(msg, paramList);
	}

	#region 상태
	/// <summary>
	/// The new state is current before its Enter runs, so messages sent from Enter reach it.
	/// </summary>
	public void SetState(UnitState state)
	{
		if (m_currState != null)
			m_currState.Exit();

		m_currState = m_states[(int)state];
		m_currState.Enter();

		// A player-controlled unit waiting for input sees where it can move and strike.
		if (state == UnitState.IDLE && !IsActiveAI() && BattleScene.Instance)
			ShowActionRange();
	}

	public bool IsCurrState(UnitState state)
	{
		if (m_currState == null)
			return false;

		return m_currState.GetStateIndex() == state;
	}
	#endregion

	#region 턴
	/// <summary>
	/// Buffs tick first; a unit that died, cannot act or sleeps stays in ACTION_END, so the turn
	/// end checker closes its turn. A casting unit fires its stored skill.
	/// </summary>
	public void StartTurn()
	{
		_statusSwitch._duplicateAttack = false;
		_statusSwitch._duplicateKill = false;
		_statusSwitch._reAction = 0;
		_statusSwitch._rest = false;
		_statusSwitch._notMove = false;
		_statusSwitch._notAttack = false;
		m_startTile = m_currTile;
		_skillTile = null;

		unitStatus.StartTurn();

		if (IsCurrState(UnitState.DEAD))
			return;

		if (IsCurrState(UnitState.CASTING))
		{
			m_currState.StartTurn();
			return;
		}

		if (!unitStatus.IsEnableAction() || _statusSwitch._sleep)
			return;

		StartAction();
	}

	// 재행동: 같은 턴에 한번 더 행동한다.
	public void Reaction()
	{
		_statusSwitch._reAction++;
		m_startTile = m_currTile;
		_skillTile = null;

		StartAction();
		BattleInfoPanel.Instance.RefreshSkillInfo();
	}

	void StartAction()
	{
		_statusSwitch._addAttack = 0;
		unitStatus._currSkillSlotIndex = SkillSlotIndex.Attack;

		SetState(UnitState.IDLE);

		if (IsActiveAI())
		{
			m_ai.StartTurn();
		}
		else
		{
			BattleScene.Instance.GetTurnEndButton().SetEnable(true);
		}
	}

	public void EndTurn()
	{
		unitStatus.EndTurn();

		if (m_ai)
			m_ai.EndTurn();

		TileManager.Instance.pathFinding.Reset();
		TileManager.Instance.pathFinding.ResetTrail();
	}

	public void EndBattle()
	{
		if (m_ai)
			m_ai.enableAI = false;
	}
	#endregion

	#region 행동 선택
	public void ClickSkill(SkillInfo skillInfo)
	{
		unitStatus._currSkillSlotIndex = skillInfo.GetSlotIndex();

		if (IsCurrState(UnitState.IDLE) && !IsActiveAI())
			ShowActionRange();
	}

	/// <summary>
	/// Shows the move or skill trail to the tile; ConfirmOK then carries it out.
	/// </summary>
	public void Click(Tile targetTile)
	{
		if (!IsCurrState(UnitState.IDLE) || IsActiveAI())
			return;

		SkillInfo skillInfo = GetEnableSkill();
		if (TileManager.Instance.pathFinding.ShowTrail(this, m_currTile, targetTile, skillInfo))
		{
			BattleInfoPanel.Instance.SetSkillTarget(targetTile.GetUseUnit(), skillInfo);
		}
		else
		{
			BattleInfoPanel.Instance.SetTarget(targetTile.GetUseUnit());
		}
	}

	public void ConfirmOK()
	{
		if (!IsCurrState(UnitState.IDLE) || IsActiveAI())
			return;

		PathFinding pathFinding = TileManager.Instance.pathFinding;
		if (pathFinding.GetMovingTile() == null)
			return;

		StartMove(pathFinding.GetMovingTile(), pathFinding.GetAttackTile());
	}

	public void ConfirmCancel()
	{
		if (!IsCurrState(UnitState.IDLE) || IsActiveAI())
			return;

		TileManager.Instance.pathFinding.ResetTrail();
		BattleInfoPanel.Instance.SetTarget(null);
	}

	public void ActiveActionByAI(Tile moveTile, Tile skillTile, SkillSlotIndex slotIndex)
	{
		unitStatus._currSkillSlotIndex = slotIndex;
		StartMove(moveTile, skillTile);
	}

	/// <summary>
	/// The path is the pathChild chain the trail left from the current tile; MoveState attacks or
	/// starts casting on arrival when a skill tile is set.
	/// </summary>
	void StartMove(Tile moveTile, Tile skillTile)
	{
		_moveTile = moveTile;
		_skillTile = skillTile;

		if (skillTile != null)
			_statusSwitch._connectionTurn = unitStatus.GetSkillInfoByCurrUse().GetSkillLevelData()._connectionTurn;

		BattleScene.Instance.GetTurnEndButton().SetEnable(false);
		SetState(UnitState.MOVE);
	}

	// 쉬기: 회복 스킬을 제자리에서 자신에게 쓴다.
	public void UseRecoverySkill()
	{
		SkillInfo recovery = unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Recovery);
		if (recovery == null)
			return;

		ClickSkill(recovery);
		_moveTile = m_currTile;
		_skillTile = m_currTile;
		SetState(UnitState.ATTACK);
	}

	public void CancelCasting()
	{
		if (!IsCurrState(UnitState.CASTING))
			return;

		_skillTile = null;
		SetState(UnitState.ACTION_END);
	}

	public void StartAttackTag(Unit target)
	{
		// No skill in use (the direction tool plays a direction on units set with SetSkill): the tag resolves nothing.
		if (SkillManager.Instance.m_currUseSkillInfo == null)
			return;

		SkillManager.Instance.SetAttackTag(target);

		// Sent with each hit unit's id, so skill buffs aimed at the target find it.
		ActionEventMessage msg = IsCurrState(UnitState.COUNTER) ? ActionEventMessage.CounterAttackTag : ActionEventMessage.AttackTag;
		List<Unit> targetList = SkillManager.Instance.GetTargetList();
		for (int i = 0; i < targetList.Count; i++)
		{
			if (targetList[i] == null || (target != null && targetList[i] != target))
				continue;

			FFMonoBehaviourManager.Instance.SendEventActionMessage(msg, targetList[i].id);
		}
	}

	// The selected skill, or none when cooldown, mana or essence forbid it.
	SkillInfo GetEnableSkill()
	{
		if (!unitStatus.IsEnableSkillBySlotIndex(unitStatus._currSkillSlotIndex))
			return null;

		return unitStatus.GetSkillInfoByCurrUse();
	}

	// Once the unit has left its start tile it may still strike, but not move again.
	void ShowActionRange()
	{
		int moveSize = m_currTile == m_startTile ? unitStatus.GetMoveSize() : 0;
		TileManager.Instance.pathFinding.SettingTile(this, m_currTile, moveSize, unitStatus.GetRangeSize(), GetEnableSkill());
	}
	#endregion

	#region 데미지
	/// <summary>
	/// Negative damage heals. damageState plays the hit reaction (DAMAGE state) on a unit that is
	/// not acting itself.
	/// </summary>
	public void SetDamage(int damage, Unit attacker, bool damageState = false)
	{
		if (IsCurrState(UnitState.DEAD))
			return;

		unitStatus.SetDamage(damage);
		m_statusBar.Refresh();

		if (damage > 0 && attacker != null && BattleScene.Instance)
			BattleScene.Instance.m_gameInfoPanel.SetDamage(attacker, this, damage);

		if (damage >= 0 && m_ai)
			m_ai.SetDamage(damage, attacker);

		if (unitStatus._currHp <= 0)
		{
			if (unitStatus.IsEnableEvadeDeath())
			{
				unitStatus._currHp = 1;
				FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.DeadEvade, id);
			}
			else
			{
				_killId = attacker != null ? attacker.id : 0;
				if (attacker != null)
				{
					FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.KillStart, attacker.id);
					if (!attacker._statusSwitch._duplicateKill)
					{
						attacker._statusSwitch._duplicateKill = true;
						FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.FirstKillStart, attacker.id);
					}
				}

				if (BattleScene.Instance)
					BattleScene.Instance.m_gameInfoPanel.KillUnit(attacker, this);

				SetState(UnitState.DEAD);
				return;
			}
		}

		if (damageState && damage >= 0 && (IsCurrState(UnitState.ACTION_END) || IsCurrState(UnitState.DAMAGE)))
			SetState(UnitState.DAMAGE);
	}

	public void PlayDamageSound()
	{
		switch (_damageType)
		{
			case DamageType.Evade:
				SoundManager.Instance.PlayActionSound("Evade");
				break;
			case DamageType.Block:
				SoundManager.Instance.PlayActionSound("Block");
				break;
			default:
				SoundManager.Instance.PlayActionSound("Damage" + unitStatus._unitScript._gender);
				break;
		}
	}
	#endregion

	#region AI
	public BaseAI GetAi()
	{
		return m_ai;
	}

	public void ChangeAI(AiType aiType)
	{
		SetAI(aiType);
	}

	// 수면, 경계, 행군 등이 풀리면 유닛 본래의 AI로 돌아간다.
	public void ResetAI()
	{
		SetAI(m_aiType);
	}

	public bool IsActiveAI()
	{
		return m_ai != null && (autoPlayer || autoBattle);
	}

	void SetAI(AiType aiType)
	{
		if (m_ai)
			Destroy(m_ai);
		m_ai = null;

		switch (aiType)
		{
			case AiType.DefenderAI:			m_ai = gameObject.AddComponent<DefenderAI>(); break;
			case AiType.HealerAI:			m_ai = gameObject.AddComponent<HealerAI>(); break;
			case AiType.MagicianAI:			m_ai = gameObject.AddComponent<MagicianAI>(); break;
			case AiType.AttackerAI:			m_ai = gameObject.AddComponent<AttackerAI>(); break;
			case AiType.RangerAI:			m_ai = gameObject.AddComponent<RangerAI>(); break;
			case AiType.CatapultAI:			m_ai = gameObject.AddComponent<CatapultAI>(); break;
			case AiType.StructureAI:		m_ai = gameObject.AddComponent<StructureAI>(); break;
			case AiType.NexusMarchAI:		m_ai = gameObject.AddComponent<NexusMarchAI>(); break;
			case AiType.AlertAI:			m_ai = gameObject.AddComponent<AlertAI>(); break;
			case AiType.SleepAI:			m_ai = gameObject.AddComponent<SleepAI>(); break;
			case AiType.HoldAI:				m_ai = gameObject.AddComponent<HoldAI>(); break;
			case AiType.SightAI:			m_ai = gameObject.AddComponent<SightAI>(); break;
			case AiType.PatrolAlertAI:		m_ai = gameObject.AddComponent<PatrolAlertAI>(); break;
			case AiType.PatrolSightAI:		m_ai = gameObject.AddComponent<PatrolSightAI>(); break;
			case AiType.DrakeAI:			m_ai = gameObject.AddComponent<DrakeAI>(); break;
			case AiType.BoneDrakeAI:		m_ai = gameObject.AddComponent<BoneDrakeAI>(); break;
			case AiType.KentaurosAI:		m_ai = gameObject.AddComponent<KentaurosAI>(); break;
			case AiType.Kentauros_bAI:		m_ai = gameObject.AddComponent<Kentauros_bAI>(); break;
			case AiType.Kentauros_rAI:		m_ai = gameObject.AddComponent<Kentauros_rAI>(); break;
			case AiType.WereBearAI:			m_ai = gameObject.AddComponent<WereBearAI>(); break;
			case AiType.KingScorpionAI:		m_ai = gameObject.AddComponent<KingScorpionAI>(); break;
			case AiType.KingScorpion_sAI:	m_ai = gameObject.AddComponent<KingScorpion_sAI>(); break;
			case AiType.CycropsAI:			m_ai = gameObject.AddComponent<CyscropsAI>(); break;
			case AiType.Cycrops_sAI:		m_ai = gameObject.AddComponent<Cyscrops_sAI>(); break;
			case AiType.WolfAI:				m_ai = gameObject.AddComponent<WolfAI>(); break;
		}

		if (m_ai)
			m_ai.SetOwner(this);
	}
	#endregion

	#region 타일
	public Tile GetCurrTile()
	{
		return m_currTile;
	}

	public void SetCurrTile(Tile tile)
	{
		m_currTile = tile;
	}

	// 턴을 시작한(재행동이면 재행동을 시작한) 타일
	public Tile GetStartTile()
	{
		return m_startTile;
	}
	#endregion

	#region 정보
	public string unitName
	{
		get { return unitStatus._unitScript._unitName; }
	}

	public string GetName()
	{
		return unitName;
	}

	public TeamIndex GetTeamIndex()
	{
		return m_teamIndex;
	}

	// 플레이어와 NPC 가 한편, 적과 적 NPC 가 한편
	public bool IsSameTeam(Unit other)
	{
		return Util.IsPlayerTeam(m_teamIndex) == Util.IsPlayerTeam(other.GetTeamIndex());
	}

	public bool IsNexus()
	{
		return unitStatus._unitScript._unitType == UnitType.Structure;
	}

	public bool IsDummy()
	{
		return m_ai != null && m_ai.IsDummyAI();
	}

	public bool IsGigantic()
	{
		return unitStatus._unitScript._category1 == UnitCategory1.GiganticMonster;
	}

	public bool IsMasuMonster()
	{
		return unitStatus._unitScript._category1 == UnitCategory1.MasuMonster;
	}

	public bool IsRestraint()
	{
		return unitStatus.IsRestraint();
	}

	public void SetRestraint(Unit target)
	{
		m_restraintUnit = target;
	}

	// Only a unit free to act, standing by after its action, counters.
	public bool IsEnableCounter()
	{
		return IsCurrState(UnitState.ACTION_END) && unitStatus.IsEnableCounter() && unitStatus.IsEnableAction();
	}
	#endregion

	#region 비주얼
	public Vector3 pos
	{
		get { return m_transform.position; }
		set { m_transform.position = value; }
	}

	public Vector3 modelPos
	{
		get { return m_model.transform.position; }
	}

	public Transform _modelTransform
	{
		get { return m_model.transform; }
	}

	public void SetRotate(Vector3 targetPos)
	{
		// Looking at the target on the unit's own height keeps the turn a pure yaw.
		targetPos.y = m_transform.position.y;
		m_transform.LookAt(targetPos);
	}

	public GameObject PlayEffect(string effectName)
	{
		if (effectName == null || effectName.Equals(string.Empty))
			return null;

		GameObject effect = ResourceManager.Instance.ClonePrefab(effectName);
		effect.transform.parent = m_transform;
		effect.transform.localPosition = Vector3.zero;

		return effect;
	}

	// 타겟 표시 림 색상
	public void SetVisualShader(Color color)
	{
		m_shaderInfo.SetRimColor(color, -1f);
	}

	public void ReSetVisualShader()
	{
		m_shaderInfo.color = null;
	}

	/// <summary>
	/// The hand's weapon trail takes the team's trail material: blue for the player side, red for
	/// the enemy.
	/// </summary>
	public void SetTrail(bool lHand)
	{
		GameObject hand = lHand ? m_lHand : m_rHand;
		MeleeWeaponTrail trail = hand.GetComponent<MeleeWeaponTrail>();
		if (trail == null)
			trail = hand.AddComponent<MeleeWeaponTrail>();

		MeleeWeaponTrail teamTrail = Util.IsPlayerTeam(m_teamIndex) ? SkillManager.Instance.m_playerTrail : SkillManager.Instance.m_enemyTrail;
		trail.material = teamTrail.material;
		trail.enabled = true;
	}

	// Trail directions move the hands; after the attack they go back to rest with no trail.
	public void ResetTrail()
	{
		GameObject[] hands = { m_lHand, m_rHand };
		for (int i = 0; i < hands.Length; i++)
		{
			MeleeWeaponTrail trail = hands[i].GetComponent<MeleeWeaponTrail>();
			if (trail)
				trail.enabled = false;

			hands[i].transform.localScale = Vector3.one;
			hands[i].transform.localRotation = Quaternion.identity;
			hands[i].transform.localPosition = Vector3.zero;
		}
	}
	#endregion
}
