/*
 * One stage slot in the endless training panel: it keeps a stage number and script, prints the
 * number on its enter button, and can be disabled or shown as locked. On selection it writes the
 * script and an endless flag into the user's stage data, picks a dungeon difficulty from the
 * number, and then opens the stage info panel with that script.
 */
using UnityEngine;

public class EndlessTrainingInfo : MonoBehaviour 
{
    int m_stageIndex;
    StageScript m_stageScript;

    public CustomButton m_enterButton;
    public UISprite m_nextArrow;
    public UISprite m_lockSprite;

    public void SetStageScript(int stageIndex, StageScript stageScript)
    {
        m_stageScript = stageScript;
        m_stageIndex = stageIndex;

        m_enterButton.m_text.SetTextArgument("{0}", stageIndex);
    }

    public void SetComplete()
    {
        m_enterButton.SetEnable(false);
    }

    public void SetLock()
    {
        m_enterButton.SetEnable(false);
        m_lockSprite.gameObject.SetActive(true);
    }

    void TrainingEndlessSelect()
    {
        UserInfo.Instance.stageData.stageScript = m_stageScript;
        UserInfo.Instance.stageData.endlessTraining = true;

        // Five-stage bands: 1–5 give Normal, 6–10 Hard, 11–15 Hell, 16–20 Impossible and anything
        // higher OhMyGod; stage 12, for example, gives Hell.
        if (m_stageIndex <= 5)
        {
            ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
        }
        else if (m_stageIndex <= 10)
        {
            ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
        }
        else if (m_stageIndex <= 15)
        {
            ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
        }
        else if (m_stageIndex <= 20)
        {
            ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
        }
        else
        {
            ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
        }

        TownScene.Instance.m_stageInfoPanel.OpenPanel(m_stageScript);
    }
}
