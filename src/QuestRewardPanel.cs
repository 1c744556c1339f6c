/*
 * Shows a finished quest's title and rewards. Confirming closes the panel, adds the rewards to the
 * inventory and removes the quest from QuestManager.
 */
using UnityEngine;

public class QuestRewardPanel : GuiPanel
{
    int m_questIndex = 0;

    public CustomLabel m_title;
    public RewardAssetsPanel m_rewardGrid = null;
    RewardAssets m_asset = null;

    public void OpenPanel(int questIndex, string questTitle, RewardAssets asset)
    {
        ShowPanel();

        SoundManager.Instance.PlayActionSound("QuestComplete");
        m_questIndex = questIndex;
        m_asset = asset;

        m_title.SetTextScriptArgument(questTitle);
        m_rewardGrid.SetAssets(asset);

        // In an auto test run the panel confirms itself at once, granting the reward without
        // input.
        if (AutoTestManager.Instance)
        {
            QuestRewardPanelOK();
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }
    
    public void QuestRewardPanelOK()
    {
        ClosePanel();
        UserInfo.Instance.invenData.AddItem(m_asset);

        if(QuestManager.Instance)
            QuestManager.Instance.RemoveQuest(m_questIndex);
    }
}
