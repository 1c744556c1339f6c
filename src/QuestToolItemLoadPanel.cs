/*
 * Lists every item script as a button, sorted by display name and filterable by item type. The
 * clicked item's index name goes to the callback that OpenPanel received. OpenPanel collects the
 * items, builds the buttons and applies the current filter. ClosePanel drops the callback, the
 * list and the buttons, so each opening starts from scratch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestToolItemLoadPanel : GuiPanel
{
	// Member Field!!
	public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;

    DelegateSelectQuestItem m_selectITem;
    public SortedDictionary<string, ItemScript> m_list = new SortedDictionary<string, ItemScript>();
    // Member Method!!
	public void Start()
    {
        // Fills the type filter with every ItemType name from None up to, but not including, Max.
        for (ItemType i = ItemType.None; i < ItemType.Max; ++i)
		{
			m_typeList.items.Add(string.Format("{0}", i));
		}
    }

    public void OpenPanel(DelegateSelectQuestItem selectITem)
    {
        ShowPanel();

        m_selectITem = selectITem;

        // Items are keyed by display name: the first item with a given name is kept, and later
        // ones are only logged. m_list is emptied only in ClosePanel, so a close must come between
        // openings.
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
            // The button's object name carries the index name, which the click handler and
            // ChangeType read back.
            loadButtonObject.name = itemScript._itemIndexName;

            CustomButton loadButton = loadButtonObject.GetComponent<CustomButton>();
            loadButton.m_text.SetText(itemScript._itemName);

            Util.AddGridChild(loadButtonObject, m_buttolList);

            UIEventListener listner = UIEventListener.Get(loadButtonObject);
            listner.onClick += this.UnitLoadButtonClick;
        }

        m_buttolList.repositionNow = true;

        // Applies the filter already chosen to the fresh buttons.
        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_selectITem = null;
        m_list.Clear();

        Util.RemoveGridChild(m_buttolList);
    }

    void UnitLoadButtonClick(GameObject clickObject)
    {
        // Uses the callback set by OpenPanel; it is invoked before ClosePanel clears it.
        m_selectITem(clickObject.name);

        ClosePanel();
    }

    public void ChangeType()
    {
        // With no type chosen, the buttons are left as they are.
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
        // All buttons are shown first, then those of another type are hidden. None keeps every
        // button visible, and a button whose name matches no item is logged and stays visible.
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
