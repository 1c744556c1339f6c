/*
 * Panel whose OK button opens a fixed store page, then quits the app.
 */
using UnityEngine;

public class RequireUpdatePanel : GuiPanel
{
	public void OpenPanel()
	{
		ShowPanel ();
	}

	public void OKButton()
	{
		Application.OpenURL ("market://details?id=com.google.android.play.games");
		Application.Quit ();
	}
}
