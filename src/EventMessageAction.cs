/*
 * Waits for the one ActionEventMessage named by the Index attribute and completes when it arrives;
 * every other message is ignored. Release and UpdateFrame are left empty, so nothing happens per
 * frame.
 */
using UnityEngine;
using System;
using System.Xml;

public class EventMessageAction : QuestAction
{
	ActionEventMessage m_message;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		// Without an Index attribute the action waits for ActionEventMessage.None.
		ActionEventMessage index = ActionEventMessage.None;
		
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "Index":
				index = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse EventMessage Error! {0}", attr.Name));
				break;
			}
		}
		
		AddEventMessage(index);
	}
	
	public override void Release()
	{
	}
	
	public override void UpdateFrame()
	{
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(msg != m_message) return;
		CompleteAction();
	}

	public override string GetDetailExplain()
	{
		return string.Format(string.Format("{0} Event 발생을 기다리고 있습니다.", m_message));
	}
	
	public void AddEventMessage(ActionEventMessage message)
	{
		m_message = message;
	}
	
	public override bool IsStopProcessByQuest() {
		return false;
	}
}
