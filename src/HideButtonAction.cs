/*
 * Hides one UI element named by ButtonIndex when started, then completes in the same call. The
 * name "CameraController" turns off the camera controller; any other name is looked up as a custom
 * button at array index 0.
 */
using UnityEngine;
using System.Xml;

public class HideButtonAction : QuestAction
{
	string m_clickIndex;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "ButtonIndex":
				m_clickIndex = attr.Value;
				break;
			default:
				Debug.Log(string.Format("Invalid Parse Button Error! {0} Name={1}", attr.Name, questBase.questName));
				break;
			}
		}
	}

	public override void StartAction()
	{
		if(m_clickIndex == "CameraController")
		{
			CameraController.Instance.SetActive(false);
		}
		else
		{
			CustomButton custom = UIControllManager.Instance.GetCustomButton(m_clickIndex, 0);
			custom.SetActive(false);
		}
		
		CompleteAction();
	}
}
