/*
 * Guides the player to tap a given item in the inventory. StartAction lines up the default items,
 * finds the inventory row for m_itemIndex, highlights its select button and blocks clicks
 * elsewhere. If no row matches, it completes at once. A matching ClickButton message sets m_end,
 * and the next UpdateFrame unblocks clicks, releases the effect and completes. Under an
 * AutoTestManager, the button is clicked automatically.
 */
using UnityEngine;
using System.Xml;

public class InvenButtonAction : QuestAction
{
	bool m_complete;
	
	bool m_end;
	
	int m_itemIndex;
	string m_buttonIndex;
	int m_arrayIndex;
	
	ClickButtonEffect m_effect;
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		int itemIndex = 0;
	
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "ItemIndex":
				itemIndex = Util.ChangeFromItemNameToItemIndex(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse Button Error! {0}", attr.Name));
				break;
			}
		}
		
		AddClick(itemIndex);
	}
	
	public override void UpdateFrame()
	{
		// Completion is deferred to UpdateFrame rather than done inside the message handler.
		if(m_end != true) return;
		
		UIControllManager.Instance.BlockClick( false, string.Empty );
		
		m_effect.Release();
		CompleteAction();
	}
	
	public override void StartAction()
	{
		m_complete = false;		
		m_end = false;
		
		// The grid is lined up first so its children are in place before the scan.
		TownScene.Instance.m_invenPanel.LineupDefaultItem();
		for(int i=0; i<TownScene.Instance.m_invenPanel.m_invenGrid.transform.childCount; i++)
		{
			InvenList invenList = TownScene.Instance.m_invenPanel.m_invenGrid.transform.GetChild(i).GetComponent<InvenList>();
			// The first row whose item matches wins; its button id and array index become the
			// click target.
			if(invenList._itemIndex != m_itemIndex)	continue;
			
			m_buttonIndex = invenList.m_selectButton.m_buttonIndex;
			m_arrayIndex = invenList.m_selectButton.m_sameButtonArrayIndex;
			break;
		}

		// Still null here when no row matched, and then the action completes without a highlight.
		if(m_buttonIndex == null)
		{
			CompleteAction();
		}
		else
		{
			GameObject go = ResourceManager.Instance.ClonePrefab("ClickButtonEffect");
			m_effect = go.GetComponent<ClickButtonEffect>();
			m_effect.SetButton(m_buttonIndex, m_arrayIndex);
			
			// Blocks clicks on everything except the target button until UpdateFrame lifts the
			// block.
			UIControllManager.Instance.BlockClick( true, m_buttonIndex );
			
			if(AutoTestManager.Instance)
			{
				UIControllManager.Instance.GetCustomButton(m_buttonIndex, m_arrayIndex).ClickButtonMsg(m_buttonIndex);
			}
		}
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(msg != ActionEventMessage.ClickButton) return;
		if(m_complete == true)	return;
		
		// Expects the button id at paramList[0] and its array index at paramList[1]; the casts
		// throw if the message carries other types.
		string buttonIndex = (string)paramList[0];
		int arrayIndex = (int)paramList[1];
		
		if(buttonIndex != m_buttonIndex) return;
		// A stored array index of 0 accepts a click at any index. A stored 2 accepts only a click
		// reporting index 2.
		if(m_arrayIndex != 0 && arrayIndex != m_arrayIndex)	return;
	
		m_end = true;
	}

	public override string GetDetailExplain()
	{
		return string.Format(string.Format("Button {0}을 누르기를 기다리고 있습니다.", m_itemIndex));
	}
	
	public void AddClick(int itemIndex)
	{
		m_itemIndex = itemIndex;
	}
}
