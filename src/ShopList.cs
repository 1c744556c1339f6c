/*
 * One shop slot row. SetShopInfo fills the icon, name, price and discount badge from a ShopInfo
 * and enables or locks the buy button. A click sends the stored array index to ShopPanel, which
 * opens the trade confirmation for that entry.
 */
using UnityEngine;

public class ShopList : MonoBehaviour
{
	/// <summary>
	/// Position of the entry in the category's shop info list; for cash slots this can differ from
	/// the row's own position.
	/// </summary>
	private int m_arrayIndex;

	//영역2
	public ItemIcon m_itemIcon;
	public CustomLabel m_name;

	//영역3
	public UISprite m_priceIcon;
	public CustomLabel m_priceText;
	public CustomButton m_button;
	public UISprite m_enableSprite;

	public UISprite m_discountSprite;
	public CustomLabel m_discountLabel;

	public UISprite m_soldOutSprite;

	public void SetShopInfo(int arrayIndex, ShopInfo shopInfo)
	{
		m_arrayIndex = arrayIndex;
		ItemScript priceItemScript = ScriptManager.Instance.GetItemScript(shopInfo._requireIndex);

		//영역2
		m_itemIcon.SetIcon(shopInfo._buyIndex, shopInfo._buyNum);
		m_name.SetText(shopInfo._title);

		//영역3
		m_priceIcon.spriteName = string.Format("{0}", priceItemScript._icon);
		// The same discounted price formula as ShopPanel.CompleteTrade, so the shown price matches
		// what is charged: 1000 at discount 15 gives 1000 * 85 * 0.01 = 850 before Util.Upper.
		int sellPrice = Util.Upper(shopInfo._requireNum * (100 - shopInfo._discount) * 0.01f);
		if(shopInfo._discount != 0)
		{
			m_discountLabel.gameObject.SetActive(true);
			m_discountSprite.gameObject.SetActive(true);
			m_discountLabel.SetTextScriptArgument(shopInfo._discount);
		}
		else
		{
			m_discountLabel.gameObject.SetActive(false);
			m_discountSprite.gameObject.SetActive(false);
		}

		// Cash entries show the store's price text and are always buyable, with no stock or
		// balance check.
		if(shopInfo._shopCategory == ShopCategory.Cash)
		{
			m_priceText.SetText(shopInfo._price);
			m_priceText.color = Color.white;
			m_enableSprite.gameObject.SetActive(false);
			m_button.SetEnable(true);
		}
		else
		{
			m_priceText.SetText(Util.ThousandComma(sellPrice));
			if(UserInfo.Instance.invenData.IsHaveItem(shopInfo._requireIndex, sellPrice) == false)
			{
				m_priceText.color = Color.red;
				m_enableSprite.gameObject.SetActive(true);
				m_button.SetEnable(false);
			}
			else
			{
				m_priceText.color = Color.white;
				m_enableSprite.gameObject.SetActive(false);
				m_button.SetEnable(true);
			}
			
			// The stock check runs after the balance check, so a sold-out entry stays locked even
			// when the player can afford it.
			if(UserInfo.Instance.shopData.GetEventShopSellNum(shopInfo._shopCategory, m_arrayIndex) <= 0)
			{
				m_soldOutSprite.gameObject.SetActive(true);
				m_enableSprite.gameObject.SetActive(true);
				m_button.SetEnable(false);
			}
			else
			{
				m_soldOutSprite.gameObject.SetActive(false);
				m_enableSprite.gameObject.SetActive(false);
			}
		}
	}
	
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
	
	public void ShopBuyClick()
	{
		ShopPanel.Instance.ClickShopbutton(m_arrayIndex);
	}
}
