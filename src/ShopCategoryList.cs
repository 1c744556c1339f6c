/*
 * One category tab: SetCategory stores the category and labels its button with the text keyed
 * "<category>Shop", and a click forwards the button and category to ShopPanel.
 */
using UnityEngine;

public class ShopCategoryList : MonoBehaviour
{
	private ShopCategory m_category;
	public SelectCustomButton m_selectButton;

	public void SetCategory(ShopCategory category)
	{
		m_category = category;
		m_selectButton.m_text.SetText(ScriptManager.Instance.GetText(string.Format("{0}Shop", m_category)));
	}
	
	public void ClickCategory()
	{
		ShopPanel.Instance.ClickCategory(m_selectButton, m_category);
	}
}
