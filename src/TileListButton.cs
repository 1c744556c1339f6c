using UnityEngine;

/// <summary>
/// Palette button for one terrain. A click makes it the terrain that tile clicks paint.
/// </summary>
public class TileListButton : MonoBehaviour
{
	MapTerrain m_terrainType = MapTerrain.None;
	public SelectCustomButton m_button;

	public MapTerrain terrainType
	{
		get { return m_terrainType; }
		set
		{
			m_terrainType = value;

			name = string.Format ("{0}", m_terrainType);
			m_button.m_text.SetText (name);
		}
	}

	void ClickTile ()
	{
		// ChangeTile clears every palette highlight first, so this one is the only one shown.
		BattleMapTool.Instance.ChangeTile (m_terrainType);
		m_button.ShowSelect (true);
	}
}
