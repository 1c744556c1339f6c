/*
 * Editing panel for the selected shop entry. ShowData fills labels, inputs, the category popup and
 * the open toggle from an entry. SetData, called from SaveData or ShopToolScene.SaveButton, writes
 * the category, items, counts and open flag back into that same entry. Item labels show item index
 * names, which SetData turns back into indices. Start fills the category popup and builds the
 * delegate that ShowItemList hands to the item load panel.
 */
using UnityEngine;
using System;

public class ShopToolShopInfo : FFMonoBehaviour
{
	    // Member Field!!
	    public CustomLabel m_shopIndexLabel;
	    public CustomLabel m_shopIndexNameLabel;
	    public CustomLabel m_shopNameLabel;
	    public UIToggle m_openShopToggle;
	    public UIPopupList m_shopCategoryTypeList;
	    public CustomLabel m_requireItemLabel;
	    public UIInput m_requireItemInput;
	    public CustomLabel m_buyItemLabel;
	    public UIInput m_buyItemInput;

        DelegateShopToolSelectItem m_selectItem;

	    // Member Method!!
	    void Start()
	    {
		    m_shopCategoryTypeList.items.Clear();
		
		    for (ShopCategory i = ShopCategory.None; i < ShopCategory.Max; ++i)
		    {
			    m_shopCategoryTypeList.items.Add(string.Format("{0}", i));
		    }

            m_selectItem = new DelegateShopToolSelectItem(SelectItem);
	    }

	    public void SetData(ref ShopScript currData)
	    {
		    currData._shopCategory = (ShopCategory)Enum.Parse(typeof(ShopCategory), m_shopCategoryTypeList.value);
		    currData._requireIndex = Util.ChangeFromItemNameToItemIndex(m_requireItemLabel.GetText());
            // int.Parse throws if a count input is not a number.
            currData._requireNum = int.Parse(m_requireItemInput.value);
		    currData._buyIndex = Util.ChangeFromItemNameToItemIndex(m_buyItemLabel.GetText());
            currData._buyNum = int.Parse(m_buyItemInput.value);
		    currData._openShop = m_openShopToggle.value;
	    }

	    public void ShowData(ref ShopScript data)
	    {
		    m_shopIndexLabel.SetTextArgument("인덱스 : {0}", data._shopIndex);
		    m_shopIndexNameLabel.SetTextArgument("인덱스이름 : {0}", data._shopIndexName);

		    m_shopCategoryTypeList.value = data._shopCategory.ToString();

		    ItemScript requireItem = ScriptManager.Instance.GetItemScript(data._requireIndex);
		    // Shows the item index name, the form SetData converts back with
		    // ChangeFromItemNameToItemIndex.
		    m_requireItemLabel.SetText(requireItem._itemIndexName);
		    m_requireItemInput.value = data._requireNum.ToString();

		    ItemScript buyItem = ScriptManager.Instance.GetItemScript(data._buyIndex);
		    m_buyItemLabel.SetText(buyItem._itemIndexName);
            m_buyItemInput.value = data._buyNum.ToString();

            m_openShopToggle.value = data._openShop;
        }

	    public void Reset()
	    {
		    m_shopIndexLabel.SetTextArgument("인덱스 : {0}", 0);
		    m_shopIndexNameLabel.SetTextArgument("인덱스이름 : {0}", string.Empty);

		    // Defaults: category None, placeholder item labels, counts of 0 and the shop open.
		    m_shopCategoryTypeList.value = "None";
		    m_requireItemLabel.SetText("필요아이템");
            m_requireItemInput.value = "0";
		    m_buyItemLabel.SetText("구매아이템");
		    m_buyItemInput.value = "0";

		    m_openShopToggle.value = true;
	    }

	    public void SaveData()
	    {
		    ShopScript currData = ShopToolScene.Instance.GetCurrShopData();

		    // Without a selected entry there is nothing to write to.
		    if (currData == null)
		    {
			    return;
		    }

		    SetData(ref currData);
	    }

	    public void ShowItemList()
	    {
            ShopToolScene.Instance.m_itemLoadPanel.OpenPanel(m_selectItem);
	    }

        public void SelectItem(string itemName)
        {
            // Only the bought item is set here, and the item load panel also calls this on every
            // pick.
            m_buyItemLabel.SetText(itemName);
        }
}
