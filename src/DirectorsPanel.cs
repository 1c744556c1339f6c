/*
 * A panel that opens on request and closes on its OK button.
 */
using UnityEngine;

public class DirectorsPanel : GuiPanel 
{
	public void OpenPanel()
	{
		ShowPanel();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void OKButton()
	{
		ClosePanel();
	}
}
