/*
 * Waits a set number of seconds, 1 by default or the Time attribute, by adding Time.deltaTime each
 * frame. It completes exactly once.
 */
using UnityEngine;
using System.Xml;

public class ElapsedTimeAction : QuestAction
{
	float m_currentTime;
	float m_elapsedTime = 1f;	//sec

	bool m_end = false;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "Time":
				m_elapsedTime = float.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse ElapsedTimeAction Error! {0} Name={1}", attr.Name, questBase.questName));
				break;
			}
		}
	}
	
	public override void UpdateFrame()
	{
		if(m_end == true) return;
		m_currentTime += Time.deltaTime;
		
		// With Time="2.5" at a steady 60 frames per second, this fires after about 150 frames.
		if(m_currentTime >= m_elapsedTime)
		{
			m_end = true;
			CompleteAction();
		}
	}
	
	public override void StartAction()
	{
		m_currentTime = 0f;
		m_end = false;
	}
	
	public override bool IsEnableButtonClick()
	{
		return false;
	}
}
