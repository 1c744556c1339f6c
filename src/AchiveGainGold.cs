/*
 * Satisfied when the accumulated gold stored in achievement data reaches the tier target; it
 * rechecks on every GainItem event, whichever item was gained.
 */
using UnityEngine;

public class AchiveGainGold : AchiveBase 
{
	public override string GetAchivementId ()
	{
		return this.m_gainGoldId;
	}
	
	public override void CheckSatisfy()
	{
		currNum = UserInfo.Instance.achivementData.LoadAcquireItem( UserInfo.Instance.invenData.m_goldIndex );
		
		// Nothing here clears the flag; only the base Reset does.
		if( currNum >= targetNum )
			m_satisfyCondition = true;
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.GainItem )
			return;

		// 누적 골드를 저장하는 형태.
		CheckSatisfy();
	}

	public override bool IsSatisfyCondition()
	{
		return m_satisfyCondition;
	}
}
