/*
 * Satisfied when the accumulated soul count stored in achievement data reaches the tier target; it
 * rechecks on any GainItem event.
 */
using UnityEngine;

public class AchiveGainSoul : AchiveBase 
{
	public override string GetAchivementId ()
	{
		return this.m_gainSoulId;
	}

	public override void CheckSatisfy()
	{
		currNum = UserInfo.Instance.achivementData.LoadAcquireItem( UserInfo.Instance.invenData.m_soulIndex );
		
		// Once set, the flag stays true until the base Reset runs.
		if( currNum >= targetNum )
			m_satisfyCondition = true;
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.GainItem )
			return;

		// 누적 혼을 저장하는 형태.
		CheckSatisfy();
	}

	public override bool IsSatisfyCondition()
	{
		return m_satisfyCondition;
	}
}
