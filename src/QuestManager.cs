using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Town quests. Quests wait in the ready list until their start conditions hold, then join the
/// executing list, where the player starts them from QuestPanel; a StartQuest quest starts itself,
/// one at a time, and a DirectProcess quest opens its reward panel as soon as it completes. A quest
/// is removed once its reward is taken. Starting a removed quest replays it; nothing a replay does
/// is saved.
/// </summary>
public class QuestManager : FFMonoBehaviour
{
	static QuestManager instance;
	public static QuestManager Instance
	{
		get { return instance; }
	}

	List<QuestBase> m_readyQuestList = new List<QuestBase>();
	Dictionary<int, QuestBase> m_excuteQuestList = new Dictionary<int, QuestBase>();
	public Dictionary<int, QuestBase> excuteQuestList
	{
		get { return m_excuteQuestList; }
	}

	QuestBase m_replayQuest;
	public bool replayQuest
	{
		get;
		set;
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	// Start: the scene has synced the save data in its Awake by now.
	void Start()
	{
		QuestData questData = UserInfo.Instance.questData;
		Dictionary<int, QuestScript> scriptList = ScriptManager.Instance.GetQuestScriptList();

		// 하루가 지나면 받은 일일 퀘스트를 다시 할 수 있다.
		if (questData.enableResetDailyQuest)
		{
			foreach (QuestScript script in scriptList.Values)
			{
				if (script._type == QuestType.Daily)
					questData.RemoveDailyQuest(script._questIndex);
			}
			questData.enableResetDailyQuest = false;
		}

		foreach (QuestScript script in scriptList.Values)
		{
			int index = script._questIndex;
			if (questData.IsReadyQuest(index) || questData.IsExcuteQuest(index) || questData.IsRemoveQuest(index))
				continue;
			questData.AddReadyQuest(index);
		}

		List<int> readyList = questData.GetReadyQuestList();
		for (int i = 0; i < readyList.Count; i++)
		{
			QuestBase quest = QuestParser.LoadQuest(readyList[i]);
			if (quest != null)
				m_readyQuestList.Add(quest);
		}

		foreach (ExcuteQuestSaveData saveData in questData.GetExcuteQuestList().Values)
		{
			QuestBase quest = QuestParser.LoadQuest(saveData.questIndex);
			if (quest == null)
				continue;
			quest.completeQuest = saveData.complete;
			m_excuteQuestList.Add(saveData.questIndex, quest);
		}
	}

	void Update()
	{
		for (int i = m_readyQuestList.Count - 1; i >= 0; i--)
		{
			QuestBase quest = m_readyQuestList[i];
			quest.UpdateFrame();
			if (quest.IsSatisFyCondition() == false)
				continue;

			int index = quest.questScript._questIndex;
			m_readyQuestList.RemoveAt(i);
			UserInfo.Instance.questData.RemoveReadyQuest(index);
			UserInfo.Instance.questData.AddExcuteQuest(index);
			m_excuteQuestList.Add(index, quest);
		}

		// A copy: an action may click a button that removes a quest while the list is walked.
		foreach (QuestBase quest in new List<QuestBase>(m_excuteQuestList.Values))
		{
			quest.UpdateFrame();

			// An action can also end the quest on an event, between two frames.
			QuestScript script = quest.questScript;
			if (quest.completeQuest == false || UserInfo.Instance.questData.IsCompleteQuest(script._questIndex))
				continue;

			UserInfo.Instance.questData.CompleteQuest(script._questIndex);
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteQuest);

			if (script._directProcess)
				TownScene.Instance.m_rewardPanel.OpenPanel(script._questIndex, script._questName, script._clearReward);
		}

		if (m_replayQuest != null)
		{
			m_replayQuest.UpdateFrame();
			if (m_replayQuest.completeQuest)
			{
				m_replayQuest = null;
				replayQuest = false;
			}
		}

		if (IsStartQuest())
			return;

		foreach (QuestBase quest in m_excuteQuestList.Values)
		{
			if (quest.questScript._startQuest == false || quest.completeQuest || quest.IsSatisFyCondition() == false)
				continue;

			quest.StartQuest();
			return;
		}
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		foreach (QuestBase quest in new List<QuestBase>(m_readyQuestList))
		{
			quest.OccurEventActionMessage(msg, paramList);
		}
		foreach (QuestBase quest in new List<QuestBase>(m_excuteQuestList.Values))
		{
			quest.OccurEventActionMessage(msg, paramList);
		}
		if (m_replayQuest != null)
		{
			m_replayQuest.OccurEventActionMessage(msg, paramList);
		}
	}

	/// <summary>
	/// True while a started quest has not completed.
	/// </summary>
	public bool IsStartQuest()
	{
		if (m_replayQuest != null)
			return true;

		foreach (QuestBase quest in m_excuteQuestList.Values)
		{
			if (quest.IsStart() && quest.completeQuest == false)
				return true;
		}
		return false;
	}

	public bool IsEnableButtonClick()
	{
		if (m_replayQuest != null && m_replayQuest.IsEnableButtonClick() == false)
			return false;

		foreach (QuestBase quest in m_excuteQuestList.Values)
		{
			if (quest.IsStart() == false || quest.completeQuest)
				continue;
			if (quest.IsEnableButtonClick() == false)
				return false;
		}
		return true;
	}

	public void StartQuest(int questIndex)
	{
		if (m_excuteQuestList.ContainsKey(questIndex))
		{
			m_excuteQuestList[questIndex].StartQuest();
			return;
		}

		// 완료한 퀘스트 다시 하기
		QuestBase quest = QuestParser.LoadQuest(questIndex);
		if (quest == null)
			return;
		m_replayQuest = quest;
		replayQuest = true;
		quest.StartQuest();
	}

	public void ConfirmQuest(int questIndex)
	{
		UserInfo.Instance.questData.ConfirmQuest(questIndex);
	}

	/// <summary>
	/// Called once the reward is taken.
	/// </summary>
	public void RemoveQuest(int questIndex)
	{
		UserInfo.Instance.questData.RemoveQuest(questIndex);
		m_excuteQuestList.Remove(questIndex);

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.RecieveQuestReward);
	}
}
