/*
 * Achievement window with two tabs. The current tab lists the manager's live trackers with their
 * satisfied state, and the complete tab lists every achievement that has at least one claimed
 * tier. Each tab switch or reward claim goes through Refresh, which rebuilds the grid and blanks
 * the detail area; clicking a row then fills in the title, reward and explanation, and enables the
 * claim button only for a satisfied current row.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchivementPanel : GuiPanel
{
	DelegateClickAchivementList m_currListClick = null;
	DelegateClickAchivementList m_completeListClick = null;

	

	public enum ShowAchivementType
	{ 
		CurrentList, 
		CompleteList, 
	}

	public ShowAchivementType m_showType = ShowAchivementType.CurrentList;

	public CustomLabel	m_titleLabel;
	public RewardAssetsPanel m_rewardPanel;
	public CustomLabel	m_explainLabel;

	AchivementList m_clickList;

	public CustomButton		m_recieveRewardButton;
	public SelectCustomButton m_achiveListButton;
	public SelectCustomButton	m_completeListButton;
	public UIGrid		m_achivementGrid;
	public UIPanel		m_dragPanel;

	public UISprite		m_clearSprite;

	public void OpenPanel()
	{
		ShowPanel();

		// The delegates are created once and reused, so rows built by later refreshes share the
		// same instances.
		if( m_currListClick == null )
			m_currListClick = CurrListClick;
		if( m_completeListClick == null )
			m_completeListClick = CompleteListClick;

		// Drops the selection from an earlier opening, since the Refresh that follows rebuilds the
		// rows.
		m_clickList = null;
		ClickCurrentList();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void Refresh()
	{
		Util.RemoveGridChild( m_achivementGrid );
		m_rewardPanel.RemoveAssets();
		Util.ResetDragPanelPosition( m_dragPanel );

		m_titleLabel.SetText( string.Empty );
		m_explainLabel.SetText( string.Empty );

		switch( m_showType )
		{
		case ShowAchivementType.CurrentList:
			ShowCurrList();
			break;
		case ShowAchivementType.CompleteList:
			ShowCompleteList();
			break;
		}

		m_achivementGrid.repositionNow = true;

		// The claim button stays disabled until a satisfied current row is clicked.
		m_recieveRewardButton.SetEnable( false );
		m_clearSprite.gameObject.SetActive( false );
	}

	public void ShowCurrList()
	{
		List< AchiveBase > achivementList = AchivementManager.Instance.GetAchivementList();
		for( int i = 0; i < achivementList.Count; ++i )
		{
			GameObject list = ResourceManager.Instance.ClonePrefab( "AchivementList" );
			AchivementList achivementInfo = list.GetComponent<AchivementList>();
			// The satisfied state is captured here, and the row keeps it until the next rebuild.
			achivementInfo.SetAchivement( m_currListClick, achivementList[ i ].achiveScript._achiveIndex, achivementList[ i ].IsSatisfyCondition() );
			Util.AddGridChild( list, m_achivementGrid );
		}
	}

	public void ShowCompleteList()
	{
		for( AchiveIndex i = AchiveIndex.TutorialClear; i < AchiveIndex.Max; ++i )
		{
			int clearIndex = UserInfo.Instance.achivementData.LoadCompleteAchivement( i );
			// -1 means no tier of this achievement has been claimed yet.
			if( clearIndex == -1 )
				continue;

			GameObject list = ResourceManager.Instance.ClonePrefab( "AchivementList" );
			AchivementList achivementInfo = list.GetComponent<AchivementList>();
			// Completed rows always pass false, so they never show the completion mark from
			// SetAchivement.
			achivementInfo.SetAchivement( m_completeListClick, i, false );
			Util.AddGridChild( list, m_achivementGrid );
		}
	}

	public void CurrListClick( AchivementList clickQuestList )
	{
		if( m_clickList != null )
		{
			m_clickList.ShowSelect( false );
		}
		
		m_clickList = clickQuestList;
		m_clickList.ShowSelect( true );

		AchiveScript achiveScript = ScriptManager.Instance.GetAchiveScript( clickQuestList.m_achiveIndex );
		// This is the next unclaimed tier, the same index AchiveBase.Reset uses, so the reward and
		// explanation match the tracker.
		int currCompleteIndex = UserInfo.Instance.achivementData.LoadCompleteAchivement( achiveScript._achiveIndex ) + 1;
		AchiveList achiveList = achiveScript._listAchive[ currCompleteIndex ];
		m_titleLabel.SetText( ScriptManager.Instance.GetText( string.Format( "{0}", achiveScript._achiveIndex ), false ) );
		m_rewardPanel.SetAssets( achiveList._clearReward );
		m_explainLabel.SetText( AchivementManager.Instance.GetExplain( achiveScript._achiveIndex ) );

		// Uses the flag stored when the row was built.
		if( clickQuestList.m_satisfy == true )
			m_recieveRewardButton.SetEnable( true );
		else
			m_recieveRewardButton.SetEnable( false );
	}

	public void CompleteListClick( AchivementList clickQuestList )
	{
		if( m_clickList != null )
		{
			m_clickList.ShowSelect( false );
		}
		
		m_clickList = clickQuestList;
		m_clickList.ShowSelect( true );

		AchiveScript achiveScript = ScriptManager.Instance.GetAchiveScript( clickQuestList.m_achiveIndex );
		// Here the index is the last claimed tier, clamped to the final tier so the list lookup
		// stays in range.
		int currCompleteIndex = UserInfo.Instance.achivementData.LoadCompleteAchivement( achiveScript._achiveIndex );
		if( currCompleteIndex >= achiveScript._listAchive.Count )
			currCompleteIndex = achiveScript._listAchive.Count - 1;
		AchiveList achiveList = achiveScript._listAchive[ currCompleteIndex ];
		m_titleLabel.SetText( ScriptManager.Instance.GetText( string.Format( "{0}", achiveScript._achiveIndex ), false ) );
		m_rewardPanel.SetAssets( achiveList._clearReward );
		string explainText = ScriptManager.Instance.GetText( string.Format( "{0}Explain", achiveScript._achiveIndex ), false );
		// Both format arguments are the tier target, so the text shows the goal as fully reached.
		m_explainLabel.SetText( string.Format( explainText, achiveList._num, achiveList._num ) );

		m_clearSprite.gameObject.SetActive( true );
		m_recieveRewardButton.SetEnable( false );
	}

	public void AchivementRecieveReward()
	{
		// Needs a selected row; the claim button is enabled only after CurrListClick sets one.
		AchivementManager.Instance.RecieveReward( m_clickList.m_achiveIndex );
		Refresh();
	}

	public void AchivementExit()
	{
		// Hides the manager's new marker when the window closes.
		AchivementManager.Instance.Refresh();
		ClosePanel();
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if( msg != ActionEventMessage.RecieveQuestReward )
			return;

		Refresh();
	}

	public void ClickCurrentList()
	{
		m_achiveListButton.ShowSelect( true );
		m_completeListButton.ShowSelect( false );

		m_showType = ShowAchivementType.CurrentList;

		Refresh();
	}

	public void ClickCompleteList()
	{
		m_achiveListButton.ShowSelect( false );
		m_completeListButton.ShowSelect( true );
		
		m_showType = ShowAchivementType.CompleteList;
		
		Refresh();
	}
}
