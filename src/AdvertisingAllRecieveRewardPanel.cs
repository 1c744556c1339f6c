/*
 * Notice panel shown once all advertising rewards are claimed; its OK button closes it.
 */
using UnityEngine;

public class AdvertisingAllRecieveRewardPanel : GuiPanel
{
	public void OpenPanel()
	{
		ShowPanel();
	}
	
	public void OKButton()
	{
		ClosePanel();
	}
}
