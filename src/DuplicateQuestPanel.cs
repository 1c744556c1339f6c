/*
 * Asks whether to settle quests flagged as duplicates. Both answers take those quests out of the
 * saved removal list and clear the duplicate list. Yes also passes each clear-reward item of those
 * quests to UseItem and adds 300 Crystal.
 */
using UnityEngine;
using System.Collections.Generic;

public class DuplicateQuestPanel : GuiPanel 
{
	public void OpenPanel()
	{
		ShowPanel();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void Yes()
	{
		RemoveQuest(true);
		ClosePanel();
	}

	public void No()
	{
		RemoveQuest(false);
		ClosePanel();
	}

	void RemoveQuest(bool reward)
	{
		List<int> removeQuestList = UserInfo.Instance.questData.LoadRemoveQuestList();
		for(int i = 0; i < UserInfo.Instance.questData.m_duplicateQuestReward.Count; ++i)
		{
			int questIndex = UserInfo.Instance.questData.m_duplicateQuestReward[i];
			// Only quests still in the removal list are settled, and List.Remove drops just the
			// first matching entry.
			if(removeQuestList.Contains(questIndex))
			{
				removeQuestList.Remove(questIndex);

				QuestScript questScript = ScriptManager.Instance.GetQuestScript(questIndex);
				if(questScript._clearReward.setting)
				{
					if(reward)
					{
						foreach(KeyValuePair<int, ItemAssets> _item in questScript._clearReward._itemList)
						{
							UserInfo.Instance.invenData.UseItem(_item.Key, _item.Value._num);
							Debug.Log(string.Format("UseItem = {0}, {1}", _item.Key, _item.Value._num));
						}
					}
				}
			}
		}

		// The 300 Crystal bonus is granted once per Yes, whatever the number of quests.
		if(reward) UserInfo.Instance.invenData.AddItem(Util.ChangeFromItemNameToItemIndex("Crystal"), 300);
		UserInfo.Instance.questData.SaveRemoveQuestList(removeQuestList);
		UserInfo.Instance.questData.m_duplicateQuestReward.Clear();
	}
}
