/*
 * Checks that the stage named in the XML has been cleared. UpdateFrame completes the action when
 * UserInfo's stage data marks that stage complete, and otherwise fails the parent quest. On a
 * replayed quest, StartAction completes at once.
 */
using UnityEngine;
using System;
using System.Xml;

public class CheckCompleteStageAction : QuestAction
{
	int m_stageIndex;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		int stageIndex = 0;
		
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name)
			{
			case "Index":
				// The stage name is converted to an index; without an Index attribute the index
				// stays 0.
				stageIndex = Util.ChangeFromStageNameToStageIndex(attr.Value);
				break;
			default:
				Debug.Log( string.Format("Invalid Parse ParseCheckStageComplete Error! {0}", attr.Name) );
				break;
			}
		}
		
		SetStageIndex(stageIndex);
	}
	
	public override void UpdateFrame()
	{
		if(UserInfo.Instance.stageData.IsCompleteStage(m_stageIndex) == false)
		{
			m_parent.SetQuestFail();
		}
		else
		{
			CompleteAction();
		}
	}

	public override void StartAction()
	{
		if(QuestManager.Instance.replayQuest == true)
		{
			CompleteAction();
		}
	}
	public void SetStageIndex(int stageIndex)
	{
		m_stageIndex = stageIndex;
	}
	
	public override bool IsStopProcessByQuest() {
		return false;
	}
}
