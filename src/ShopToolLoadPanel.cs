/*
 * Lists shop scripts as load buttons and filters them by category. OpenPanel copies the scene's
 * scripts into a name-sorted dictionary, makes one button per name and applies the current filter.
 * A click loads that script into the scene and closes the panel. ClosePanel empties the dictionary
 * and grid so the next open rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopToolLoadPanel : GuiPanel 
{
	public UIPanel	m_dragPanel;
	public UIGrid	m_buttolList;
	public UIPopupList	m_shopCategoryList;

	public SortedDictionary<string, ShopScript>	m_shopList = new SortedDictionary<string, ShopScript>();

	public void Start()
	{
		// Counts up from None while the underlying value is below 8, adding each name; a value
		// with no named member is added as its number.
		for (ShopCategory shopCategory = ShopCategory.None; 
			(int)shopCategory < 8;
			shopCategory = shopCategory + 1)
		{
			m_shopCategoryList.items.Add(string.Format("{0}", shopCategory));
		}

		m_shopCategoryList.value = ShopCategory.Crystal.ToString();
	}
	
	public void OpenPanel()
	{
		ShowPanel();

		// Entries are keyed by _shopIndexName; a repeated name is logged and the first script
		// kept. Because m_shopList is cleared only in ClosePanel, the panel must be closed before
		// it is reopened.
		foreach (KeyValuePair<string, ShopScript> pair in ShopToolScene.Instance.GetShopScriptList())
		{
			ShopScript	shopScript = pair.Value;

			if (m_shopList.ContainsKey(shopScript._shopIndexName))
			{
				Debug.Log(string.Format("Shop Duplicate!! Name={0}", shopScript._shopIndexName));
			}
			else
			{
				m_shopList.Add(shopScript._shopIndexName, shopScript);
			}
		}

		// Buttons are made in the dictionary's sorted key order and named after the key, which
		// UnitLoadButtonClick and ChangeType use to find the script.
		foreach (KeyValuePair<string, ShopScript> pair in m_shopList)
		{
			ShopScript	shopScript = pair.Value;

			GameObject obj = ResourceManager.Instance.ClonePrefab("CustomButton");
			
			obj.name = shopScript._shopIndexName; 
			
			CustomButton customButton = obj.GetComponent<CustomButton>();
			customButton.m_text.SetText(shopScript._shopIndexName);
			
			Util.AddGridChild(obj, m_buttolList);
			
			UIEventListener listener = UIEventListener.Get(obj);
			listener.onClick += UnitLoadButtonClick;
		}

		m_buttolList.repositionNow = true;

		ChangeType();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();

		m_shopList.Clear();
		
		Util.RemoveGridChild(m_buttolList);
	}

	void UnitLoadButtonClick(GameObject clickObject)
	{
		ShopToolScene.Instance.SelectData(clickObject.name);

		ClosePanel();
	}

	public void	ChangeType()						// PopupList 사용할 때 원하는 함수를 정해진 형식으로 작성해야한다.
	{
		if (m_shopCategoryList.value == string.Empty)
			return;
		
		Util.ResetDragPanelPosition(m_dragPanel);
		
		// Enum.Parse throws if the popup holds text that is not a ShopCategory name.
		ShopCategory shopCategory = (ShopCategory)System.Enum.Parse(typeof(ShopCategory), m_shopCategoryList.value);
		
		// All buttons are shown first to undo a previous filter; None then keeps all of them
		// visible, and any other category hides buttons of other categories.
		for (int i = 0; i < m_buttolList.transform.childCount; i++)
		{
			m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
		}
		
		if (shopCategory != ShopCategory.None)
		{
			for (int i = 0; i < m_buttolList.transform.childCount; i++)
			{
				GameObject obj = m_buttolList.transform.GetChild(i).gameObject;
				
				ShopScript	shopScript = ShopToolScene.Instance.GetShopScript(obj.name);
				
				if (shopScript == null)
				{
					Debug.Log(string.Format("LoadButtonname is Invalid ={0}", obj.name));
				}
				else
				{
					if (shopScript._shopCategory != shopCategory)
					{
						obj.SetActive(false);
					}
				}
			}
		}
		
		m_buttolList.repositionNow = true;
	}

	void Exit()
	{
		ClosePanel();
	}
}
