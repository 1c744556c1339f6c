using UnityEngine;

/// <summary>
/// Base of the unit AIs. StartTurn only prepares; from the next frame on, one usable skill is
/// scored per frame through ProcessThinking (AIManager keeps the best move and skill tiles in
/// m_bestTarget), and once GetSkillInfo runs out of skills CompleteJudge acts through the owner.
/// A subclass's StartTurn therefore runs its own setup before any thinking.
/// </summary>
public class BaseAI : FFMonoBehaviour
{
	public class TargetInfo
	{
		public Tile moveTile;
		public Tile skillTile;
		public SkillSlotIndex useSkillSlotIndex;
		public float score;
	}

	protected Unit m_owner;
	protected AIActionCheckIndex m_actionIndex;
	protected bool m_checkScoreComplete;
	//이번 턴에 판단 중인지
	protected bool m_readyAI;

	// AIManager reads these while it scores.
	public int m_move;
	public TileSize m_range;
	public TargetInfo m_bestTarget = new TargetInfo();
	public WayPoint m_nextWayPoint;

	SkillSlotIndex m_skillSlotIndex;
	bool m_enableAI = true;

	public bool enableAI
	{
		get { return m_enableAI; }
		set { m_enableAI = value; }
	}

	public virtual void SetOwner(Unit owner)
	{
		m_owner = owner;
		m_move = m_owner.unitStatus.GetMoveSize();
	}

	public virtual void StartTurn()
	{
		m_skillSlotIndex = SkillSlotIndex.Attack;
		m_checkScoreComplete = false;

		// With nothing scored the unit stays where it is and uses no skill.
		m_bestTarget.moveTile = m_owner.GetCurrTile();
		m_bestTarget.skillTile = null;
		m_bestTarget.useSkillSlotIndex = SkillSlotIndex.Attack;
		m_bestTarget.score = float.MinValue;

		m_readyAI = true;
	}

	public virtual void EndTurn()
	{
		m_readyAI = false;
	}

	void Update()
	{
		// An AI replaced through ResetAI or ChangeAI stops here.
		if (!m_readyAI || !m_enableAI || m_owner.GetAi() != this)
			return;

		if (!m_checkScoreComplete)
		{
			ProcessThinking();
			return;
		}

		m_readyAI = false;
		CompleteJudge();
	}

	/// <summary>
	/// Next usable skill of the owner, from the basic attack on; null when all have been scored.
	/// </summary>
	protected SkillInfo GetSkillInfo()
	{
		for (; m_skillSlotIndex < SkillSlotIndex.Max; m_skillSlotIndex++)
		{
			SkillInfo info = m_owner.unitStatus.GetSkillInfoBySlotIndex(m_skillSlotIndex);
			if (info == null || info.GetSkillScript()._passiveSkill)
				continue;

			if (!m_owner.unitStatus.IsEnableSkillBySlotIndex(m_skillSlotIndex))
				continue;

			m_skillSlotIndex++;
			return info;
		}
		return null;
	}

	/// <summary>
	/// Called by AIManager.CheckStart with the target its agro rule picked, null when the skill
	/// reaches nobody.
	/// </summary>
	public virtual void DicideAction(Tile bestSkillTile)
	{
		if (bestSkillTile == null)
			m_actionIndex = AIActionCheckIndex.Move;
		else
			m_actionIndex = AIActionCheckIndex.Battle;
	}

	public virtual void ProcessThinking()
	{
		m_checkScoreComplete = true;
	}

	public virtual void CompleteJudge()
	{
		SkillInfo skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex(m_bestTarget.useSkillSlotIndex);
		if (skillInfo != null)
			m_range = m_owner.unitStatus.GetRangeSize(m_bestTarget.useSkillSlotIndex);

		TileManager.Instance.pathFinding.SettingTile(m_owner, m_owner.GetCurrTile(), m_move, m_range, skillInfo);
		if (skillInfo != null)
			BattleInfoPanel.Instance.ClickSkillButton(skillInfo.GetSlotIndex());

		TileManager.Instance.pathFinding.ShowAITrail(m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo);
		m_owner.ActiveActionByAI(m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex);
	}

	public virtual void SetDamage(int damage, Unit attacker)
	{
	}

	public virtual bool IsAlertAI()
	{
		return false;
	}

	public virtual bool IsPatrolAI()
	{
		return false;
	}

	public virtual bool IsSightAI()
	{
		return false;
	}

	public virtual bool IsSleepAI()
	{
		return false;
	}

	public virtual bool IsMarchAI()
	{
		return false;
	}

	public virtual bool IsDummyAI()
	{
		return false;
	}
}
