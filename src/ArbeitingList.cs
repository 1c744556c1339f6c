/*
 * Shows one slot of the arbeit list. SetArbeit binds the slot's save data and switches between the
 * empty-slot layout (only the assign button) and the working layout. CalcArbeitTime runs at setup
 * and every second, updating elapsed time and earnings. Once the recruiting time is reached, it
 * swaps to the collect button and stops updating. The three buttons open the assign panel, open
 * the give-up panel, or pay out full earnings, each refused while TimerManager.IsCheckTime is
 * false.
 */
using UnityEngine;

public class ArbeitingList : FFMonoBehaviour
{
    /// <summary>
    /// Set only in CalcArbeitTime and never cleared here. Each row built by ArbeitPanel.Refresh
    /// starts with it false.
    /// </summary>
    bool m_endArbeit = false;

    int m_arrayIndex; 

    ArbeitSaveData m_saveData; 
    
    public UnitIcon m_unitIcon;

    public CustomButton m_arbeitChangeButton; 
    public CustomButton m_arbeitEndButton; 
    public CustomButton m_recieveAssetEndButton; 

    public CustomLabel m_incomeTypeLabel;
    public CustomLabel m_recruitingTimeLabel;
    public CustomLabel m_assetPerMinuteLabel;     
    public CustomLabel m_currAssetLabel;
    public CustomLabel m_workTimeLabel;

    public override void UpdateOneSecond()
    {
        CalcArbeitTime(); 
    }

    public void CalcArbeitTime()
    {
        if (m_saveData == null)
        {
            return; 
        }

        // Unit index 0 marks an empty slot, which has nothing to time.
        if (m_saveData.unitIndex == 0)
        {
            return; 
        }

        if (m_endArbeit == true)
        {
            return; 
        }

        TimeData diffSecond = TimerManager.Instance.totalSecond - m_saveData.startTime; 

        if (diffSecond >= m_saveData.recruitingTime)
        {
            // Elapsed time is clamped to the recruiting time, so shown earnings stop growing: an
            // 8-hour slot checked after 9 hours shows 8 hours.
            diffSecond = m_saveData.recruitingTime; 

            m_recruitingTimeLabel.SetText(ScriptManager.Instance.GetText("ArbeitRecruitingTimeEnd", false)); 
            m_arbeitChangeButton.SetActive(false);
            m_arbeitEndButton.SetActive(false); 
            m_recieveAssetEndButton.SetActive(true); 

            m_endArbeit = true; 
        }
        else
        {
            m_recruitingTimeLabel.SetTextScriptArgument(m_saveData.recruitingTime.hours, m_saveData.recruitingTime.minutes);
        }

        m_workTimeLabel.SetTextScriptArgument(diffSecond.hours, diffSecond.minutes, diffSecond.seconds);

        if (m_saveData.gold == true)
        {
            // Whole minutes times rate, without the GainAssets bonus that RecieveAsset adds at
            // pay-out.
            m_currAssetLabel.SetTextScriptArgument(diffSecond.totalSeconds / 60 * m_saveData.assetPerMinute);
        }
        else
        {
            m_currAssetLabel.SetTextScriptArgument(diffSecond.totalSeconds / 60 * m_saveData.assetPerMinute);
        }
    }

    //아르바이트 slot에 세팅
    public void SetArbeit(int arrayIndex, ArbeitSaveData saveData)
    {
        m_arrayIndex = arrayIndex; 
        m_saveData = saveData; 

        // Unit index 0 means an empty slot: only the assign button is shown and the time and asset
        // labels are hidden.
        if (saveData.unitIndex == 0)
        {
            m_incomeTypeLabel.SetTextScriptArgument(string.Empty); 

            m_assetPerMinuteLabel.SetActive(false);
            m_workTimeLabel.SetActive(false);
            m_recruitingTimeLabel.SetActive(false);
            m_currAssetLabel.SetActive(false); 

            m_arbeitChangeButton.SetActive(true); 
            m_arbeitEndButton.SetActive(false); 
            m_recieveAssetEndButton.SetActive(false); 
        }
        else
        {
            m_assetPerMinuteLabel.SetActive(true);
            m_workTimeLabel.SetActive(true);
            m_recruitingTimeLabel.SetActive(true);
            m_currAssetLabel.SetActive(true);

            m_unitIcon.SetTeammateInfo(null, saveData.unitIndex);

            if (saveData._gold == true)
            {
                m_incomeTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("Gold", false));     
            }
            else
            {
                m_incomeTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("Soul", false));     
            }

            m_assetPerMinuteLabel.SetTextScriptArgument(saveData.assetPerMinute);

            m_arbeitChangeButton.SetActive(false); 
            m_arbeitEndButton.SetActive(true);
            m_recieveAssetEndButton.SetActive(false);
        }

        // Runs at once so the labels are filled before the first one-second tick.
        CalcArbeitTime(); 
    }

    public void ArbeitChange()
    {
        if (TimerManager.Instance.IsCheckTime() == false)
        {
            PopupInfo.Instance.SetTextIndex("ArbeitLimit");
            return; 
        }

        // Opens the assign panel for this row's slot index.
        TownScene.Instance.m_arbeitPanel.m_arbeitListPanel.OpenPanel(m_arrayIndex); 
    }

    public void ArbeitEnd()
    {
        if (TimerManager.Instance.IsCheckTime() == false)
        {
            PopupInfo.Instance.SetTextIndex("ArbeitLimit");
            return; 
        }

        TownScene.Instance.m_arbeitPanel.m_arbeitEndPanel.OpenPanel(m_arrayIndex);
    }
	//종료했을 때 에셋 회수
    public void RecieveAsset()
    {
        if (TimerManager.Instance.IsCheckTime() == false)
        {
            PopupInfo.Instance.SetTextIndex("ArbeitLimit");
            return;
        }

        //에셋 계산식: 모험 시간 * 분당 에셋 * 우두머리 능력치
        int asset =  m_saveData.recruitingTime.totalSeconds / 60 * m_saveData.assetPerMinute; 

        UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_saveData.unitIndex); 
        UnitStatus status = Util.CalcStatus(null, TeamIndex.PLAYER, unitSaveData.unitIndex, unitSaveData.level, unitSaveData.grade);

        float addAssetStat = status.GetStatusValue(StatusIndex.GainAssets);
        asset = asset + Util.Lower(asset * addAssetStat * 0.01f); 

        if (m_saveData.gold == true)
        {
            PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve", ScriptManager.Instance.GetText("Gold", false), asset); 
            UserInfo.Instance.invenData.ChangeGold(asset); 
        }
        else
        {
            PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve", ScriptManager.Instance.GetText("Soul", false), asset);
            UserInfo.Instance.invenData.ChangeSoul(asset);
        }

        UserInfo.Instance.playerData.numCompleteArbeit++;
        UserInfo.Instance.teamData.AddCompleteArbeit(m_saveData.unitIndex);
        // The slot is freed after the completion stats are recorded. Refresh then rebuilds every
        // row, including this one.
        UserInfo.Instance.arbeitData.EndArbeit(m_arrayIndex);

        TownScene.Instance.m_arbeitPanel.Refresh();

        // Sent with the unit index still held in this row's save data.
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteArbeit, m_saveData.unitIndex);
    }
}
