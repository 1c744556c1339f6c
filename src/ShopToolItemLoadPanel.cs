/*
 * Item picker for the shop tool. It lists every item script as a button, sorted by display name
 * and filterable by item type. The clicked item's index name goes both to the callback from
 * OpenPanel and to the scene's shop info panel. OpenPanel builds the list and buttons and applies
 * the current filter, and ClosePanel empties both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopToolItemLoadPanel : GuiPanel
{
	// Member Field!!
	public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;
    DelegateShopToolSelectItem m_selectITem;
    public SortedDictionary<string, ItemScript> m_list = new SortedDictionary<string, ItemScript>();

    // Member Method!!
    public void Start()
    {
        // The popup gets every ItemType name from None up to, but not including, Max.
        for (ItemType i = ItemType.None; i < ItemType.Max; ++i)
        {
            m_typeList.items.Add(string.Format("{0}", i));
        }
    }

    public void OpenPanel(DelegateShopToolSelectItem selectItem)
    {
        ShowPanel();

        m_selectITem = selectItem;

        // Keyed by display name: the first item with a name is kept, and repeats are logged and
        // skipped. The list is cleared only in ClosePanel, so a close must come between openings.
        foreach (KeyValuePair<int, ItemScript> pair in ScriptManager.Instance.GetItemScriptList())
        {
            ItemScript itemScript = pair.Value;
            if (m_list.ContainsKey(itemScript._itemName))
            {
                Debug.Log(string.Format("Unit Duplicate!! Name={0}", itemScript._itemName));
            }
            else
            {
                m_list.Add(itemScript._itemName, itemScript);
            }
        }

        foreach (KeyValuePair<string, ItemScript> pair in m_list)
        {
            ItemScript itemScript = pair.Value;
            GameObject loadButtonObject = ResourceManager.Instance.ClonePrefab("CustomButton");
            // The object name carries the index name for the click handler and for the type
            // lookup.
            loadButtonObject.name = itemScript._itemIndexName;

            CustomButton loadButton = loadButtonObject.GetComponent<CustomButton>();
            loadButton.m_text.SetText(itemScript._itemName);

            Util.AddGridChild(loadButtonObject, m_buttolList);
            
            UIEventListener listner = UIEventListener.Get(loadButtonObject);
            listner.onClick += this.UnitLoadButtonClick;
        }

        m_buttolList.repositionNow = true;

        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        
        m_list.Clear();

        Util.RemoveGridChild(m_buttolList);
    }

    void UnitLoadButtonClick(GameObject clickObject)
    {
        // Besides the caller's callback, the pick is also written to the shop info panel's
        // bought-item label, whichever picker opened this panel.
        m_selectITem(clickObject.name);
		ShopToolScene.Instance.m_shopInfo.SelectItem(clickObject.name);
        
        ClosePanel();
    }

    public void ChangeType()
    {
        // Nothing is filtered until a type is chosen.
        if (m_typeList.value == string.Empty)
        {
            return;
        }

        if (m_typeList.value == null)
        {
            return;
        }

        Util.ResetDragPanelPosition(m_dragPanel);

        ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), m_typeList.value);
        // Every button is shown first, then those of another type are hidden, so switching back to
        // None shows them all. Names with no matching item are logged and stay visible.
        for (int i = 0; i < m_buttolList.transform.childCount; ++i)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        if (itemType != ItemType.None)
        {
            for (int i = 0; i < m_buttolList.transform.childCount; ++i)
            {
                GameObject loadButtonObject = m_buttolList.transform.GetChild(i).gameObject;

                    ItemScript itemScript = ScriptManager.Instance.GetItemScriptByIndexName(loadButtonObject.name);
                    if (itemScript == null)
                    {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}", loadButtonObject.name));
                    continue;
                }
                else if(itemScript._itemType != itemType)
                {
                    loadButtonObject.SetActive(false);
                    continue;
                }
            }
        }

        m_buttolList.repositionNow = true;
    }

	// Interface!!
	void Exit()
	{
		ClosePanel();
	}
}
