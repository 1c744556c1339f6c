/*
 * Progress is the number of entries in the quest data's removed list whose script type is
 * MainStory, recounted on every CompleteQuest event and compared with the current tier target.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchiveStoryClear : AchiveBase 
{
	public override string GetAchivementId ()
	{
		return this.m_clearStoryId;
	}

	public override void CheckSatisfy()
	{
		currNum = 0;
		List< int > removeQuestList =  UserInfo.Instance.questData.GetRemoveQuestList();

		for( int i = 0; i < removeQuestList.Count; ++i )
		{
			QuestScript questScript = ScriptManager.Instance.GetQuestScript( removeQuestList[i] );
			// Other quest types in the same list are skipped; e.g. two main story quests and one
			// other quest give currNum 2.
			if( questScript._type != QuestType.MainStory )
				continue;

			currNum++;
		}
		
		if( currNum >= targetNum )
			m_satisfyCondition = true;
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.CompleteQuest )
			return;
		
		CheckSatisfy();
	}

	public override bool IsSatisfyCondition()
	{
		return m_satisfyCondition;
	}
}
