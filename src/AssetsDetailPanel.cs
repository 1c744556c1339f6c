/*
 * Shows action point details: current and maximum points, the action point timer's current and
 * maximum seconds, and the potion count. It is refreshed on open and every second. The recovery
 * button is enabled only while at least one potion is held; using it calls RecoveryActionPoint and
 * closes the panel.
 */
using UnityEngine;

public class AssetsDetailPanel : GuiPanel
{
    public CustomLabel m_actionPointGainLabel;
    public CustomLabel m_maxActionPointGainLabel;
    public CustomLabel m_calcuActionInfoLabel;

    public CustomLabel m_actionPointPotionLabel; 
    public CustomButton m_recoveryActionPointButton;

    public void OpenPanel()
    {
        ShowPanel(); 
        RefreshInfo(); 
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    void OnClick()
    {
        ClosePanel();
    }

    public override void UpdateOneSecond()
    {
        RefreshInfo(); 
    }

    void RefreshInfo()
    {        
        m_actionPointGainLabel.SetTextScriptArgument(UserInfo.Instance.invenData.actionPoint);
        m_maxActionPointGainLabel.SetTextScriptArgument(UserInfo.Instance.playerData.maxActionPoint);
        m_calcuActionInfoLabel.SetTextScriptArgument(TimerManager.Instance.actionPointTimer.GetCurrTime().totalSeconds, TimerManager.Instance.actionPointTimer.GetMaxTime().totalSeconds);

        m_actionPointPotionLabel.SetTextScriptArgument(UserInfo.Instance.invenData.actionPointPotion); 
        // A count of zero or below disables the recovery button.
        if (UserInfo.Instance.invenData.actionPointPotion <= 0)
        {
            m_recoveryActionPointButton.SetEnable(false); 
        }
        else
        {
            m_recoveryActionPointButton.SetEnable(true);
        }
    }

    public void AssetRecoveryActionPoint()
    {
        UserInfo.Instance.invenData.RecoveryActionPoint(); 
        ClosePanel(); 
    }
}
