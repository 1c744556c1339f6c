using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the battle's victory and lose conditions. With addCondition it is a quest telling that
/// conditions were added. A tap closes it.
/// </summary>
public class EndConditionPanel : GuiPanel
{
	public CustomLabel m_victoryLabel;
	public CustomLabel m_loseLabel;
	public GameObject m_addConditionObject;

	public void OpenPanel(bool addCondition)
	{
		ShowPanel();

		m_addConditionObject.SetActive(addCondition);
		m_victoryLabel.SetText(GetExplain(BattleScene.Instance.m_victoryConditionList));
		m_loseLabel.SetText(GetExplain(BattleScene.Instance.m_loseConditionList));
	}

	// 조건마다 한 줄
	string GetExplain(List<GameEndCondition> conditionList)
	{
		List<string> lineList = new List<string>();
		for (int i = 0; i < conditionList.Count; i++)
		{
			string explain = conditionList[i].GetExplain();
			if (explain != string.Empty)
			{
				lineList.Add(explain);
			}
		}
		return string.Join("\n", lineList.ToArray());
	}

	void OnClick()
	{
		ClosePanel();
	}
}
