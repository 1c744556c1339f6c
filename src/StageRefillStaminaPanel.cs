/*
 * Shows a panel whose confirm and cancel buttons both just close it.
 */
using UnityEngine;

public class StageRefillStaminaPanel : GuiPanel 
{
	public void OpenPanel( int unitIndex )
	{
		ShowPanel();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void RecoveryOK()
	{
		ClosePanel();
	}
	
	public void RecoveryCancel()
	{
		ClosePanel();
	}
}
