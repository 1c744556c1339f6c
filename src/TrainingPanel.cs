/*
 * Shows and hides the endless training panel together with this panel; TrainingExit closes both.
 */
using UnityEngine;

public class TrainingPanel : GuiPanel 
{
	public EndlessTrainingPanel m_endlessTrainingPanel;

	public void OpenPanel()
	{
		ShowPanel();

		m_endlessTrainingPanel.ShowPanel(true);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_endlessTrainingPanel.ShowPanel(false);
	}

	public void TrainingExit()
	{
		ClosePanel();
	}
}
