// Stand-in for the UI toolkit: a widget showing one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string m_spriteName;
	UIAtlas m_atlas;

	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}

	public UIAtlas atlas
	{
		get { return m_atlas; }
		set { m_atlas = value; }
	}
}
