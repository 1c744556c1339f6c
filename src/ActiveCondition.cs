/*
 * Base start condition for a quest flow. The owning quest passes frame updates and action events
 * to it, and polls IsSatisfyCondition, which by default reports the m_satisfyCondition flag that
 * subclasses can set.
 */
using UnityEngine;
using System.Xml;

public class ActiveCondition
{
    //퀘스트 발동 조건
    protected bool m_satisfyCondition;

    public ActiveCondition()
    {

    }
    //감시기능 초기화
    public virtual void Init()
    { }

    //감시기능 삭제
    public virtual void Release()
    { }

    public virtual void UpdateFrame()
    {}
    
    //행동에 의한 이벤트
    public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        
    }

    public virtual bool IsSatisfyCondition()
    {
        return m_satisfyCondition;
    }

    /// <summary>
    /// Returns the same flag as IsSatisfyCondition here. QuestParent.CheckSatisFyConditionYet
    /// gathers it separately, so a subclass can answer the two differently.
    /// </summary>
    public virtual bool CheckSatisfyConditionYet()
    {
        return m_satisfyCondition;
    }

    public virtual void ParseCondition(XmlNode conditionNode)
    {}
}
