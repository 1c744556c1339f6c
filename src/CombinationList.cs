using UnityEngine;

/// <summary>
/// One material row: the item, how many are held and how many are needed.
/// </summary>
public class CombinationList : MonoBehaviour
{
	public ItemIcon m_itemIcon;
	public CustomLabel m_nameLabel;
	public CustomLabel m_numLabel;

	/// <summary>
	/// inven is null when none is held. Returns false when fewer than requireNum are held.
	/// </summary>
	public bool SetIcon(int itemIndex, int requireNum, InvenSaveData inven)
	{
		int haveNum = (inven == null) ? 0 : inven.num;
		bool enough = haveNum >= requireNum;

		m_itemIcon.SetIcon(itemIndex, requireNum);
		m_itemIcon.LackAsset(!enough);
		m_nameLabel.SetText(ScriptManager.Instance.GetItemScript(itemIndex)._itemName);
		m_numLabel.SetTextArgument("{0} / {1}", Util.ThousandComma(haveNum), Util.ThousandComma(requireNum));
		m_numLabel.color = enough ? Color.white : Color.red;

		return enough;
	}
}
