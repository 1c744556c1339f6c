/*
 * Edits one RewardAssets through the UI: gold and soul have their own number fields, and every
 * other item is a DungeonItemInfo row in m_itemGrid. ShowData fills the fields and rows from an
 * asset, and SetData rebuilds the asset from them, so edits reach the asset only when SetData runs
 * before the UI is redrawn or reset. Items are picked through m_itemLoadPanel, whose callback
 * writes the chosen index name into m_itemNameLabel. AddClearItem then turns that label and a
 * count into a row, and each row holds m_itemRemove so its own removal calls back into
 * RemoveItemData.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageToolClearRewardInfo : MonoBehaviour
{
    public UIInput m_goldInput;
    public UIInput m_soulInput;

    public CustomLabel m_itemNameLabel;
    public UIInput m_numItemInput;

    public UIGrid m_itemGrid;

    public StageToolItemLoadPanel m_itemLoadPanel;
    private DelegateSelectItem m_itemSelect;
    private DelegateRemoveItemData m_itemRemove;
    /// <summary>
    /// Builds the delegates once, so every row and the item panel get the same instances; they stay
    /// null until Awake has run.
    /// </summary>
    private void Awake()
    {        
        m_itemSelect = SelectItem;
        m_itemRemove = RemoveItemData;
    }   
     
    public void SetData(ref RewardAssets asset)
    {
        // Clears the asset first, so it ends up holding only what the UI shows now.
        asset.Reset();

        int goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
        int soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");
       
        int gold = 0;
        int soul = 0;

        // An empty field leaves the currency out of the asset, while "0" still adds it with amount
        // 0. Text that is not an integer makes int.Parse throw FormatException.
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

        for (int i = 0; i < m_itemGrid.transform.childCount; ++i)
        {
            DungeonItemInfo info = m_itemGrid.transform.GetChild(i).GetComponent<DungeonItemInfo>();
            asset.AddItem(info.m_itemIcon._itemIndex, info.m_itemIcon._itemNum);            
        }        
    }
    
    public void ShowData(ref RewardAssets asset)
    {
        Util.RemoveGridChild(m_itemGrid);
      
        int goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
        int soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");

        int gold = asset.GetItemNum(goldIndex);
        int soul = asset.GetItemNum(soulIndex);
       
        // A zero amount shows as an empty field, so a later SetData leaves that currency out
        // instead of writing 0.
        if (0 != gold)
            m_goldInput.value = asset.GetItemNum(goldIndex).ToString();
        else
            m_goldInput.value = string.Empty;

        if (0 != soul)
            m_soulInput.value = asset.GetItemNum(soulIndex).ToString();
        else
            m_soulInput.value = string.Empty;

        foreach (var item in asset._itemList)
        {
            // Gold and Soul are shown in their own fields, so they get no grid row.
            if (item.Key == goldIndex)
                continue;
            if (item.Key == soulIndex)
                continue;

            GameObject newObject = ResourceManager.Instance.ClonePrefab("DungeonItemInfo");
            DungeonItemInfo itemInfo = newObject.GetComponent<DungeonItemInfo>();
            itemInfo.SetItem(m_itemRemove, item.Key, item.Value._num);
            Util.AddGridChild(newObject, m_itemGrid);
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
        ItemScript script = ScriptManager.Instance.GetItemScriptByIndexName(m_itemNameLabel.m_text.text);
        // The label must hold an item index name that resolves to a script, as SelectItem sets it;
        // otherwise the failure is logged and nothing is added.
        if (null == script)
        {
            Debug.Log(string.Format("AddItem!! Fail. Name={0}", m_itemNameLabel.m_text.text));
            return;
        }

        // An empty or non-numeric count makes int.Parse throw before any row is made.
        int num = int.Parse(m_numItemInput.value);
                
        GameObject newObject = ResourceManager.Instance.ClonePrefab("DungeonItemInfo");
        DungeonItemInfo info = newObject.GetComponent<DungeonItemInfo>();
        info.SetItem(m_itemRemove, script._itemIndex, num);
        Util.AddGridChild(newObject, m_itemGrid);    
            
        m_itemGrid.repositionNow = true;

        // Only the count is cleared; the label keeps the item, so it can be added again with
        // another count.
        m_numItemInput.value = string.Empty;     
    }
   
    public void RemoveItemData(int itemIndex, int num)
    {
        // Removes every row whose item and count both match, so two identical rows vanish
        // together.
        List<DungeonItemInfo> stack = new List<DungeonItemInfo>();

        for (int i = 0; i < m_itemGrid.transform.childCount; ++i)
        {
            DungeonItemInfo info = m_itemGrid.transform.GetChild(i).GetComponent<DungeonItemInfo>();
            if (info.m_itemIcon._itemIndex == itemIndex
                && info.m_itemIcon._itemNum == num)          
                Destroy(info.gameObject);
            else
                stack.Add(info);
        }

        // Destroy takes effect only at the end of the frame, so destroyed rows would still count
        // as children. Detaching all rows and re-adding the kept ones leaves just the survivors in
        // the grid.
        m_itemGrid.transform.DetachChildren();

        for (int i = 0; i < stack.Count; ++i)
        {
            Util.AddGridChild(stack[i].gameObject, m_itemGrid);
        }

        m_itemGrid.repositionNow = true;

        stack.Clear();
        stack = null;
    }
}
