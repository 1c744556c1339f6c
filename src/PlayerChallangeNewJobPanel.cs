/*
 * Asks the player to confirm unlocking a unit type for 10 of the item named Player_4. Refresh
 * shows the cost and flags a shortage. YesButton spends the items, saves the unlocked type, closes
 * the panel, refreshes PlayerPanel and sends the UnlockJob event.
 */
using UnityEngine;

public class PlayerChallangeNewJobPanel : GuiPanel {
	
	//소울스톤.
	public ItemIcon m_asset;
	private int	m_soulStonIndex = 0;
	private int m_numSoulStone = 10;
	private bool m_lackAsset = false;
	private UnitType m_unitType;
	
	public void		OpenPanel(UnitType type)
	{
		ShowPanel();
		m_unitType = type;
		Refresh();
	}
	
	public override void 	ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void	Refresh()
	{
		m_lackAsset = false;
		// An index of 0 means the item index has not been looked up yet, so the lookup runs only
		// once.
		if(m_soulStonIndex == 0)
		{
			m_soulStonIndex = Util.ChangeFromItemNameToItemIndex("Player_4");
		}
		m_asset.SetIcon(m_soulStonIndex, m_numSoulStone, null);
		
		if(UserInfo.Instance.invenData.IsHaveItem(m_soulStonIndex, m_numSoulStone) == false)
		{
			m_asset.LackAsset(true);
			m_lackAsset = true;
		}
	}
	
	public void	YesButton()
	{
		// Uses the flag from the last Refresh rather than querying the inventory again.
		if(m_lackAsset == true)
		{
			PopupInfo.Instance.SetTextIndex("LackAssets");
			return;
		}
		
		UserInfo.Instance.invenData.UseItem(m_soulStonIndex, m_numSoulStone);
		
		UserInfo.Instance.playerData.SaveEnablePlayerType(m_unitType);
		
		ClosePanel();
		PlayerPanel.Instance.Refresh();
		
		SoundManager.Instance.PlayActionSound("LevelUp");
		
		//연출.
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.UnlockJob);
	}
	
	public void	NoButton()
	{
		ClosePanel();		
	}
}
