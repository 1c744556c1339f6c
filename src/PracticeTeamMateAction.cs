using UnityEngine;
using System.Xml;

/// <summary>
/// Gives the tutorial its unsaved practice Naby at Level, shown alone in the team list, or with
/// Remove="True" takes it away and shows the full list again; completes at once.
/// </summary>
public class PracticeTeamMateAction : QuestAction
{
	int m_level;
	bool m_remove;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "Level":
				m_level = int.Parse(attr.Value);
				break;
			case "Remove":
				m_remove = bool.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse PracticeTeamMateAction Error! {0} Name={1}", attr.Name, questBase.questName));
				break;
			}
		}
	}
	
	public override void StartAction()
	{
		if(m_remove)
		{
			UserInfo.Instance.teamData.RemovePracticeTeamMate();
		}
		else
		{
			UserInfo.Instance.teamData.AddPracticeTeamMate(m_level);
		}
		
		CompleteAction();
	}
}
