/*
 * Counts unlocked player types on each UnlockJob event and compares the result with the tier
 * target.
 */
using UnityEngine;

public class AchiveUnlockJob : AchiveBase
{
	public override string GetAchivementId ()
	{
		return this.m_unlockJobId;
	}
	
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.UnlockJob )
			return;
		
		CheckSatisfy();
	}

	public override void CheckSatisfy()
	{
		// Starting at -1 makes the result one less than the unlocked count, and the loop stops
		// before Max - 1; e.g. three unlocked types in that range give currNum 2.
		currNum = -1;

		for( UnitType i = UnitType.Defender; i < UnitType.Max - 1; ++i )
		{
			bool isUnlock = UserInfo.Instance.playerData.LoadEnablePlayerType( i );

			if( isUnlock == false )
				continue;

			currNum++;
		}
		
		if( currNum >= targetNum )
			m_satisfyCondition = true;
	}
}
