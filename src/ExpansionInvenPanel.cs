/*
 * Prices one inventory expansion, shows the price, and enables OK only when the user's gold covers
 * it. ExpansionInven spends the gold, adds slots and refreshes the town inventory.
 */
using UnityEngine;

public class ExpansionInvenPanel : GuiPanel {

	int m_goldPrice = 0;
	
	public CustomLabel	m_goldPriceLabel;
	public CustomButton m_OKButton;
	
	
	
	public void OpenPanel()
	{
		ShowPanel ();
		
		
		// The price doubles with each past expansion from a base of 10000; 3 past expansions give
		// 80000. From 7 expansions on, the price exceeds 1200000 and is fixed at 1280000.
		int expCount = UserInfo.Instance.invenData.LoadExpansionInvenNum();
		if(expCount > 10)
			expCount = 10;
		
		
		m_goldPrice = 10000*(int)System.Math.Pow(2, expCount);
		
		if(m_goldPrice > 1200000)
		{
			m_goldPrice = 1280000;
		}
		
		m_goldPriceLabel.SetText(m_goldPrice.ToString());
		
		if(UserInfo.Instance.invenData.gold < m_goldPrice)
		{
			m_OKButton.SetEnable(false);
		}
		else
		{
			m_OKButton.SetEnable(true);
		}
	}
	public override void ClosePanel()
	{
		base.ClosePanel ();
	}
	
	public void ExpansionInven()
	{
		// Charges the price computed when the panel opened.
		UserInfo.Instance.invenData.UseItem(UserInfo.Instance.invenData.m_goldIndex, m_goldPrice);
		UserInfo.Instance.invenData.AddInvenNum();
		
		SoundManager.Instance.PlayActionSound("LevelUp");
		ClosePanel();
		TownScene.Instance.m_invenPanel.Refresh();
	}
	public void CancelButton()
	{
		ClosePanel ();
	}
}
