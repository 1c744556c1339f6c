/*
 * Shows the gained item's icon with a completion sound; OK closes the panel.
 */
using UnityEngine;

public class GainSoulStonePanel : GuiPanel
{
	public ItemIcon m_gainItem;
	
	public void OpenPanel(int gainItemIndex)
	{
		ShowPanel ();
		m_gainItem.SetIcon(gainItemIndex, 0, null);

		SoundManager.Instance.PlayActionSound("QuestComplete");
	}
	public override void ClosePanel()
	{
		base.ClosePanel ();
	}
	
	public void GainSoulStoneOK()
	{
		ClosePanel ();
	}
}
