/*
 * Makes the owner target the caster. Init creates an arrow line renderer, and StartBuff sets the
 * provocation target and adds a stat bonus. UpdateFrame keeps the arrow's ends on the owner and
 * the caster, and EndBuff clears the target, destroys the arrow and removes the bonus. A DeadEnd
 * message naming the caster ends the buff.
 */
using UnityEngine;

//도발 상태와 동시에 최우선 타겟으로 지정하는 버프.
public class ProvocationBuff : BuffEffectBase
{
	SkillLineRenderer m_lineRenderer	= null;

	/// <summary>
	/// Guards the stat bonus so that reapplying through SetDuplicate does not add it twice, and so
	/// that EndBuff removes it only if it was added.
	/// </summary>
	bool m_statApplied = false;

	public override void Init(Unit owner, UnitStatus unitStat, Unit caster, BuffData buffData, int castSkillIndex, string skillName)
	{
		base.Init(owner, unitStat, caster, buffData, castSkillIndex, skillName);

		//도발 상태에 대한 화살표를 그어준다.
		//측정 생성후 작업.
		m_lineRenderer = ResourceManager.Instance.ClonePrefab("SkillLineRendererDefault").GetComponent<SkillLineRenderer>();
		m_lineRenderer.SetStart((Vector3)m_owner.pos);
		m_lineRenderer.SetHeight(m_owner.pos.z);
		m_lineRenderer.SetWidth(0.3f, 0.1f);
		m_lineRenderer.SetTexture("AttackArrow");
		m_lineRenderer.SetAniSpeed(0.0f);
		m_lineRenderer.SetTexNum(6.0f, 1.0f);
		m_lineRenderer.SetUvAnimation(1.0f, 1.0f);
		m_lineRenderer.SetOffsetSpeed(0.05f);
		m_lineRenderer.Show(true);
	}

	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		// A provocation-immune owner shows the resist effect, and the buff ends before any target
		// or stat is set.
		if (m_owner._statusSwitch._immuneProvocation)
		{
			m_owner.PlayEffect("RegistEffect");
			SoundManager.Instance.PlayActionSound("RegistEffect");

			EndBuff(false);
			return;
		}

		m_owner._statusSwitch._provocationTarget = m_caster;

		if (!m_statApplied)
		{
			m_ownerStat.AddBuffStatus(m_buffData._statIndex, m_buffData._value);
			m_statApplied = true;
		}

		SetBuffAlarmEffect(m_buffData._statIndex, m_buffData._value);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", m_owner.GetName(), m_skillName);
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._provocationTarget = null;

		// The arrow is destroyed here. UpdateFrame checks for null before it uses the renderer.
		if (m_lineRenderer)
			Destroy(m_lineRenderer.gameObject);

		if (m_statApplied)
		{
			m_ownerStat.EndBuffStatus(m_buffData._statIndex, -m_buffData._value);
			m_statApplied = false;
		}

		SetBuffAlarmEffect(m_buffData._statIndex, -m_buffData._value);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
	}

	public override void UpdateFrame()
	{
		if (m_lineRenderer == null)
			return;

		m_lineRenderer.SetStart((Vector3)m_owner.pos);
		m_lineRenderer.ProcessEnd((Vector3)m_caster.pos);
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if (msg	!= ActionEventMessage.DeadEnd)
			return;

		int owner = (int)paramList[0];

		if (m_caster.id != owner)
			return;

		EndBuff(false);
		m_lineRenderer.Show(false);
	}

	/// <summary>
	/// Reapplying refreshes the caster and duration and runs StartBuff again; the stat value
	/// stays applied only once.
	/// </summary>
	public override void SetDuplicate(Unit caster)
	{
		m_caster = caster;

		// Resets the remaining turns to the full keep-turn value from the buff data.
		m_keepTurn = m_buffData._keepTurn;

		// Running StartBuff again points the provocation target at the new caster and replays the
		// alarm effect and the start popup.
		StartBuff();
	}

	public override string ExplainBuff()
	{
		string script = ScriptManager.Instance.GetText("ProvocationBuffInfo", false);
		return string.Format(script, m_caster.unitName);
	}
}
