/*
 * Changes MP once by a percentage of a chosen stat when started, then ends the buff at once.
 */
using UnityEngine;

//자신의 스텟 기반 즉시 MP증감.
public class InstanceMpTargetStatBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);
		
		// Example: stat 400 with _targetValue 10 gives 40 MP.
		float add = (float)m_ownerStat.GetStatusValue(m_buffData._targetStatIndex) * m_buffData._targetValue * 0.01f;
		m_ownerStat.AddMp(add);

		SetBuffAlarmEffect(StatusIndex.MaxManaPoint, add);
		
		if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
			BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffEnd", m_owner.GetName(), m_skillName);
		
		EndBuff(false);
	}
}
