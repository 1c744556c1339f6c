using UnityEngine;

/// <summary>
/// Map tool menu for a selected tile, shown beside the tile; its buttons call the tool's tile
/// commands, and AddLevel raises the selected tile.
/// </summary>
public class TilePopUpMenu : MonoBehaviour
{
	public Camera m_uiCam;

	public void Show(bool show, BattleMapToolBasicObject clickObject)
	{
		gameObject.SetActive(show);
		if (!show)
		{
			return;
		}

		// The object's screen spot on the UI plane.
		Vector3 viewPosition = Camera.main.WorldToViewportPoint(clickObject.transform.position);
		viewPosition.z = 0;
		transform.position = m_uiCam.ViewportToWorldPoint(viewPosition);
	}

	void AddLevel()
	{
		((BattleMapToolTile)BattleMapTool.Instance.GetClickbject()).AddLevel();
	}
}
