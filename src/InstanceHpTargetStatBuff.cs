/*
 * Applies a one-off HP change from a percentage of a chosen stat, then ends the buff within the
 * same StartBuff call.
 */
using UnityEngine;

//자신의 최대 HP기반 즉시 HP차감.
public class InstanceHpTargetStatBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		float sub = (float)m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._targetValue * 0.01f;

		// The amount is passed to SetDamage with its sign flipped.
		m_owner.SetDamage(-(int)sub, m_caster);

		SetBuffAlarmEffect(StatusIndex.MaxHealthPoint, sub);

		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);

		EndBuff(false);
	}
}
