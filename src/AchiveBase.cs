/*
 * Tracks progress on one tiered achievement. Init loads its script, Reset picks the next unclaimed
 * tier and its target, and subclasses override CheckSatisfy to recompute currNum and
 * OccurEventActionMessage to choose which events trigger that check. Once currNum reaches
 * targetNum the satisfied flag stays set until Reset clears it, which happens again after each
 * reward claim.
 */
using UnityEngine;

public class AchiveBase
{
	public AchiveScript achiveScript { get; set; }

	public int achiveArray { get; set; }
	public int currNum { get; set; }
	public int targetNum { get; set; }

	protected bool m_satisfyCondition = false;

	protected string m_clearTutorialId	= "ACHIEVEMENT_ID_CLEAR_TUTORIAL";
	protected string m_joinStoryTeamId	= "ACHIEVEMENT_ID_JOIN_STORY_TEAM";
	protected string m_meetMasuId			= "ACHIEVEMENT_ID_MEET_MASU";
	protected string m_unlockJobId		= "ACHIEVEMENT_ID_UNLOCK_JOB";
	protected string m_clearStoryId		= "ACHIEVEMENT_ID_CLEAR_STORY";
	protected string m_gainGoldId			= "ACHIEVEMENT_ID_GAIN_GOLD";
	protected string m_gainSoulId			= "ACHIEVEMENT_ID_GAIN_SOUL";

	public virtual void Init( AchiveIndex index )
	{
		achiveScript = ScriptManager.Instance.GetAchiveScript( index );
		Reset();
		CheckSatisfy();
	}

	public virtual void Release()
	{

	}

	void Reset()
	{
		m_satisfyCondition = false;

		// The saved value is the last completed tier index, or -1 when none is completed, so with
		// nothing done this is tier 0 and targetNum is its _num.
		achiveArray = UserInfo.Instance.achivementData.LoadCompleteAchivement( achiveScript._achiveIndex ) + 1;
		targetNum = achiveScript._listAchive[ achiveArray ]._num;
	}

	public virtual void OccurEventActionMessage( ActionEventMessage msg, params object[] paramList )
	{
	}

	public virtual void CheckSatisfy()
	{
	}

	public virtual bool IsSatisfyCondition()
	{
		return m_satisfyCondition;
	}


	public virtual string GetExplain()
	{
		string explainText = ScriptManager.Instance.GetText( string.Format( "{0}Explain",  achiveScript._achiveIndex ), false );
		// The explanation text is a format string: {0} receives the target and {1} the current
		// count.
		return string.Format( explainText, targetNum.ToString(), currNum.ToString() );
	}

	public bool RecieveReward()
	{
		int currCompleteIndex = UserInfo.Instance.achivementData.LoadCompleteAchivement( achiveScript._achiveIndex ) + 1;
		AchiveList list = achiveScript._listAchive[ currCompleteIndex ];
		UserInfo.Instance.invenData.AddItem( list._clearReward );
		SoundManager.Instance.PlayActionSound( "QuestComplete" );

		//완료한것 처리.
		UserInfo.Instance.achivementData.SaveAchivement( achiveScript._achiveIndex );

		// True when the tier just claimed was the last one; e.g. with 3 tiers, claiming index 2
		// gives 3 <= 3, and the caller then drops this achievement.
		if( achiveScript._listAchive.Count <= currCompleteIndex + 1 )
			return true;
		
		//업적 재설정.
		Reset();
		// Checks again at once, since progress already made may meet the new tier's target.
		CheckSatisfy();

		return false;
	}

	public virtual string GetAchivementId()
	{
		return string.Empty;
	}
}
