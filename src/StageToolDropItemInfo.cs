/*
 * Edits one DropAsset through the UI: three number fields hold the gold, the soul and the overall
 * item chance, and each DungeonDropInfo row in m_itemGrid pairs an ItemDropType with its own
 * chance. ShowData fills the fields and rows from the asset, and SetData resets the asset and
 * writes them back. AddDropItem and RemoveItemData change the rows in between. Each row holds
 * m_itemRemove, so a row's remove action calls RemoveItemData with its type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageToolDropItemInfo : MonoBehaviour
{   
    public UIInput m_goldInput;
    public UIInput m_soulInput;
    public UIInput m_itemInput;

    public UIPopupList m_dropTypeList;
    public UIInput m_chanceInput;

    public UIGrid m_itemGrid;
    
    private DelegateRemoveDropItemData m_itemRemove;

    void Awake()
    {        
        m_itemRemove = RemoveItemData;
    }

    void Start()
    {
        // Cleared first so the popup lists each drop type once, from None up to the last value
        // before Max.
        m_dropTypeList.items.Clear();

        for (ItemDropType type = ItemDropType.None; type < ItemDropType.Max; ++type)        
            m_dropTypeList.items.Add(string.Format("{0}", type));
    }
   
    public void SetData(ref DropAsset asset)
    {
        asset.Reset();

        float gold = 0;
        float soul = 0;
        float item = 0;

        // Empty fields become 0, and text that float.Parse cannot read throws FormatException.
        if (m_goldInput.value != string.Empty)        
            gold = float.Parse(m_goldInput.value);
        if (m_soulInput.value != string.Empty)        
            soul = float.Parse(m_soulInput.value);
        if (m_itemInput.value != string.Empty)
            item = float.Parse(m_itemInput.value);

        asset._gold = gold;
        asset._soul = soul;
        // The third field is the overall item chance stored in _chance, not the per-row chance
        // typed into m_chanceInput.
        asset._chance = item;
                
        for (int i = 0; i < m_itemGrid.transform.childCount; ++i)
        {
            DungeonDropInfo info = m_itemGrid.transform.GetChild(i).GetComponent<DungeonDropInfo>();
            // The table is keyed by drop type, so a later row of the same type replaces an earlier one.
            asset._dropTable[info.dropType] = info.chance;
        }       
    }

    public void ShowData(ref DropAsset asset)
    {
        Util.RemoveGridChild(m_itemGrid);
        
        // Zero shows as an empty field, and SetData reads an empty field back as 0, so a round
        // trip keeps the value.
        if (0 != asset._gold)        
            m_goldInput.value = asset._gold.ToString();
        else
            m_goldInput.value = string.Empty;
        if (0 != asset._soul)
            m_soulInput.value = asset._soul.ToString();
        else
            m_soulInput.value = string.Empty;
        if (0 != asset._chance)
            m_itemInput.value = asset._chance.ToString();
        else
            m_itemInput.value = string.Empty;
        
        foreach (var drop in asset._dropTable)
        {
            GameObject newObject = ResourceManager.Instance.ClonePrefab("DungeonDropInfo");
            DungeonDropInfo dropInfo = newObject.GetComponent<DungeonDropInfo>();
            dropInfo.SetItem(m_itemRemove, drop.Key, drop.Value);

            Util.AddGridChild(newObject, m_itemGrid); 
        }        

        m_itemGrid.repositionNow = true;
    }

    public void Reset()
    {       
        m_goldInput.value = string.Empty;
        m_soulInput.value = string.Empty;
        m_itemInput.value = string.Empty;

        m_chanceInput.value = string.Empty;

        Util.RemoveGridChild(m_itemGrid);
    }

    public void AddDropItem()
    {
        GameObject newObject = ResourceManager.Instance.ClonePrefab("DungeonDropInfo");
        DungeonDropInfo dropInfo = newObject.GetComponent<DungeonDropInfo>();
        // The popup text must name an ItemDropType and the chance field must hold a number, or
        // Enum.Parse or float.Parse throws before any row is created.
        dropInfo.SetItem(m_itemRemove, (ItemDropType)Enum.Parse(typeof(ItemDropType), m_dropTypeList.value), float.Parse(m_chanceInput.value));

        Util.AddGridChild(newObject, m_itemGrid);  

        m_itemGrid.repositionNow = true;

        m_chanceInput.value = string.Empty;
    }

    /// <summary>
    /// Removes every row of the given type. The detach and re-add below keep destroyed rows, which
    /// linger until the end of the frame, out of the grid.
    /// </summary>
    public void RemoveItemData(ItemDropType dropType)
    {
        List<DungeonDropInfo> stack = new List<DungeonDropInfo>();

        for (int i = 0; i < m_itemGrid.transform.childCount; ++i)
        {
            DungeonDropInfo info = m_itemGrid.transform.GetChild(i).GetComponent<DungeonDropInfo>();
            if (info.dropType == dropType)
                Destroy(info.gameObject);            
            else
                stack.Add(info);
        }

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
