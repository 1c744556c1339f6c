// Stand-in for the UI toolkit: a text widget; the host's `show` prints its text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string m_text = string.Empty;
	UIFont m_font;

	public string text
	{
		get { return m_text; }
		set { m_text = value; }
	}

	public UIFont bitmapFont
	{
		get { return m_font; }
		set { m_font = value; }
	}
}
