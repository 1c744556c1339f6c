/*
 * Quest board with three tabs: running quests, finished story quests that can be replayed, and
 * finished non-story quests that can be replayed. Each tab button sets m_showQuestType and calls
 * Refresh, which clears the grid and reward view and rebuilds the rows from QuestManager or
 * questData. Running rows use ExcuteQuestListClcik, which also confirms the quest and chooses
 * between the start and reward buttons. Replay rows use RemoveQuestListClcik, which only allows
 * starting. m_clickQuestList holds the selected row shared by the click handlers, QuestStart and
 * QuestRecieveReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPanel : GuiPanel {

	/// <summary>
	/// Selects which list Refresh builds.
	/// </summary>
	public enum ShowQuestType {
		Enable,
		CompleteStory,
		CompleteExplain,
	}

	public ShowQuestType m_showQuestType = ShowQuestType.Enable;

	private DelegateClickQuestList m_excuteListClick = null;
	private DelegateClickQuestList m_removeListClick = null;

	public CustomLabel m_titleLabel = null;
	public RewardAssetsPanel m_rewardPanel = null;
	public CustomLabel m_explainLabel = null;

	/// <summary>
	/// The currently selected row. It is reset on open and read by QuestStart and
	/// QuestRecieveReward, so a row must be clicked before those run.
	/// </summary>
	private QuestList m_clickQuestList = null;
	public CustomButton m_recieveRewardButton = null;
	public CustomButton m_startButton = null;

	public SelectCustomButton m_questListButton = null;
	public SelectCustomButton m_completeStoryQuestListButton = null;
	public SelectCustomButton m_completeExplainQuestListButton = null;

	public UIGrid m_questGrid = null;
	public UIPanel m_dragPanel;




	public void OpenPanel() {
		ShowPanel();


		// The delegates are created on first open and kept afterwards.
		if (m_excuteListClick == null) {
			m_excuteListClick = new DelegateClickQuestList(ExcuteQuestListClcik);
		}
		if (m_removeListClick == null) {
			m_removeListClick = new DelegateClickQuestList(RemoveQuestListClcik);
		}

		m_clickQuestList = null;
		ClickQuestList();
	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}


	/// <summary>
	/// Rebuilds the board from scratch for the current tab. Both action buttons end disabled
	/// because the new rows start unselected.
	/// </summary>
	public void Refresh() {

		Util.RemoveGridChild(m_questGrid);
		m_rewardPanel.RemoveAssets();

        Util.ResetDragPanelPosition(m_dragPanel);



		switch (m_showQuestType) {
			case ShowQuestType.Enable:
				ShowEnableQuest();
				break;
			case ShowQuestType.CompleteStory:
			ShowCompleteStory();
				break;
			case ShowQuestType.CompleteExplain:
			ShowCompleteExplain();
				break;
		}

		m_questGrid.repositionNow = true;

		m_recieveRewardButton.SetEnable(false);
		m_startButton.SetEnable(false);
	}

	/// <summary>
	/// Walks every running quest. Quests marked _directProcess are listed only once they are
	/// complete, and any quest whose CheckSatisFyConditionYet returns false is skipped. Each row is
	/// keyed by the dictionary key.
	/// </summary>
	public void ShowEnableQuest() {

		
		Dictionary<int, QuestBase>.Enumerator it = QuestManager.Instance.excuteQuestList.GetEnumerator();

		while (it.MoveNext()) {


			if( it.Current.Value.questScript._directProcess) {
				if (!it.Current.Value.completeQuest) {
					continue;
				}
			}
            if (!it.Current.Value.CheckSatisFyConditionYet()) {
                continue;
            }

            GameObject go = ResourceManager.Instance.ClonePrefab("QuestList");

			QuestList ql = go.GetComponent<QuestList>();

			ql.SetQuestList(m_excuteListClick, it.Current.Key);

			Util.AddGridChild(go, m_questGrid);

		}


	}

	/// <summary>
	/// Lists removed quests that are replayable and of Story or MainStory type, skipping Daily
	/// ones.
	/// </summary>
	public void ShowCompleteStory() {


		List<int> removeQuestList =  UserInfo.Instance.questData.GetRemoveQuestList();

		for (int i = 0 ; i < removeQuestList.Count; i ++) {

			QuestScript qs = ScriptManager.Instance.GetQuestScript(removeQuestList[i]);

			if (qs._type == QuestType.Daily) {
				continue;
			}

			if (!qs._enableReplay)
				//만약 다시 하기 불가능 하면 연습불가
				continue;

			if (qs._type != QuestType.Story && qs._type != QuestType.MainStory) {
				continue;
			}


			GameObject go = ResourceManager.Instance.ClonePrefab("QuestList");
			
			QuestList ql = go.GetComponent<QuestList>();
			
			ql.SetQuestList(m_removeListClick, removeQuestList[i]);
			
			Util.AddGridChild(go, m_questGrid);

		}

	}

	/// <summary>
	/// Complement of ShowCompleteStory: it lists replayable, non-Daily removed quests whose type is
	/// neither Story nor MainStory.
	/// </summary>
	public void ShowCompleteExplain() {

		
		List<int> removeQuestList =  UserInfo.Instance.questData.GetRemoveQuestList();
		
		for (int i = 0 ; i < removeQuestList.Count; i ++) {
			
			QuestScript qs = ScriptManager.Instance.GetQuestScript(removeQuestList[i]);
			
			if (qs._type == QuestType.Daily) {
				continue;
			}
           
			if (!qs._enableReplay)
				//만약 다시 하기 불가능 하면 연습불가
				continue;

            if (qs._type == QuestType.Story
                || qs._type == QuestType.MainStory)
            {
			    continue;
			}
			
			
			GameObject go = ResourceManager.Instance.ClonePrefab("QuestList");
			
			QuestList ql = go.GetComponent<QuestList>();
			
			ql.SetQuestList(m_removeListClick, removeQuestList[i]);
			
			Util.AddGridChild(go, m_questGrid);
			
		}
		
	}

	/// <summary>
	/// Moves the highlight from the previous row to the clicked one, then shows that row's title,
	/// reward and description.
	/// </summary>
	public void ExcuteQuestListClcik(QuestList clickQuestList) {

		if (m_clickQuestList != null) {
			m_clickQuestList.ShowSelect(false);
		}

		m_clickQuestList = clickQuestList;
		m_clickQuestList.ShowSelect(true);

		QuestScript questScript = ScriptManager.Instance.GetQuestScript(clickQuestList.m_questIndex);

		m_titleLabel.SetText(questScript._questName);
		m_rewardPanel.SetAssets(questScript._clearReward);
		m_explainLabel.SetText(questScript._explain);



		// Sent to QuestManager on every selection, before the completion check below.
		QuestManager.Instance.ConfirmQuest(questScript._questIndex);
		
		// A completed quest can only claim its reward. An unfinished one can only be started.
		if (UserInfo.Instance.questData.IsCompleteQuest(questScript._questIndex)) {
			
			m_recieveRewardButton.SetEnable(true);
			m_startButton.SetEnable(false);

		}
		
		else {
			m_startButton.SetEnable(true);
			m_recieveRewardButton.SetEnable(false);
		}
		
		
	}

	/// <summary>
	/// Replay rows only offer starting, and the reward button stays disabled here.
	/// </summary>
	public void RemoveQuestListClcik(QuestList clickQuestList) {

		if (m_clickQuestList != null) {
			m_clickQuestList.ShowSelect(false);
		}
		
		m_clickQuestList = clickQuestList;
		m_clickQuestList.ShowSelect(true);
		
		QuestScript questScript = ScriptManager.Instance.GetQuestScript(clickQuestList.m_questIndex);
		
		m_titleLabel.SetText(questScript._questName);
		m_rewardPanel.SetAssets(questScript._clearReward);
		m_explainLabel.SetText(questScript._explain);
		
		m_startButton.SetEnable(true);
		m_recieveRewardButton.SetEnable(false);
		
	
		
	}


	/// <summary>
	/// Closes the board first, then starts the selected quest through QuestManager.
	/// </summary>
	public void QuestStart() {

		ClosePanel();
		QuestManager.Instance.StartQuest(m_clickQuestList.m_questIndex);



	}

	/// <summary>
	/// The board is rebuilt first. The reward panel then gets the selected quest's index, name and
	/// clear reward.
	/// </summary>
	public void QuestRecieveReward() {
	
		Refresh();
	
		QuestScript qs =  ScriptManager.Instance.GetQuestScript(m_clickQuestList.m_questIndex);

        TownScene.Instance.m_rewardPanel.OpenPanel(qs._questIndex, qs._questName, qs._clearReward);
		

	}

	public void QuestExit() {		
		ClosePanel();
	}

	/// <summary>
	/// Rebuilds only on RecieveQuestReward and ignores every other message.
	/// </summary>
	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		if (msg != ActionEventMessage.RecieveQuestReward){
			return;
		}
        Refresh();
	}

	
	public void ClickQuestList() {
		m_questListButton.ShowSelect(true);
		m_completeStoryQuestListButton.ShowSelect(false);
		m_completeExplainQuestListButton.ShowSelect(false);

		m_showQuestType = ShowQuestType.Enable;
		Refresh();
	}

	public void ClickCompleteStoryQuestList() {
		m_questListButton.ShowSelect(false);
		m_completeStoryQuestListButton.ShowSelect(true);
		m_completeExplainQuestListButton.ShowSelect(false);
		
		m_showQuestType = ShowQuestType.CompleteStory;
		Refresh();
	}
	
	public void ClickCompleteExplainQuestList() {
		m_questListButton.ShowSelect(false);
		m_completeStoryQuestListButton.ShowSelect(false);
		m_completeExplainQuestListButton.ShowSelect(true);
		
		m_showQuestType = ShowQuestType.CompleteExplain;
		Refresh();
	}
}
