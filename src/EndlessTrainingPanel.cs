/*
 * Shows the endless training ladder as five fixed slots around the player's progress index: up to
 * two finished stages, the current playable stage, and two locked ones after it. Refresh rebuilds
 * every slot from the dungeon data and enables the reset button only while a reset is allowed. A
 * reset restores team HP, resets the progress index, clears the reset permission, and then
 * refreshes the slots. The clock label is rewritten every second.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class EndlessTrainingPanel : FFMonoBehaviour 
{
    public CustomLabel m_currTimeLabel;
    public CustomButton m_resetButton;

    public EndlessTrainingInfo[] m_endlessInfo = new EndlessTrainingInfo[5];

    public override void UpdateOneSecond()
    {
        DateTime currTime = DateTime.Now;
        m_currTimeLabel.SetTextScriptArgument(currTime.Hour, currTime.Minute, currTime.Second);
    }

    public void ShowPanel(bool show)
    {
        if (show)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        if (UserInfo.Instance.dungeonData.enableEndlessTrainingReset)
        {
            m_resetButton.SetEnable(true);
        }
        else
        {
            m_resetButton.SetEnable(false);
        }

        // Hiding every slot first keeps slots 0 and 1 hidden when progress is too low to fill
        // them.
        for (int i = 0; i < m_endlessInfo.Length; i++)
        {
            m_endlessInfo[i].gameObject.SetActive(false);
        }

        List<StageScript> endlessStageList = ScriptManager.Instance.GetStageListByType(StageType.Endless);
        int endlessIndex = UserInfo.Instance.dungeonData.endlessTriningIndex;

        // The slots show index − 1 through index + 3; with an index of 3, stages 2 and 3 show as
        // done, 4 is playable, and 5 and 6 are locked.
        if (endlessIndex >= 2)
        {
            m_endlessInfo[0].gameObject.SetActive(true);
            m_endlessInfo[0].SetComplete();
            m_endlessInfo[0].SetStageScript(endlessIndex - 1, null);
        }

        if (endlessIndex >= 1)
        {
            m_endlessInfo[1].gameObject.SetActive(true);
            m_endlessInfo[1].SetComplete();
            m_endlessInfo[1].SetStageScript(endlessIndex, null);
        }

        // Stage scripts repeat every five stages, so an index of 7 plays script 2; the list needs
        // more than index % 5 entries, and m_endlessInfo needs five.
        int index = endlessIndex % 5;
        m_endlessInfo[2].gameObject.SetActive(true);
        m_endlessInfo[2].SetStageScript(endlessIndex + 1, endlessStageList[index]);

        m_endlessInfo[3].gameObject.SetActive(true);
        m_endlessInfo[3].SetStageScript(endlessIndex + 2, null);
        m_endlessInfo[3].SetLock();

        m_endlessInfo[4].gameObject.SetActive(true);
        m_endlessInfo[4].SetStageScript(endlessIndex + 3, null);
        m_endlessInfo[4].SetLock();
    }

    public void TrainingResetEndless()
    {
        UserInfo.Instance.teamData.ResetCurrHp();
        UserInfo.Instance.dungeonData.ResetEndlessTrainingIndex();
        UserInfo.Instance.dungeonData.SetEnableTrainingReset(false);

        this.Refresh();
    }
}
