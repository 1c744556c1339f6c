/*
 * Resolves a ticket cleanup. For each ticket it draws a monster count, and for each monster it
 * rolls gold, soul and an item from the current difficulty's drop table at the player's level. The
 * totals are shown, then the tickets are used up and the rewards are added to the inventory.
 */
using UnityEngine;

public class StageCleanupRewardPanel : GuiPanel 
{
	public CustomLabel	m_spendCleanupTicketLabel;
	public RewardAssetsPanel m_rewardAssetPanel;

	public void OpenPanel( int stageIndex , int numTicket )
	{
		ShowPanel();

		SoundManager.Instance.PlayActionSound( "QuestComplete" );
		RewardAssets rewardAsset = new RewardAssets();

		// With zero tickets only the count label is set, and nothing is rolled or taken from the
		// inventory.
		if ( numTicket == 0 )
		{
			m_spendCleanupTicketLabel.SetTextScriptArgument( 0 );
			return ;
		}

		DropAsset dropAsset = StageInfoPanel.Instance.m_stageScript._stageReward[ (int)ChanceManager.Instance.m_difficult ]._dropAssets;

		for ( int i = 0 ; i < numTicket ; ++i )
		{
			int numMonster = ChanceManager.Instance.GetStageCleanupNumMonster();

			for( int j = 0 ; j < numMonster ; ++j )
			{
				int currLevel = UserInfo.Instance.teamData.GetPlayerUnitSaveData().level;

				rewardAsset.gold += ChanceManager.Instance.GetBattleDropGold( ref dropAsset, currLevel, currLevel );
				rewardAsset.soul += ChanceManager.Instance.GetBattleDropSoul( ref dropAsset, currLevel, currLevel );

				int itemIndex = ChanceManager.Instance.GetBattleDropItem ( ref dropAsset, currLevel, currLevel );

				// An item index of 0 means no item dropped.
				if ( itemIndex != 0 )
				{
					rewardAsset.AddItem( itemIndex, 1 );
				}
			}
		}

		m_spendCleanupTicketLabel.SetTextScriptArgument( numTicket );
		m_rewardAssetPanel.SetAssets( rewardAsset );

		UserInfo.Instance.invenData.UseItem( Util.ChangeFromItemNameToItemIndex( "CleanupTicket" ) , numTicket );
		UserInfo.Instance.invenData.AddItem( rewardAsset );
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_rewardAssetPanel.RemoveAssets();
	}

	public void CleanupOK()
	{
		ClosePanel();
		
		StageInfoPanel.Instance.Refresh();
	}
}
