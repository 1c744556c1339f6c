/*
 * Singleton shop screen. Awake builds one tab per category except Package and selects Gold.
 * OpenPanel and UpdateOneSecond show the refresh countdown and free refresh count and, when the
 * timer has flagged a refresh, clear the flag and call RefreshShop. RefreshShop draws random open
 * entries for each non-cash category into the user's event shop data and clears the cached lists.
 * SetCategory rebuilds those lists from that data when the Gold list is empty, then shows the
 * current category's slots. CompleteTrade applies a purchase and redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopPanel : GuiPanel
{
	private static ShopPanel instance;
	public static ShopPanel Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Fixed row pool: regular categories fill rows in list order, while cash rows are addressed by
	/// CashPruductIndex value.
	/// </summary>
	public ShopList[] m_shopList = new ShopList[12];

	private SelectCustomButton m_selectButton;
	public UIGrid m_menuButtonList;
	private ShopCategory m_category;
	public UIGrid m_listGrid;
	public UIPanel m_dragPanel;

	public ConfirmTradePanel m_comfirmPanel;

	public CustomLabel m_nextRefreshTimeLabel;
	public CustomLabel m_remainFreeRefreshShopLabel;

	public ShopRefreshConfirmPanel m_refreshConfirm;

	public InappResultPanel m_resultPanel;
	public WaitShopInfoPanel m_waitPanel;
	public bool m_initFail;

    public UISprite m_texInfoSprite;

	public override void Awake()
	{
		base.Awake();
		// Only the first instance registers; a later one returns here without building tabs.
		if(instance != null)
		{
			return;
		}
		instance = this;
		// Walks the enum from Gold up to Max, so tab order follows enum order.
		for(ShopCategory i = ShopCategory.Gold; i < ShopCategory.Max; i++)
		{
			if(i == ShopCategory.Package)
			{
				continue;
			}
			GameObject clickObject = ResourceManager.Instance.ClonePrefab("ShopCategoryList");
			ShopCategoryList category = clickObject.GetComponent<ShopCategoryList>();
			category.SetCategory(i);
			if(i == ShopCategory.Gold)
			{
				m_selectButton = category.m_selectButton;
				m_selectButton.ShowSelect(true);
			}
			Util.AddGridChild(clickObject, m_menuButtonList);
		}
		m_menuButtonList.repositionNow = true;
		m_category = ShopCategory.Gold;
	}

	public override void UpdateOneSecond()
	{
		ShopSaveData data = UserInfo.Instance.shopData.GetShopSaveData();
		m_nextRefreshTimeLabel.SetTextScriptArgument(TimerManager.Instance.refreshShopTimer.GetCurrTime().totalSeconds);
		m_remainFreeRefreshShopLabel.SetTextScriptArgument(data.freeShopRefreshNum);
		// The flag is cleared before refreshing so the timer, which stops counting while it is
		// set, starts again.
		if(data.enableRefresh)
		{
			UserInfo.Instance.shopData.SetEnableRefresh(false);
			RefreshShop();
		}
	}

	public void OpenPanel()
	{
		ShowPanel();
		m_initFail = false;
		ShopSaveData data = UserInfo.Instance.shopData.GetShopSaveData();
		m_nextRefreshTimeLabel.SetTextScriptArgument(TimerManager.Instance.refreshShopTimer.GetCurrTime().totalSeconds);
		m_remainFreeRefreshShopLabel.SetTextScriptArgument(data.freeShopRefreshNum);
		if(data.enableRefresh)
		{
			UserInfo.Instance.shopData.SetEnableRefresh(false);
			RefreshShop();
		}
		else
		{
			SetCategory();
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void SetCategory()
	{
		// All rows are hidden first so a shorter category leaves no rows from the previous one.
		for(int i = 0; i < m_shopList.Length; i++)
		{
			m_shopList[i].SetActive(false);
		}
		Util.ResetDragPanelPosition(m_dragPanel);
		m_listGrid.repositionNow = true;

		// The cash tab stays empty until the store has initialized.
		if(m_category == ShopCategory.Cash && !AndroidManager.Instance.initStore)
		{
			return;
		}

		// An empty Gold list marks the cache as stale; RefreshShop clears it. Cash and Package
		// lists are not rebuilt here.
		if(AndroidManager.Instance.shopInfoList[ShopCategory.Gold].Count == 0)
		{
			for(ShopCategory i = ShopCategory.None; i < ShopCategory.Max; i++)
			{
				EventShopData[] list = UserInfo.Instance.shopData.GetEventShopList(i);
				if(list == null)
				{
					continue;
				}
				if(i == ShopCategory.None || i == ShopCategory.Cash || i == ShopCategory.Package)
				{
					continue;
				}
				AndroidManager.Instance.shopInfoList[i].Clear();
				for(int j = 0; j < list.Length; j++)
				{
					if(list[j] == null)
					{
						continue;
					}
					ShopScript shopScript = ScriptManager.Instance.GetShopScript(list[j]._shopIndex);
					ShopInfo shopInfo = new ShopInfo();
					shopInfo._requireIndex = shopScript._requireIndex;
					shopInfo._requireNum = shopScript._requireNum;
					shopInfo._buyIndex = shopScript._buyIndex;
					shopInfo._buyNum = shopScript._buyNum;
					// The undiscounted price text; ShopList shows it only for cash entries and
					// computes the discounted price for the rest.
					shopInfo._price = Util.ThousandComma(shopScript._requireNum);
					ItemScript itemScript = ScriptManager.Instance.GetItemScript(shopScript._buyIndex);
					// The amount is added to the title only when more than one item is sold, for
					// example "Name 1,000".
					if(shopScript._buyNum > 1)
					{
						shopInfo._title = string.Format("{0} {1}", itemScript._itemName, Util.ThousandComma(shopScript._buyNum));
					}
					else
					{
						shopInfo._title = itemScript._itemName;
					}
					shopInfo._discount = list[j]._discount;
					shopInfo._shopCategory = shopScript._shopCategory;
					AndroidManager.Instance.shopInfoList[i].Add(shopInfo);
				}
			}
		}
		List<ShopInfo> shopInfoList = AndroidManager.Instance.shopInfoList[m_category];
		if(shopInfoList.Count == 0)
		{
			return;
		}
		if(m_category == ShopCategory.Cash)
		{
            m_texInfoSprite.gameObject.SetActive(true);
			// Cash slots are placed by product enum order, not list order. A product that the
			// store did not list leaves its slot hidden.
			for(CashPruductIndex i = CashPruductIndex.crystal50; i < CashPruductIndex.Max; i++)
			{
				// Linear search for the product by id; index reaching Count means it was not found
				// and that row stays hidden.
				int index = 0;
				for(index = 0; index < shopInfoList.Count; index++)
				{
					if(shopInfoList[index]._productId.Equals(i.ToString()))
					{
						break;
					}
				}
				if(index == shopInfoList.Count)
				{
					continue;
				}
				// The row comes from the product enum, but the list position is passed so
				// ClickShopbutton finds the right entry.
				m_shopList[(int)i].SetShopInfo(index, shopInfoList[index]);
				m_shopList[(int)i].SetActive(true);
			}
		}
		else
		{
            m_texInfoSprite.gameObject.SetActive(false);
			for(int i = 0; i < shopInfoList.Count; i++)
			{
				m_shopList[i].SetShopInfo(i, shopInfoList[i]);
				m_shopList[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Both outcomes redraw the list; on failure the wait panel switches to its failure view and
	/// m_initFail is set.
	/// </summary>
	void QueryCashInvenResult(bool result)
	{
		if(result == false)
		{
			m_waitPanel.SetFail();
			m_initFail = true;
			SetCategory();
		}
		else
		{
			m_waitPanel.SetActive(false);
			SetCategory();
		}
	}

	void QueryPackageInvenResult(bool result)
	{
		if(result == false)
		{
			m_resultPanel.SetActive(true, "QueryInventoryFailTitle", "QueryInventoryFail");
			m_resultPanel.SetEnableButton(true);
			SetCategory();
		}
		else
		{
			m_resultPanel.SetActive(false, null, null);
			SetCategory();
		}
	}

	public void RefreshShop()
	{
		// Restarts the automatic refresh countdown from now.
		TimerManager.Instance.refreshShopTimer.ResetTime();

		UserInfo.Instance.shopData.ResetEventShop();

		List<ShopScript> tempList = new List<ShopScript>();
		for(ShopCategory i = ShopCategory.Gold; i < ShopCategory.Max; i++)
		{
			List<ShopScript> list = ScriptManager.Instance.GetShopScript(i);
			if(list == null)
			{
				continue;
			}
			if(i == ShopCategory.Cash || i == ShopCategory.Package)
			{
				continue;
			}
			List<ShopScript> randomList = new List<ShopScript>();
			for(int j = 0; j < list.Count; j++)
			{
				if(list[j]._openShop == false)
				{
					continue;
				}
				randomList.Add(list[j]);
			}

			// Draws without replacement until the category's slot count is reached or candidates
			// run out; with 6 open entries and 4 slots, 4 distinct entries are picked. tempList is
			// cleared at the end of each category, so it only holds that category's picks.
			while(true)
			{
				if(randomList.Count == 0)
				{
					break;
				}
				if(tempList.Count == UserInfo.Instance.shopData.GetEventShopNum(i))
				{
					break;
				}
				int rand = UnityEngine.Random.Range(0, randomList.Count);
				if(tempList.Contains(randomList[rand]))
				{
					continue;
				}
				tempList.Add(randomList[rand]);
				randomList.RemoveAt(rand);
			}
			randomList.Clear();
			randomList = null;
			for(int j = 0; j < tempList.Count; j++)
			{
				// Each slot gets its own discount and stock count.
				int shopDiscount = ChanceManager.Instance.GetShopDiscount();
				int shopNum = ChanceManager.Instance.GetShopNum();
				UserInfo.Instance.shopData.AddEventShop(i, j, tempList[j]._shopIndex, shopDiscount, shopNum);
			}
			tempList.Clear();
		}
		tempList = null;
		// Clearing the non-cash lists, Gold included, makes SetCategory rebuild them from the new
		// event data.
		for(ShopCategory i = ShopCategory.Gold; i < ShopCategory.Max; i++)
		{
			if(i == ShopCategory.Cash || i == ShopCategory.Package)
			{
				continue;
			}
			AndroidManager.Instance.shopInfoList[i].Clear();
		}
		SetCategory();
	}

	public void ClickCategory(SelectCustomButton selectButton, ShopCategory shopCategory)
	{
		// Clicking the current tab does nothing.
		if(shopCategory == m_category)
		{
			return;
		}
		if(m_selectButton != null)
		{
			m_selectButton.ShowSelect(false);
		}
		m_selectButton = selectButton;
		m_selectButton.ShowSelect(true);
		m_category = shopCategory;
		SetCategory();
	}

	public void ClickShopbutton(int arrayIndex)
	{
		// arrayIndex is the entry's position in the cached list for the current category.
		m_comfirmPanel.OpenPanel(arrayIndex, AndroidManager.Instance.shopInfoList[m_category][arrayIndex]);
	}

	public void ClickRefreshShop()
	{
		m_refreshConfirm.OpenPanel();
	}

	public void CompleteTrade(int arrayIndex)
	{
		SoundManager.Instance.PlayActionSound("LevelUp");

		if(AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._shopCategory == ShopCategory.Cash)
		{
			ProcessCashShop(arrayIndex);
		}
		else
		{
			// Same discounted price as ShopList shows: requireNum * (100 - discount) * 0.01,
			// passed through Util.Upper.
			int requirePrice = Util.Upper(AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._requireNum * (100 - AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._discount) * 0.01f);
			UserInfo.Instance.invenData.UseItem(AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._requireIndex, requirePrice);
			UserInfo.Instance.invenData.AddItem(AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._buyIndex, AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._buyNum);
			UserInfo.Instance.shopData.BuyShop(m_category, arrayIndex);
		}
		if(AssetsPanel.Instance)
		{
			AssetsPanel.Instance.Refresh();
		}
		UserInfo.Instance.playerData.numBuyShop++;
		// Redraws so balances and stock on every row reflect the purchase.
		Instance.SetCategory();
	}

	/// <summary>
	/// Cash purchases only grant the items and record the crystal purchase; no in-game currency is
	/// taken.
	/// </summary>
	public void ProcessCashShop(int arrayIndex)
	{
		UserInfo.Instance.invenData.AddItem(AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._buyIndex, AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._buyNum);
		UserInfo.Instance.playerData.BuyCrystal(AndroidManager.Instance.shopInfoList[m_category][arrayIndex]._buyNum);
	}
}
