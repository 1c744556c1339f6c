// Stand-in for the UI toolkit: a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture m_texture;
	[SerializeField] Rect m_rect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return m_texture; }
		set { m_texture = value; }
	}

	public Rect uvRect
	{
		get { return m_rect; }
		set { m_rect = value; }
	}
}
