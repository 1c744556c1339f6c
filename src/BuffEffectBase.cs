using UnityEngine;

/// <summary>
/// One effect of a Buff, a component on the owner's object. It shows the buff's effect while it
/// lasts, counts its turns down at each end of the owner's turn (a KeepTurn of 0 or 1 ends at the
/// first) and is finished once EndBuff has run; the Buff then removes it.
/// </summary>
public class BuffEffectBase : MonoBehaviour
{
	protected Unit m_owner;
	protected UnitStatus m_ownerStat;
	protected Unit m_caster;
	public BuffData m_buffData;
	protected int m_castSkillIndex;
	protected string m_skillName;

	protected int m_keepTurn;
	//누적 횟수
	protected int m_numAccum;

	GameObject m_effect;
	bool m_end;

	public bool isEnd
	{
		get { return m_end; }
	}

	public virtual void Init(Unit owner, UnitStatus unitStat, Unit caster, BuffData buffData, int castSkillIndex, string skillName)
	{
		m_owner = owner;
		m_ownerStat = unitStat;
		m_caster = caster;
		m_buffData = buffData;
		m_castSkillIndex = castSkillIndex;
		m_skillName = skillName;
		m_keepTurn = buffData._keepTurn;
	}

	public virtual void StartBuff(bool effect = true)
	{
		if (effect && !m_effect && !string.IsNullOrEmpty(m_buffData._effectName))
			m_effect = m_owner.PlayEffect(m_buffData._effectName);
	}

	/// <summary>
	/// purification is true when the buff is cleansed (or released) rather than run out.
	/// </summary>
	public virtual void EndBuff(bool purification)
	{
		m_end = true;

		if (m_effect)
			Destroy(m_effect);
	}

	public virtual void StartTurn()
	{
	}

	public void EndTurn()
	{
		m_keepTurn--;
		if (m_keepTurn <= 0)
			EndBuff(false);
	}

	public virtual void UpdateFrame()
	{
	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
	}

	public virtual bool IsEnabelAction()
	{
		return true;
	}

	public virtual bool IsRestraint()
	{
		return false;
	}

	public virtual bool IsFixDamage()
	{
		return false;
	}

	//같은 스킬이 다시 걸리면 시전자와 유지 턴만 갱신
	public virtual void SetDuplicate(Unit caster)
	{
		m_caster = caster;
		m_keepTurn = m_buffData._keepTurn;
	}

	//중첩 가능한 스킬은 효과를 한 번 더 건다
	public void SetOverlap(Unit caster)
	{
		m_caster = caster;
		m_keepTurn = m_buffData._keepTurn;
		StartBuff(false);
	}

	public virtual string ExplainBuff()
	{
		return string.Empty;
	}

	/// <summary>
	/// Short up or down effect over the owner when a stat changes.
	/// </summary>
	protected void SetBuffAlarmEffect(StatusIndex statIndex, float value)
	{
		if (statIndex == StatusIndex.None || value == 0.0f)
			return;

		GameObject alarm = m_owner.PlayEffect(value > 0.0f ? "BuffUp" : "BuffDown");
		if (alarm)
			Destroy(alarm, 1.0f);
	}

	/// <summary>
	/// Puts the stat buff this buff carries (_statIndex, _value for _addBuffKeepTurn turns) on the
	/// owner as a buff of its own.
	/// </summary>
	protected void AddBuff()
	{
		BuffData addBuff = new BuffData();
		addBuff.Reset();
		addBuff._buffType = BuffType.AddStatBuff;
		addBuff._statIndex = m_buffData._statIndex;
		addBuff._value = m_buffData._value;
		addBuff._keepTurn = m_buffData._addBuffKeepTurn;

		m_ownerStat.AddBuff(addBuff, m_caster, m_buffData._addBuffGood, m_castSkillIndex, m_skillName);
	}
}
