/*
 * Refresh confirmation dialog with free, gold and crystal options. While any free refreshes
 * remain, only the free button is enabled and the paid prices show 0. Otherwise prices come from
 * the use counts and each paid button is enabled only if the player can afford it. Every option
 * spends its currency or count, then RefreshOK closes the dialog and refreshes the shop.
 */
using UnityEngine;
using System;

public class ShopRefreshConfirmPanel : GuiPanel
{
	public CustomLabel m_goldLabel;
	public CustomButton m_goldButton;
	
	public CustomLabel m_crystalLabel;
	public CustomButton m_crystalButton;
	
	public CustomLabel m_freeLabel;
	public CustomButton m_freeButton;
	
	int m_goldPrice;
	int m_crystalPrice;
	
	public void OpenPanel()
	{
		ShowPanel();
		ShopSaveData data = UserInfo.Instance.shopData.GetShopSaveData();
		m_freeLabel.SetTextScriptArgument(data.freeShopRefreshNum);
		if(data.freeShopRefreshNum > 0)
		{
			m_freeLabel.color = Color.white;
			m_freeButton.SetEnable(true);
			m_goldButton.SetEnable(false);
			m_crystalButton.SetEnable(false);
			
			m_goldLabel.SetText(string.Format("x {0}", 0));
			m_crystalLabel.SetText(string.Format("x {0}", 0));
		}
		else
		{
			m_freeLabel.color = Color.red;
			m_freeButton.SetEnable(false);
			m_goldButton.SetEnable(true);
			m_crystalButton.SetEnable(true);
			
			// Gold price doubles with each paid refresh: 100 * 2^n, with n capped at 15. For
			// example n = 3 costs 800, n = 10 costs 102400, and n = 11 gives 204800, which is
			// capped to 128000.
			int refreshNum = data.useRefresh;
			if(refreshNum > 15)
			{
				refreshNum = 15;
			}
			m_goldPrice = 100 * (int)Math.Pow(2, refreshNum);
			if(m_goldPrice >= 128000)
			{
				m_goldPrice = 128000;
			}
			// Crystal price is one more than the crystal refreshes used, capped at 20; after 5 it
			// costs 6.
			m_crystalPrice = data.useCrystalRefresh + 1;
			if(m_crystalPrice >= 20)
			{
				m_crystalPrice = 20;
			}
			m_goldLabel.SetText(string.Format("x {0}", m_goldPrice));
			m_crystalLabel.SetText(string.Format("x {0}", m_crystalPrice));
			// These balance checks override the buttons enabled just above.
			if(UserInfo.Instance.invenData.gold < m_goldPrice)
			{
				m_goldButton.SetEnable(false);
				m_goldLabel.color = Color.red;
			}
			else
			{
				m_goldButton.SetEnable(true);
				m_goldLabel.color = Color.white;
			}
			if(UserInfo.Instance.invenData.crystal < m_crystalPrice)
			{
				m_crystalButton.SetEnable(false);
				m_crystalLabel.color = Color.red;
			}
			else
			{
				m_crystalButton.SetEnable(true);
				m_crystalLabel.color = Color.white;
			}
		}
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		
	}
	
	public void CrystalClick()
	{
		// Spends the price computed when the panel opened.
		UserInfo.Instance.invenData.ChangeCrystal(-m_crystalPrice);
		UserInfo.Instance.shopData.UseCrystalRefreshNum();
		RefreshOK();
	}
	
	public void GoldClick()
	{
		UserInfo.Instance.invenData.ChangeGold(-m_goldPrice);
		UserInfo.Instance.shopData.UseRefreshNum();
		RefreshOK();
	}
	
	public void FreeClick()
	{
		UserInfo.Instance.shopData.UseFreeRefreshNum();
		RefreshOK();
	}
	
	public void ClickCancelRefresh()
	{
		ClosePanel();
	}
	
	public void RefreshOK()
	{
		ClosePanel();
		ShopPanel.Instance.RefreshShop();
		
		SoundManager.Instance.PlayActionSound("LevelUp");
	}
}
