/*
 * Base step of a quest phase. The owning QuestParent calls Init, calls StartAction when the step
 * becomes current, UpdateFrame each frame and Reset when phases change. A step finishes by calling
 * CompleteAction, which advances its parent.
 */
using UnityEngine;
using System.Xml;

public class QuestAction
{
    protected QuestParent m_parent;

    /// <summary>
    /// Counts down to the next UpdateOneSecond call. Starting at zero, the first UpdateFrame fires
    /// it at once, then about once per second.
    /// </summary>
    private float m_elapsedTime;

    public QuestAction()
    {

    }

    public virtual void Init(QuestParent parent)
    {
        m_parent = parent;
    }

    public virtual void Release()
    {

    }

    public virtual void UpdateFrame()
    {
        m_elapsedTime -= Time.deltaTime;
        if (m_elapsedTime <= 0)
        {
            UpdateOneSecond();
            m_elapsedTime = 1f;
        }
    }

    public virtual void UpdateOneSecond()
    {

    }

    //초기화 해야하는것들이 있다면 세팅한다.
    public virtual void Reset()
    { }

    public virtual void StartAction()
    { }

    //스테이지 제한적인 기능이라도 퀘스트의 진행에 영향을 미칠때 호출된다.
    public virtual bool IsStopProcessByQuest()
    {
        // By default every current step blocks the battle manager from starting queued flows.
        return true;
    }
    //정보 
    public virtual string GetDetailExplain()
    {
        return string.Empty;
    }

    public virtual bool IsChatAction()
    {
        return false;
    }

    public virtual bool IsEnableButtonClick()
    {
        return true;
    }

    //퀘스트 파서에서 따로 호출된다.
    public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {

    }

    public virtual void CompleteAction()
    {
        // Moves the parent to its next action, which may mark the whole quest complete.
        m_parent.CompleteAction();
    }

    public virtual void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {

    }
}
