/*
 * Row for one item stack. SetItem shows the icon and the count, and RemoveItemData returns the
 * icon's own index and count to the callback that SetItem stored.
 */
using UnityEngine;

public class DungeonItemInfo : MonoBehaviour {

	public ItemIcon m_itemIcon;
	public CustomLabel m_infoLabel;
	private DelegateRemoveItemData m_removeItemData;
	
	public void SetItem(DelegateRemoveItemData removeData, int itemIndex, int num)
	{
		m_removeItemData = removeData;
		m_itemIcon.SetIcon(itemIndex,num,null);
		m_infoLabel.SetTextArgument("{0}",num);
	}
	
	public void RemoveItemData()
	{
		m_removeItemData(m_itemIcon._itemIndex,m_itemIcon._itemNum);
	}
}
