using UnityEngine;

/// <summary>
/// One item of the inventory grid: its icon with the count held, and a mark while it is new.
/// </summary>
public class InvenList : MonoBehaviour
{
	public int _itemIndex { get; set; }

	public ItemIcon m_itemIcon;
	public UISprite m_newSprite;
	// Quests find this button by its index to point at the item.
	public CustomButton m_selectButton;

	public void SetInvenInfo(int itemIndex)
	{
		_itemIndex = itemIndex;

		m_itemIcon.SetIcon(itemIndex, UserInfo.Instance.invenData.GetNumItem(itemIndex));
		m_newSprite.gameObject.SetActive(UserInfo.Instance.invenData.IsNewItem(itemIndex));
	}

	public void InvenSelect()
	{
		ResourceManager.Instance.ClonePrefab("DetailItemIconPanel").GetComponent<DetailItemIconPanel>().OpenPanel(_itemIndex);
	}
}
