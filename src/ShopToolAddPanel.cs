/*
 * Dialog for creating a shop entry. It reserves an index from ShopToolScene and lets the user pick
 * a required item and a bought item through the shared item load panel. It also takes a count, and
 * on OK it passes all of these to ShopToolScene.AddData.
 */
using UnityEngine;

public class ShopToolAddPanel : GuiPanel
{
    // Member Field!!
    int m_index;

    public CustomLabel m_indexLabel;
    public CustomLabel m_requireItemLabel;
    public CustomLabel m_buyItemLabel;
    public UIInput m_numBuyItemInput;

    DelegateShopToolSelectItem m_selectRequireItem;
    DelegateShopToolSelectItem m_selectBuyItem;

    // Member Method!!
    public void OpenPanel(ShopScript shopScript)
    {
        ShowPanel();
        // Every opening takes a new index from the scene's pool, and closing does not give it
        // back.
        m_index = ShopToolScene.Instance.GenerateIndex();

        m_indexLabel.SetTextArgument("ShopIndex : {0}", m_index);

        // When copying, the two item labels start from the source entry's item index names; the
        // count is left for the user.
        if (shopScript != null)
        {
            ItemScript requireScript = ScriptManager.Instance.GetItemScript(shopScript._requireIndex);
            ItemScript buyScript = ScriptManager.Instance.GetItemScript(shopScript._buyIndex);

            m_requireItemLabel.SetText(requireScript._itemIndexName);
            m_buyItemLabel.SetText(buyScript._itemIndexName);
        }

        // The delegates are made on the first open and reused afterwards.
        if (m_selectRequireItem == null)
        {
            m_selectRequireItem = new DelegateShopToolSelectItem(SelectRequireItem);
        }

        if (m_selectBuyItem == null)
        {
            m_selectBuyItem = new DelegateShopToolSelectItem(SelectBuyItem);
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_indexLabel.SetArgument(string.Empty);
        m_requireItemLabel.SetText(string.Empty);
        m_buyItemLabel.SetText(string.Empty);
        m_numBuyItemInput.value = string.Empty;
    }
	// Interface!!
    void OKButton()
    {
        if (m_requireItemLabel.GetText() == null || m_requireItemLabel.GetText() == string.Empty)
        {
            Debug.Log("필요 아이템을 입력 해 주세요.");
            return;
        }

        if (m_buyItemLabel.GetText() == null || m_buyItemLabel.GetText() == string.Empty)
        {
            Debug.Log("구매 아이템을 입력 해 주세요.");
            return;
        }

        if (m_numBuyItemInput.value == string.Empty)
        {
            Debug.Log("살 아이템 갯수를 입력 해 주세요.");
            return;
        }

        // AddData parses the required item name as a ShopCategory, so it must be a category name.
        // int.Parse throws if the count is not a number.
        ShopToolScene.Instance.AddData(m_index, m_requireItemLabel.GetText(), m_buyItemLabel.GetText(), int.Parse(m_numBuyItemInput.value));

        ClosePanel();
    }

    void RequireItemLoad()
    {
        // Both pickers share one item load panel; the delegate passed decides which label receives
        // the pick.
        ShopToolScene.Instance.m_itemLoadPanel.OpenPanel(m_selectRequireItem);
    }

    void BuyItemLoad()
    {
        ShopToolScene.Instance.m_itemLoadPanel.OpenPanel(m_selectBuyItem);
    }

    void SelectRequireItem(string selectName)
    {
        m_requireItemLabel.SetText(selectName);
    }

    void SelectBuyItem(string selectName)
    {
        m_buyItemLabel.SetText(selectName);
    }
}
