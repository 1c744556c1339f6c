using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bag: one InvenList entry per held item, how full the bag is, and the expansion and
/// bulk-sale popups.
/// </summary>
public class InvenPanel : GuiPanel
{
	public UIGrid m_invenGrid;
	public CustomLabel m_invenNumLabel;

	public ExpansionInvenPanel m_expansionInvenPanel;
	public LumpSellPanel m_lumpSellPanel;

	public void OpenPanel()
	{
		ShowPanel();
		Refresh();
	}

	/// <summary>
	/// Items stop counting as new once the bag has been looked at.
	/// </summary>
	public override void ClosePanel()
	{
		base.ClosePanel();
		UserInfo.Instance.invenData.ResetNewItem();
	}

	public void Refresh()
	{
		LineupDefaultItem();

		// Enhance runes take bag slots as well, as InvenData.IsEnableGainItem counts them.
		int useNum = UserInfo.Instance.invenData.GetTotalNum() + UserInfo.Instance.enhanceRuneData.GetTotalNum();
		m_invenNumLabel.SetTextArgument("{0} / {1}", useNum, UserInfo.Instance.invenData.LoadInvenNum());
	}

	/// <summary>
	/// Rebuilds the entries in the default order, by item index.
	/// </summary>
	public void LineupDefaultItem()
	{
		Util.RemoveGridChild(m_invenGrid);

		List<int> itemList = new List<int>(UserInfo.Instance.invenData.GetInvenList().Keys);
		itemList.Sort();
		for (int i = 0; i < itemList.Count; i++)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab("InvenList");
			go.GetComponent<InvenList>().SetInvenInfo(itemList[i]);
			Util.AddGridChild(go, m_invenGrid);
		}

		m_invenGrid.repositionNow = true;
	}

	public void ExpansionInvenEnter()
	{
		m_expansionInvenPanel.OpenPanel();
	}

	public void LumpSellEnter()
	{
		m_lumpSellPanel.OpenPanel();
	}
}
