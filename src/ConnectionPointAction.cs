/*
 * Shows a message that a unit's affection went up. ParseAction stores the unit index and point
 * amount. StartAction opens a MessageBoxOK containing the unit's name from its UnitScript and the
 * point count. The action completes when a ClickMessageOKButton message arrives.
 */
using UnityEngine;
using System.Xml;

public class ConnectionPointAction : QuestAction
{
	int m_unitIndex;
	int m_connectionPoint;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		int unitIndex = 0;
		int point = 0;
		
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name)
			{
			case "UnitIndex":
				unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value);
				break;
			case "Point":
				// int.Parse throws on non-numeric text.
				point = int.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse Connection Error! {0}", attr.Name));
				break;
			}
		}
		
		AddConnectionPoint(unitIndex, point);
	}

	public override void StartAction()
	{	
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(m_unitIndex);
		GameObject go = ResourceManager.Instance.ClonePrefab("MessageBoxOK", Vector3.zero);

		MessageBoxOK msg = go.GetComponent<MessageBoxOK>();
		msg.SetExplain(string.Format("{0}의 호감도가 {1}상승 하였습니다.", unitScript._unitName, m_connectionPoint));
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// Any ClickMessageOKButton message completes the action; nothing ties it to the box opened
		// here.
		if(msg != ActionEventMessage.ClickMessageOKButton) return;
		CompleteAction();
	}

	public override string GetDetailExplain()
	{
		return string.Format(string.Format("호감도가 상승합니다."));
	}
	
	public void AddConnectionPoint(int index, int point)
	{
		m_unitIndex = index;
		m_connectionPoint = point;
	}
}
