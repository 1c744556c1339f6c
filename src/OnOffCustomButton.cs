using UnityEngine;

/// <summary>
/// Toggle button. A click that gets through flips onOff before the handler runs, so the handler
/// reads the new state.
/// </summary>
public class OnOffCustomButton : CustomButton
{
	public UISprite m_onSprite;

	bool m_onOff;
	public bool onOff
	{
		get { return m_onOff; }
		set
		{
			m_onOff = value;
			m_onSprite.gameObject.SetActive(value);
		}
	}

	public override bool Send()
	{
		onOff = !onOff;
		return base.Send();
	}
}
