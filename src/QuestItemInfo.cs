/*
 * Shows one quest reward item and its count, and sends that item's index and count back through
 * the removal callback given to SetItem.
 */
using UnityEngine;

public class QuestItemInfo : MonoBehaviour
{
    public ItemIcon m_itemIcon = null;
    public CustomLabel m_infoLabel = null;

    private DelegateRemoveQuestItemData m_removeItemData = null;

    public void SetItem(DelegateRemoveQuestItemData removeData, int itemIndex, int num)
    {
        m_removeItemData = removeData;
        m_itemIcon.SetIcon(itemIndex, num);

        m_infoLabel.SetTextArgument("{0}", num);
    }

    public void RemoveItemData()
    {
        m_removeItemData(m_itemIcon._itemIndex, m_itemIcon._itemNum);
    }
}
