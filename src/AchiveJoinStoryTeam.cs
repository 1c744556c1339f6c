/*
 * Counts team units whose scripts have a soul stone and no combination flag, rechecking after each
 * JoinActionEnd event and comparing the count with the tier target.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchiveJoinStoryTeam : AchiveBase 
{
	public override string GetAchivementId ()
	{
		return this.m_joinStoryTeamId;
	}
	
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.JoinActionEnd )
			return;
		
		CheckSatisfy();
	}

	public override void CheckSatisfy()
	{
		// The count is rebuilt from zero on every check, so repeated events never double count.
		currNum = 0;
		List< int > currTeamList = UserInfo.Instance.teamData.LoadUnitList();
		for( int i = 0; i < currTeamList.Count; ++i )
		{
			UnitScript unitScript = ScriptManager.Instance.GetUnitScript( currTeamList[i] );

			if( unitScript._combination == true )
				continue;

			if( unitScript._soulStone == false )
				continue;
			
			currNum++;
		}
		
		if( currNum >= targetNum )
			m_satisfyCondition = true;
	}
}
