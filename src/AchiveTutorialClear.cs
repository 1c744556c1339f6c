/*
 * Uses the size of the completed stage list as progress, recomputed on each CompleteStage event,
 * and marks the achievement satisfied when it reaches the tier target.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchiveTutorialClear : AchiveBase 
{
	public override string GetAchivementId ()
	{
		return this.m_clearTutorialId;
	}
	
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.CompleteStage )
			return;
		
		CheckSatisfy();
	}

	public override void CheckSatisfy()
	{
		currNum = 0;

		List< int > clearStageList = UserInfo.Instance.stageData.LoadCompleteStageList();
		currNum = clearStageList.Count;

		if( currNum >= targetNum )
			m_satisfyCondition = true;
	}
}
