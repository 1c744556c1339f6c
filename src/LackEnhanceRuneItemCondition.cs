/// <summary>
/// Satisfied only while the rune store holds no enhance runes, that is, while GetTotalNum returns
/// 0. This is checked at Init, on every GainItem message and on demand through
/// CheckSatisfyConditionYet; the flag is overwritten each time, so it can turn false again.
/// </summary>
public class LackEnhanceRuneItemCondition : ActiveCondition
{
    public LackEnhanceRuneItemCondition()
    {

    }

    public override void Init()
    {
        m_satisfyCondition = CheckAssets();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        switch (msg)
        {
            case ActionEventMessage.GainItem:
                m_satisfyCondition = CheckAssets();
                break;
        }
    }


    public override bool    CheckSatisfyConditionYet()
    {
        bool    bResult = CheckAssets();

        return bResult;
    }

    bool    CheckAssets()
    {
        if (UserInfo.Instance.enhanceRuneData.GetTotalNum() > 0)
        {
            return false;
        }

        return true;
    }
}
