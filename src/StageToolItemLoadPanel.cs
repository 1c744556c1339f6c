/*
 * Shows every item script as a button so the caller can pick one. OpenPanel stores the caller's
 * callback, builds one button per distinct item name in name order, and applies the type filter
 * from m_typeList. A click passes the button's object name, which is the item's index name, to the
 * callback and closes the panel. ClosePanel drops the callback, the list and the buttons, so the
 * next OpenPanel starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageToolItemLoadPanel : GuiPanel
{    
    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;

    private DelegateSelectItem m_selectITem;
    
    public SortedDictionary<string, ItemScript> m_list = new SortedDictionary<string, ItemScript>();

    public void Start()
    {
        // Appends a name for each type from None up to the last value before Max; choosing None
        // shows every button.
        for (ItemType type = ItemType.None; type < ItemType.Max; type++)
        {
            m_typeList.items.Add(string.Format("{0}", type));
        }
    }

    public void OpenPanel(DelegateSelectItem selectITem)
    {      
        ShowPanel();
        m_selectITem = selectITem;

        foreach (var script in ScriptManager.Instance.GetItemScriptList())
        {
            ItemScript data = script.Value;

            // Scripts are keyed by display name, so a later script with the same name is logged
            // and left out, and only the first one gets a button.
            if (m_list.ContainsKey(data._itemName))        
                Debug.Log(string.Format("Unit Duplicate!! Name={0}", data._itemName));            
            else
                m_list.Add(data._itemName, data);
        }

        foreach (var data in m_list)
        {      
            GameObject newObject = ResourceManager.Instance.ClonePrefab("CustomButton");
            // The object name carries the index name, which the callback and ChangeType look up;
            // the label shows the display name.
            newObject.name = data.Value._itemIndexName;

            CustomButton button = newObject.GetComponent<CustomButton>();
            button.m_text.SetText(data.Value._itemName);

            Util.AddGridChild(newObject, m_buttolList);

            UIEventListener listener = UIEventListener.Get(newObject);
            listener.onClick += UnitLoadButtonClick;
        }

        m_buttolList.repositionNow = true;

        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_selectITem = null;
        m_list.Clear();
        
        Util.RemoveGridChild(m_buttolList);          
    }

    private void UnitLoadButtonClick(GameObject clickObject)
    {
        // 호출메소드 실행
        m_selectITem(clickObject.name);
        ClosePanel();
    }

    public void ChangeType()
    {
        if (string.Empty == m_typeList.value)
            return;

        if (null == m_typeList.value)
            return;

        Util.ResetDragPanelPosition(m_dragPanel);

        ItemType type = (ItemType)Enum.Parse(typeof(ItemType), m_typeList.value);

        // Shows all buttons first so an earlier filter does not leave any hidden, then hides those
        // whose script type differs. Buttons with no matching script stay visible.
        for (int i = 0; i < m_buttolList.transform.childCount; ++i)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        if (ItemType.None != type)
        {          
            for (int i = 0; i < m_buttolList.transform.childCount; ++i)
            {
                GameObject button = m_buttolList.transform.GetChild(i).gameObject;

                ItemScript script = ScriptManager.Instance.GetItemScriptByIndexName(button.name);
                if (null == script)
                {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}", button.name));
                    continue;
                }

                if (script._itemType != type)
                {
                    button.SetActive(false);
                }
            }
        }

        m_buttolList.repositionNow = true;
    }

    private void Exit()
    {
        ClosePanel();
    }

}
