/*
 * Edits a quest's clear reward. Gold and soul amounts sit in two text inputs, and every other item
 * is a QuestItemInfo row in a grid. ShowData copies a RewardAssets into the inputs and rows, and
 * SetData rebuilds the asset from them. AddClearItem adds a row for the item whose index name
 * SelectItem put on the name label. RemoveItemData takes rows out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestToolClearRewardInfo : MonoBehaviour
{
	// Member Field!!
    public UIInput m_goldInput;
    public UIInput m_soulInput;
    public CustomLabel m_itemNameLabel;
    public UIInput m_numItemInput;

    public UIGrid m_itemGrid;

    public QuestToolItemLoadPanel m_itemLoadPanel;

    /// <summary>
    /// Built once in Awake. m_itemSelect goes to the item load panel, and m_itemRemove goes to each
    /// row, so a row's removal calls back into RemoveItemData.
    /// </summary>
    DelegateSelectQuestItem m_itemSelect;
    DelegateRemoveQuestItemData m_itemRemove;
    // Member Method!!
    void Awake()
    {
        m_itemSelect = new DelegateSelectQuestItem(SelectItem);
        m_itemRemove = new DelegateRemoveQuestItemData(RemoveItemData);
    }

    // Interface!!
    public void SetData(ref RewardAssets asset)
    {
        // The asset is cleared first, so anything not in the inputs or grid is dropped. int.Parse
        // below throws if an input holds non-numeric text.
        asset.Reset();

        int goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
        int soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");
        int gold = 0;
        int soul = 0;
        if (m_goldInput.value != string.Empty)
        {
            gold = int.Parse(m_goldInput.value);
            asset.AddItem(goldIndex, gold);
        }

        if (m_soulInput.value != string.Empty)
        {
            soul = int.Parse(m_soulInput.value);
            asset.AddItem(soulIndex, soul);
        }

        // Every grid child must carry a QuestItemInfo, and its icon's index and count become one
        // reward entry.
        for (int i = 0; i < m_itemGrid.transform.childCount; ++i)
        {
            QuestItemInfo item = m_itemGrid.transform.GetChild(i).GetComponent<QuestItemInfo>();
            asset.AddItem(item.m_itemIcon._itemIndex, item.m_itemIcon._itemNum);
        }
    }

    public void ShowData(ref RewardAssets asset)
    {
        // The grid is emptied before the null check, so a null asset leaves no rows.
        Util.RemoveGridChild(m_itemGrid);

        if (asset == null)
        {
            return;
        }

        int goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
        int soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");
        int gold = asset.GetItemNum(goldIndex);
        int soul = asset.GetItemNum(soulIndex);

        // A zero amount leaves the input's earlier text in place; Reset is what blanks it.
        if (gold != 0)
        {
            m_goldInput.value = asset.GetItemNum(goldIndex).ToString();
        }

        if (soul != 0)
        {
            m_soulInput.value = asset.GetItemNum(soulIndex).ToString();
        }

        foreach (KeyValuePair<int, ItemAssets> pair in asset._itemList)
        {
            // Gold and soul have their own inputs, so they get no grid row.
            if (pair.Key == goldIndex)
            {
                continue;
            }
            else if (pair.Key == soulIndex)
            {
                continue;
            }

            GameObject infoObject = ResourceManager.Instance.ClonePrefab("QuestItemInfo");
            QuestItemInfo info = infoObject.GetComponent<QuestItemInfo>();
            info.SetItem(m_itemRemove, pair.Key, pair.Value._num);
            Util.AddGridChild(infoObject, m_itemGrid);
        }

        m_itemGrid.repositionNow = true;
    }

    public void Reset()
    {
        m_goldInput.value = string.Empty;
        m_soulInput.value = string.Empty;
        m_itemNameLabel.SetText(string.Empty);
        m_numItemInput.value = string.Empty;

        Util.RemoveGridChild(m_itemGrid);
    }

    public void ShowItemList()
    {
        m_itemLoadPanel.OpenPanel(m_itemSelect);
    }

    public void SelectItem(string indexName)
    {
        m_itemNameLabel.SetText(indexName);
    }

    public void AddClearItem()
    {
        // An unknown or empty name is logged and nothing is added.
        ItemScript itemScript = ScriptManager.Instance.GetItemScriptByIndexName(m_itemNameLabel.m_text.text);
        if (itemScript == null)
        {
            Debug.Log(string.Format("AddItem!! Fail. Name={0}", m_itemNameLabel.m_text.text));
            return;
        }

        int numItem = int.Parse(m_numItemInput.value);

        GameObject itemQuestObject = ResourceManager.Instance.ClonePrefab("QuestItemInfo");
        QuestItemInfo info = itemQuestObject.GetComponent<QuestItemInfo>();
        info.SetItem(m_itemRemove, itemScript._itemIndex, numItem);

        Util.AddGridChild(itemQuestObject, m_itemGrid);

        m_itemGrid.repositionNow = true;

        // Only the count is cleared, so the same item can be added again with another count.
        m_numItemInput.value = string.Empty;
    }

    public void RemoveItemData(int itemIndex, int num)
    {
        List<QuestItemInfo> itemList = new List<QuestItemInfo>();
        for (int i = 0; i < m_itemGrid.transform.childCount; ++i)
        {
            QuestItemInfo info = m_itemGrid.transform.GetChild(i).GetComponent<QuestItemInfo>();
            // Rows match on both index and count, and every match is removed. For example, rows
            // (A,3), (B,1), (A,3) with a removal of (A,3) leave only (B,1).
            if (info.m_itemIcon._itemIndex == itemIndex && info.m_itemIcon._itemNum == num)
            {
                Object.Destroy(info.gameObject);
            }
            else
            {
                itemList.Add(info);
            }
        }

        // Object.Destroy takes effect at the end of the frame, so destroyed rows are still
        // children here. Detaching all children and re-adding the kept ones makes the grid lay out
        // only the survivors.
        m_itemGrid.transform.DetachChildren();

        for (int i = 0; i < itemList.Count; ++i)
        {
            Util.AddGridChild(itemList[i].gameObject, m_itemGrid);
        }

        m_itemGrid.repositionNow = true;

        itemList.Clear();
        itemList = null;
    }
}
