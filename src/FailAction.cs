/*
 * Fails the parent quest as soon as it starts; it never calls CompleteAction.
 */
using UnityEngine;

public class FailAction : QuestAction
{
	public override void Release()
	{
	}
	public override void UpdateFrame()
	{
	}
	
	public override void StartAction()
	{
		m_parent.SetQuestFail();
	}
}
