/*
 * Sends the quest to another phase depending on which event message arrives first. ParseAction
 * builds a table from ActionEventMessage to phase name out of the Message child nodes. StartAction
 * clears the done flag. The first listed message then calls m_parent.ChangePhase, and later
 * messages are ignored until the action starts again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;

public class DivergenceAction : QuestAction
{
	/// <summary>
	/// Keys are boxed ActionEventMessage values and values are phase-name strings.
	/// </summary>
	Hashtable m_divergenceActionList = new Hashtable();
	
	bool m_divergenceComplete;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach(XmlNode n1 in node.ChildNodes)
		{
			switch(n1.Name){
			case "Message":
				{
					ActionEventMessage index = ActionEventMessage.None;
					string nextPhase = string.Empty;
					
					foreach(XmlAttribute attr in n1.Attributes)
					{
						switch(attr.Name){
						case "Index":
							// Enum.Parse throws on a name the enum lacks. A Message without Index
							// is stored under None.
							index = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), attr.Value);
							break;
						case "PhaseName":
							nextPhase = attr.Value;
							break;
						default:
							Debug.Log(string.Format("Invalid Parse Divergence Error! {0}", attr.Name));
							break;
						}
					}
					
					SetSelect(index, nextPhase);
				}
				break;
			default:
				Debug.Log(string.Format("Invalid Parse Divergence Error! {0}", n1.Name));
				break;
			}
		}
	}
	public override void StartAction()
	{
		m_divergenceComplete = false;
	}
	
	public override string GetDetailExplain()
	{
		return string.Format(string.Format("분기를 기다리고 있습니다."));
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(m_divergenceActionList.Contains(msg) == false) return;
		if(m_divergenceComplete == true) return;
		
		//한번 실행되면 그뒤에는 실행되지 않음.
		m_divergenceComplete = true;
		
		m_parent.ChangePhase((string)m_divergenceActionList[msg]);
	}
	
	public void SetSelect(ActionEventMessage message, string phaseName)
	{
		// Hashtable.Add throws ArgumentException if two Message nodes use the same Index.
		m_divergenceActionList.Add(message, phaseName);
	}
}
