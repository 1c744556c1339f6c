/*
 * Opens the town input panel with a title and InputBoxIndex read from the XML. It waits for the
 * CompleteInputPanel message, then closes the panel and completes. On a replayed quest it
 * completes at once without opening the panel.
 */
using UnityEngine;
using System;
using System.Xml;

public class InputAction : QuestAction
{
	InputBoxInfo m_inputInfo;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		string title = string.Empty;
		InputBoxIndex index = InputBoxIndex.None;
		
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "Text":
				// The title is resolved through ScriptManager.GetText rather than stored as raw
				// text.
				title = ScriptManager.Instance.GetText(attr.Value, false);
				break;
			case "Index":
				// Enum.Parse throws on an unknown name; without Index the box keeps
				// InputBoxIndex.None.
				index = (InputBoxIndex)System.Enum.Parse(typeof(InputBoxIndex), attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse Input Error! {0}", attr.Name));
				break;
			}
		}
		
		AddInuput(index, title);
	}

	public override void StartAction()
	{
		if(QuestManager.Instance.replayQuest == true)
		{
			CompleteAction();
			return;
		}
	
		TownScene.Instance.m_inputPanel.SetInputBoxInfo(m_inputInfo);
			
		TownScene.Instance.m_inputPanel.OpenPanel();
	}
	
	public void AddInuput(InputBoxIndex index, string text)
	{
		m_inputInfo = new InputBoxInfo();
		// Reset runs before the two fields are set, so the other InputBoxInfo fields keep Reset's
		// values.
		m_inputInfo.Reset();
		
		m_inputInfo._inputIndex = index;
		m_inputInfo._title = text;
	}
	
	public override string GetDetailExplain()
	{
		return string.Format(string.Format("대화가 끝나기를 기다리고 있습니다."));
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// The panel is closed here, by the action, not by whatever sends the message.
		if(msg != ActionEventMessage.CompleteInputPanel) return;
	
		TownScene.Instance.m_inputPanel.ClosePanel();
		CompleteAction();
	}
}
