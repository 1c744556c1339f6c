/*
 * Shows a full-size picture of a unit at a given grade, and closes when the panel itself is
 * clicked.
 */
using UnityEngine;

public class BigImagePanel : GuiPanel 
{
	public UITexture 		m_image;

	public void OpenPanel(int unitIndex, int grade)
	{
		ShowPanel();

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
		string ImageName = Util.FindEvolutionImage(unitScript, grade);

		string path = "Textures/Chat/" + ImageName;
				
		// Resources.Load gives null for a missing path, so the texture is then cleared.
		m_image.mainTexture = Resources.Load(path, typeof(Texture)) as Texture;
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	void OnClick()
	{
		ClosePanel();
	}
}
