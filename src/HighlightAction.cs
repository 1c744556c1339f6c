/*
 * Shows a ClickButtonEffect for Time seconds, 1 by default, with an optional label and highlighted
 * button. It then releases the effect and completes exactly once.
 */
using UnityEngine;
using System.Xml;

public class HighlightAction : QuestAction
{
	string m_labelIndex;
	string m_buttonIndex;
	/// <summary>
	/// Reused on every start; StartAction resets only m_currentTime and m_end.
	/// </summary>
	float m_time = 1f; // sec

	float m_currentTime;
	
	bool m_end = false;
	
	ClickButtonEffect m_effect;

	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "LabelIndex":
				m_labelIndex = attr.Value;
				break;
			case "ButtonIndex":
				m_buttonIndex = attr.Value;
				break;
			case "Time":
				m_time = float.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse LabelAction Error! {0} Name={1}",attr.Name, questBase.questName));
				break;
			}
		}
	}
	
	public override void UpdateFrame()
	{
		if(m_end == true) return;
		m_currentTime += Time.deltaTime;
		
		if(m_currentTime >= m_time)
		{
			m_end = true;
			// The effect is released before completion, so the effect cloned in StartAction lasts
			// only as long as the timer.
			m_effect.Release();
			CompleteAction();
		}
	}
	
	public override void StartAction()
	{
		m_currentTime = 0f;
		m_end = false;
		
		GameObject go = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
		m_effect = go.GetComponent<ClickButtonEffect>();
		
		// Both indexes stay null when their attribute is absent, so only the parts given in the
		// XML are applied.
		if(m_labelIndex != null)
		{
			m_effect.SetLabel(m_labelIndex);
		}
		
		if(m_buttonIndex != null)
		{
			// The highlighted button is always looked up at array index 0.
			m_effect.SetHighlightButton(m_buttonIndex, 0);
		}
	}
	
	public override bool IsEnableButtonClick()
	{
		return false;
	}
}
