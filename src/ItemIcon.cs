using UnityEngine;

/// <summary>
/// Icon of an item with a count, used for prices, materials and rewards. A click goes to the
/// delegate given with the icon, or else opens the item's detail popup.
/// </summary>
public class ItemIcon : FFMonoBehaviour
{
	public int _itemIndex;
	public int _itemNum;
	public bool _lackAsset;

	public UISprite m_iconSprite;
	public CustomLabel m_numLabel;

	ClickItemIcon m_clickIcon;

	public void SetIcon(int itemIndex, int num, ClickItemIcon clickIcon = null)
	{
		_itemIndex = itemIndex;
		m_clickIcon = clickIcon;

		ItemScript script = ScriptManager.Instance.GetItemScript(itemIndex);
		// Soul stones show the unit's face, which is in the character atlas.
		if (script._itemType == ItemType.SoulStone)
		{
			m_iconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_iconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		}
		m_iconSprite.spriteName = script._icon;

		SetNum(num);
	}

	/// <summary>
	/// A count of 0 shows no number: the icon then only names the item.
	/// </summary>
	public void SetNum(int num)
	{
		_itemNum = num;
		if (num == 0)
		{
			m_numLabel.SetText(string.Empty);
			return;
		}
		m_numLabel.SetTextArgument("{0}", Util.ThousandComma(num));
	}

	/// <summary>
	/// Marks the count red when the player does not hold enough.
	/// </summary>
	public void LackAsset(bool lack)
	{
		_lackAsset = lack;
		m_numLabel.color = lack ? Color.red : Color.white;
	}

	void OnClick()
	{
		if (m_clickIcon != null)
		{
			m_clickIcon(_itemIndex);
			return;
		}

		ResourceManager.Instance.ClonePrefab("DetailItemIconPanel").GetComponent<DetailItemIconPanel>().OpenPanel(_itemIndex);
	}
}
