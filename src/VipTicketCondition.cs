/*
 * Tracks whether the player's VIP status applies. Init and each UseItem message copy the current
 * status into the flag, and CheckSatisfyConditionYet reads it live, so this flag can go back to
 * false.
 */
using UnityEngine;
using Extensions;
using System.Xml;

public class VipTicketCondition : ActiveCondition
{
    public VipTicketCondition()
    {

    }
    public override void ParseCondition(XmlNode conditionNode)
    {

    }

    public override void Init()
    {
        m_satisfyCondition = CheckCondition();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.UseItem)
            return;
        m_satisfyCondition = CheckCondition();
    }
    public override bool CheckSatisfyConditionYet()
    {
        return CheckCondition();
    }
    bool CheckCondition()
    {
        return UserInfo.Instance.playerData.IsApplyVip();
    }
}
