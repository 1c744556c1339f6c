/*
 * Row for one drop entry. SetItem keeps a removal callback and shows the drop type and chance as
 * text, and RemoveItemData passes the stored type back to that callback.
 */
using UnityEngine;

public class DungeonDropInfo : MonoBehaviour {

	public CustomLabel m_infoLabel;
	public CustomLabel m_chanceLabel;
	private DelegateRemoveDropItemData m_removeDropItemData;
	
	public void SetItem(DelegateRemoveDropItemData removeData, ItemDropType dropItemType, float dropChance)
	{
		m_removeDropItemData	= removeData;
		chance		= dropChance;
		dropType	= dropItemType;
		m_infoLabel.SetText(dropType.ToString());
		m_chanceLabel.SetText(chance.ToString());
	}
	
	public void RemoveItemData()
	{
		// SetItem must run first, or the delegate is null and the call throws.
		m_removeDropItemData(dropType);
	}
	
	public ItemDropType dropType	{ get; set; }
	public float chance				{ get; set; }
	public int itemIndex			{ get; set; }
}
