using UnityEngine;

/// <summary>
/// Tab or list button that can be shown as the selected one.
/// </summary>
public class SelectCustomButton : CustomButton
{
	public UISprite m_selectSprite;

	public void ShowSelect(bool select)
	{
		m_selectSprite.gameObject.SetActive(select);
	}
}
