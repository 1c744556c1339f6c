/*
 * Edits one item record through UI widgets. Start fills the drop type, item type and action type
 * popups with the enum names and fills the stage popup with "None" followed by the stage index
 * names in sorted order. ShowData copies a record's fields into the widgets, SetData parses the
 * widgets back into a record, and Reset blanks them. SetData relies on each popup value being an
 * enum name, as Start lists them, so Enum.Parse can read it back. SaveData writes the widgets into
 * whichever item the scene has selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class ITItemInfo : FFMonoBehaviour
{
    public UISprite m_itemIconSprite = null;
    public CustomLabel m_itemIndexLabel = null;
    public CustomLabel m_itemIndexNameLabel = null;
    public CustomLabel m_itemNameLabel = null;

    public UIToggle m_enableSellToggle = null;
    public UIPopupList m_dropTypeList = null;
    public UIPopupList m_priceList = null;

    public UIPopupList m_itemTypeList = null;
    
    public UIToggle m_dontRemoveToggle = null;
    public UIToggle m_enableUseToggle = null;

    public UIPopupList m_itemActionTypeList = null;
    public UIPopupList m_linkStageList = null;

    public CustomLabel m_explainLabel = null;

    void Start()
    {
        this.m_dropTypeList.items.Clear();
        // The loop runs from None up to but not including Max, so each real enum value gets its
        // name as a popup entry. The item type and action type popups below are filled the same
        // way.
        for (ItemDropType i = ItemDropType.None; i < ItemDropType.Max; ++i)
        {
            this.m_dropTypeList.items.Add(string.Format("{0}", i));
        }

        this.m_itemTypeList.items.Clear();
        for (ItemType i = ItemType.None; i < ItemType.Max; ++i)
        {
            this.m_itemTypeList.items.Add(string.Format("{0}", i));
        }

        this.m_itemActionTypeList.items.Clear();
        for (ItemActionType i = ItemActionType.None; i < ItemActionType.Max; ++i)
        {
            this.m_itemActionTypeList.items.Add(string.Format("{0}", i));
        }

        this.m_linkStageList.items.Clear();

        // 스테이지 이름 알파벳 순으로 소팅한다.
        SortedDictionary<string, StageScript> stageSortList = new SortedDictionary<string, StageScript>();

        Dictionary<int, StageScript>.Enumerator stageIter = ScriptManager.Instance.GetStageScriptList().GetEnumerator();
        while (stageIter.MoveNext())
        {
            // Keyed by _stageIndexName, so the sorted dictionary orders the stages alphabetically.
            // Two stages with the same index name would make Add throw.
            stageSortList.Add(stageIter.Current.Value._stageIndexName, stageIter.Current.Value);
        }

        // "None" is added before the sorted names, so it heads the list.
        this.m_linkStageList.items.Add("None");

        SortedDictionary<string, StageScript>.Enumerator sortIter = stageSortList.GetEnumerator();
        while (sortIter.MoveNext())
        {
            this.m_linkStageList.items.Add(string.Format("{0}", sortIter.Current.Key));
        }

        stageSortList.Clear();
        stageSortList = null;        
    }

    public void SetData(ref ItemScript currData)
    {
        // Only the icon, the sell, use and don't-remove flags, the types and the price are written
        // back. The index, the names and the explanation are display-only in this panel.
        currData._icon = this.m_itemIconSprite.spriteName;

        currData._enableSell = this.m_enableSellToggle.value;
        // Enum.Parse needs the popup value to be an exact enum name, as Start fills the list. An
        // empty or unknown value throws.
        currData._itemType = (ItemType)System.Enum.Parse(typeof(ItemType), this.m_itemTypeList.value);

        currData._dontRemove = this.m_dontRemoveToggle.value;

        currData._dropType = (ItemDropType)System.Enum.Parse(typeof(ItemDropType), this.m_dropTypeList.value);
        // int.Parse needs the price popup to hold a plain integer such as "3000". Reset sets it to
        // "0", so a blank panel still parses.
        currData._price = int.Parse(this.m_priceList.value);
        currData._enableUse = this.m_enableUseToggle.value;
        currData._actionType = (ItemActionType)System.Enum.Parse(typeof(ItemActionType), this.m_itemActionTypeList.value);
    }

    public void ShowData(ref ItemScript data)
    {
        // Soul stone icons come from the character icon atlas, and every other item type uses the
        // general icon atlas.
        if (data._itemType == ItemType.SoulStone)
        {
            this.m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
        }
        else
        {
            this.m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
        }

        // An empty _icon falls back to the index name as the sprite name. For example, index name
        // "X_3" with no icon shows sprite "X_3".
        if (data._icon == string.Empty)
        {
            this.m_itemIconSprite.spriteName = data._itemIndexName;
        }
        else
        {
            this.m_itemIconSprite.spriteName = data._icon;
        }
        this.m_itemIndexLabel.SetTextArgument("인덱스 : {0}", data._itemIndex);
        this.m_itemIndexNameLabel.SetTextArgument("인덱스이름 : {0}", data._itemIndexName);
        this.m_itemNameLabel.SetTextArgument("이름 : {0}", data._itemName);

        this.m_enableSellToggle.value = data._enableSell;
        // Enum values are written as their names so they match the entries Start put in the
        // popups.
        this.m_itemTypeList.value = string.Format("{0}", data._itemType);

        this.m_dontRemoveToggle.value = data._dontRemove;

        this.m_dropTypeList.value = string.Format("{0}", data._dropType);
        this.m_priceList.value = string.Format("{0}", data._price);
        this.m_enableUseToggle.value = data._enableUse;
        this.m_itemActionTypeList.value = string.Format("{0}", data._actionType);

        this.m_explainLabel.SetText(data._explain);
    }

    public void Reset()
    {
        this.m_itemIndexLabel.SetTextArgument("인덱스 :");
        this.m_itemIndexNameLabel.SetTextArgument("인덱스이름 :");
        this.m_itemNameLabel.SetTextArgument("이름 :");

        this.m_enableSellToggle.value = false;
        // The popups go back to "None" and the price to "0", which are values SetData can still
        // parse.
        this.m_itemTypeList.value = "None";
        
        this.m_dropTypeList.value = "None";
        this.m_priceList.value = "0";
        this.m_enableUseToggle.value = false;
        this.m_itemActionTypeList.value = "None";
        this.m_explainLabel.SetText(string.Empty);
    }

    //--------------------------------------------------
    // 입력된 정보 저장
    //--------------------------------------------------
    public void SaveData()
    {
        // Nothing is written when the scene has no selected item, for example right after a Reset
        // or a removal.
        ItemScript currData = ITScene.Instance.GetCurrItemData();
        if (currData == null)
        {
            return;
        }

        this.SetData(ref currData);
    }
}
