/*
 * Confirms giving up a running arbeit before it finishes. OpenPanel records the slot index.
 * ArbeitEndOK pays out half the earnings so far, records the give-up against the player and the
 * unit, frees the slot, and rebuilds the arbeit list.
 */
using UnityEngine;

public class ArbeitEndPanel : GuiPanel
{
    int m_arrayIndex = 0; 

    public void OpenPanel(int arrayIndex)
    {
        ShowPanel(); 
        m_arrayIndex = arrayIndex;
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        // -1 marks that no slot is selected.
        m_arrayIndex = -1; 
    }

    public void ArbeitEndOK()
    {
        ArbeitSaveData arbeitData = UserInfo.Instance.arbeitData.GetArbeitSaveData(m_arrayIndex); 

        TimeData diffSecond = TimerManager.Instance.totalSecond - arbeitData.startTime;
        // Counts whole minutes only, times the rate, then halves with integer division: 125
        // seconds at 30 per minute gives 2 × 30 = 60, then 30.
        int asset = (diffSecond.totalSeconds / 60 * arbeitData.assetPerMinute) / 2; 

        if (arbeitData.gold)
        {
            PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve", ScriptManager.Instance.GetText("Gold", false), asset);
            UserInfo.Instance.invenData.ChangeGold(asset); 
        }
        else
        {
            PopupInfo.Instance.SetTextIndexArgument("ArbeitRecieve", ScriptManager.Instance.GetText("Soul", false), asset);
            UserInfo.Instance.invenData.ChangeSoul(asset);
        }

        UserInfo.Instance.playerData.numGiveupArbeit++; 
        UserInfo.Instance.teamData.AddGiveupArbeit(arbeitData._unitIndex); 
        // The slot is freed only after the give-up has been recorded against the unit taken from
        // its save data.
        UserInfo.Instance.arbeitData.EndArbeit(m_arrayIndex);

        TownScene.Instance.m_arbeitPanel.Refresh(); 
        ClosePanel(); 
    }

    public void ArbeitEndCancel()
    {
        ClosePanel();
    }
}
