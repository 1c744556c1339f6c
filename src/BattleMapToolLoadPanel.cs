using UnityEngine;

/// <summary>
/// Lists the saved maps under GameData/Map, one button per file; the chosen one is loaded into
/// BattleMapTool.
/// </summary>
public class BattleMapToolLoadPanel : GuiPanel
{
	public UIGrid m_buttonList;

	public void OpenPanel ()
	{
		ShowPanel ();

		foreach (Object mapFile in Resources.LoadAll ("GameData/Map", typeof (TextAsset)))
		{
			GameObject button = ResourceManager.Instance.ClonePrefab ("CustomButton");
			// The button name is the map name that LoadMap takes.
			button.name = mapFile.name;

			CustomButton customButton = button.GetComponent<CustomButton> ();
			customButton.m_text.SetText (mapFile.name);

			Util.AddGridChild (button, m_buttonList);

			UIEventListener.Get (button).onClick += MapLoadButtonClick;
		}

		m_buttonList.repositionNow = true;
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();

		// Rebuilt on each open, so a map saved meanwhile is listed.
		Util.RemoveGridChild (m_buttonList);
	}

	void MapLoadButtonClick (GameObject clickObject)
	{
		BattleMapTool.Instance.LoadMap (clickObject.name);

		ClosePanel ();
	}
}
