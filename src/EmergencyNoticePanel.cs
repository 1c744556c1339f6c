/*
 * Notice panel that shows the suppression and event dungeon lists when it opens, and hides them
 * when it closes.
 */
using UnityEngine;

public class EmergencyNoticePanel : GuiPanel 
{
	public SuppressionPanel m_suppressonPanel;
	public EventDungeonPanel m_eventDungeonPanel;

	public void OpenPanel()
	{
		ShowPanel();

		m_suppressonPanel.ShowPanel(true);
		m_eventDungeonPanel.ShowPanel(true);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		// Hiding SuppressionPanel empties its grid; EventDungeonPanel.ShowPanel(false) does
		// nothing.
		m_suppressonPanel.ShowPanel(false);
		m_eventDungeonPanel.ShowPanel(false);
	}

	public void EmergencyNoticeExit()
	{
		ClosePanel();
	}
}
