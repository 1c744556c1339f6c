/// <summary>
/// Becomes satisfied once the stage data reports a nonzero perfect-clear result. This is checked at
/// Init and on each CompleteStage message, and once the flag is set further messages are ignored
/// and it stays true.
/// </summary>
public class PerfectClearStageCondition : ActiveCondition
{
    public PerfectClearStageCondition()
    {

    }

    public override void Init()
    {
        CheckCompleteStage();
    }


    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (m_satisfyCondition)
            return;

        switch (msg)
        {
            case ActionEventMessage.CompleteStage:
                CheckCompleteStage();
                break;
        }
    }

    void    CheckCompleteStage()
    {
        if (UserInfo.Instance.stageData.GetPerfectClearStage() == 0)
            return;

        m_satisfyCondition = true;
    }
}
