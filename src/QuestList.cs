/*
 * One row in the quest grid. It stores a quest index and a click delegate, shows "new" or
 * "complete" markers from questData, and builds its label from a type prefix and the quest name. A
 * click calls the delegate with this row. The owning panel drives its look through ShowSelect and
 * buttonEnable.
 */
using UnityEngine;

public class QuestList : MonoBehaviour {

	private DelegateClickQuestList m_clickList = null;
	public int m_questIndex = 0;

	public SelectCustomButton m_selectButton = null;
	public CustomLabel m_questNameLabel = null;

	public UISprite m_newSprite = null;
	public UISprite m_completeSprite = null;

	public void SetQuestList(DelegateClickQuestList clickQuestList, int questIndex) {


		m_clickList = clickQuestList;
		m_questIndex = questIndex;

		// Both markers start hidden. Removed quests keep them hidden.
		m_newSprite.gameObject.SetActive(false);
		m_completeSprite.gameObject.SetActive(false);

		// An unconfirmed quest shows "new". A confirmed quest shows "complete" only once it is
		// complete, and shows nothing while it is still in progress.
		if (!UserInfo.Instance.questData.IsRemoveQuest(m_questIndex)) {
			if (!UserInfo.Instance.questData.IsConfirmQuest(questIndex)) {
				m_newSprite.gameObject.SetActive(true);
				m_completeSprite.gameObject.SetActive(false);

			}
			else if (UserInfo.Instance.questData.IsCompleteQuest(questIndex)) {
				m_newSprite.gameObject.SetActive(false);
				m_completeSprite.gameObject.SetActive(true);
			}
		}






		QuestScript qs = ScriptManager.Instance.GetQuestScript(m_questIndex);

		string questName = string.Empty;

		// Known types get a localized prefix from GetText, joined to the name with a space. Any
		// other type shows only the bare quest name.
		if (qs._type == QuestType.Daily) {
            questName = string.Format("{0} {1}", ScriptManager.Instance.GetText("DailyQuest", false), qs._questName);
		}
		else if (qs._type == QuestType.Explain) {
            questName = string.Format("{0} {1}", ScriptManager.Instance.GetText("ExplainQuest", false), qs._questName);
		}
		else if (qs._type == QuestType.Story) {
            questName = string.Format("{0} {1}", ScriptManager.Instance.GetText("StoryQuest", false), qs._questName);
        }
        else if (qs._type == QuestType.Unit)
        {
            questName = string.Format("{0} {1}", ScriptManager.Instance.GetText("UnitStoryQuest", false), qs._questName);
        }
        else if (qs._type == QuestType.Achive)
        {
            questName = string.Format("{0} {1}", ScriptManager.Instance.GetText("Achive", false), qs._questName);
        }
        else {
            questName = qs._questName;
        }


		m_questNameLabel.SetText(questName);


}

	public void QuestListClick() {

		// SetQuestList must have set the delegate before a click arrives.
		m_clickList.Invoke(this);

	}

	public void ShowSelect(bool select) {

		m_selectButton.ShowSelect(select);
	}

    /// <summary>
    /// Write-only property that passes the flag to the select button.
    /// </summary>
    public bool buttonEnable
    {
        set
        {
            m_selectButton.SetEnable(value);
        }
    }
}
