/*
 * Lists the scene's items as clickable buttons and lets the user filter them by item type.
 * OpenPanel copies the scene's items into a list keyed by display name and builds one button per
 * entry in name order, naming each button with the item's index name. It then applies the current
 * type filter. Clicking a button selects that item in the scene by its index name and closes the
 * panel. ClosePanel empties both the list and the grid, so the next open rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ITLoadPanel : GuiPanel
{
    public UIPanel m_dragPanel = null;
    public UIGrid m_buttolList = null;

    public UIPopupList m_itemTypeList = null;

    public SortedDictionary<string, ItemScript> m_itemList = new SortedDictionary<string, ItemScript>();

    public void Start()
    {
        // 아이템 타입 리스트 표시
        for (ItemType i = ItemType.None; i < ItemType.Max; ++i)
        {
            // The entries are enum names from None up to Max, which ChangeType parses back with
            // Enum.Parse.
            this.m_itemTypeList.items.Add(string.Format("{0}", i));
        }
    }

    public void OpenPanel()
    {
        ShowPanel();

        // 아이템 리스트 생성
        SortedDictionary<string, ItemScript>.Enumerator mapIter = ITScene.Instance.GetItemdataList().GetEnumerator();
        while (mapIter.MoveNext())
        {
            ItemScript itemData = mapIter.Current.Value;
            // Keyed by display name, so when two items share a name only the first in the scene's
            // index-name order gets a button. The rest are logged and skipped.
            if (m_itemList.ContainsKey(itemData._itemName) == true)
            {
                Debug.Log(string.Format("Unit Duplicate!! Name={0}", itemData._itemName));
                continue;
            }

            m_itemList.Add(itemData._itemName, itemData);
        }

        // 버튼 생성
        mapIter = m_itemList.GetEnumerator();
        while (mapIter.MoveNext())
        {
            ItemScript data = mapIter.Current.Value;

            GameObject button = ResourceManager.Instance.ClonePrefab("CustomButton");
            // The button name carries the index name, which both the click handler and ChangeType
            // use to look the item up.
            button.name = data._itemIndexName;

            CustomButton customButton = button.GetComponent<CustomButton>();
            customButton.m_text.SetText(data._itemName);

            Util.AddGridChild(button, this.m_buttolList);

            UIEventListener buttonListener = UIEventListener.Get(button);
            buttonListener.onClick += this.UnitLoadButtonClick;
        }
        m_buttolList.repositionNow = true;

        // 타입에 맞게 활성화
        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_itemList.Clear();
        Util.RemoveGridChild(m_buttolList);
    }

    //--------------------------------------------------
    // 리스트에 표시된 이름 버튼 클릭
    //--------------------------------------------------
    private void UnitLoadButtonClick(GameObject clickObject)
    {
        // The button name is the item's index name, so it can be passed straight to SelectData.
        ITScene.Instance.SelectData(clickObject.name);
        ClosePanel();
    }

    //--------------------------------------------------
    // 아이템타입 변경
    //--------------------------------------------------
    public void ChangeType()
    {
        // Before a type is chosen the popup value is empty, and the filter is skipped.
        if (this.m_itemTypeList.value == string.Empty)
        {
            return;
        }

        Util.ResetDragPanelPosition(m_dragPanel);

        // 타입에 맞는 리스트 보여주기
        ItemType type = (ItemType)System.Enum.Parse(typeof(ItemType), this.m_itemTypeList.value);

        // 우선 모두 다보여준다
        for (int i = 0; i < m_buttolList.transform.childCount; ++i)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        // 타입이 None이 아니면 타입에 맞는 리스트만 보여준다
        if (type != ItemType.None)
        {
            // With a specific type selected, buttons whose item has another type are hidden. A
            // button whose item is no longer in the scene is logged and stays visible.
            for (int i = 0; i < m_buttolList.transform.childCount; ++i)
            {
                GameObject button = m_buttolList.transform.GetChild(i).gameObject;

                ItemScript data = ITScene.Instance.GetItemData(button.name);
                if (data == null)
                {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}", button.name));
                    continue;
                }

                if (data._itemType != type)
                {
                    button.SetActive(false);
                }
            }
        }

        // Asks the grid to lay out its children again after their visibility changed.
        m_buttolList.repositionNow = true;
    }

    //--------------------------------------------------
    // 닫기
    //--------------------------------------------------
    private void Exit()
    {
        ClosePanel();
    }
}
