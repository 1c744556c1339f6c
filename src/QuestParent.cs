/*
 * Holds a quest as named phases, each an ordered list of actions, and steps through them. Until
 * StartQuest sets the started flag, only the start conditions are ticked. StartQuest then enters
 * Phase1, and each CompleteAction call moves to the next action until the list runs out and
 * completeQuest is set. ChangePhase resets the old phase's actions and jumps to another phase.
 * SetQuestFail returns to Phase1, unstarted, and shows a failure message.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestParent
{
    protected string m_questName;
    public string questName
    {
        get { return m_questName; }
    }
    //파일 이름
    protected string m_questIndexName;
    public string questIndexName
    {
        get { return m_questIndexName; }
    }
    protected QuestAction m_currAction;

    /// <summary>
    /// Maps each phase name to its actions in the order AddQuestAction added them. A phase exists
    /// only once an action has been added to it.
    /// </summary>
    protected Dictionary<string, List<QuestAction>> m_phaseList = new Dictionary<string, List<QuestAction>>();
    /// <summary>
    /// Actions of the phase now running; m_eventIndex points into this list.
    /// </summary>
    protected List<QuestAction> m_actionList = new List<QuestAction>();
    protected List<ActiveCondition> m_activeConditionList = new List<ActiveCondition>();
    protected int m_eventIndex;
    //조건을 만족했는지
    protected bool m_start;

    public bool failQuest
    {
        get;
        set;
    }
    public bool completeQuest
    {
        get;
        set;
    }
    
    public QuestParent()
    {

    }

    public void Init(string questName, string indexName)
    {
        m_questName = questName;
        m_questIndexName = indexName;
    }
    
    public virtual void UpdateFrame()
    {
        // A completed quest ticks nothing, including its conditions.
        if (completeQuest == true)
            return;


        if (IsStart() == false)//check부터 아직 하지않았다면 
        {
            for (int index = 0; index < m_activeConditionList.Count; index++)
            {
                m_activeConditionList[index].UpdateFrame();
            }
            return;
        }
        // After start, only the current action is ticked; the rest of the phase waits.
        m_currAction.UpdateFrame();
    }

    public virtual void AddQuestAction(string phaseName, QuestAction questAction)
    {
        List<QuestAction> actionList = null;

        if (m_phaseList.ContainsKey(phaseName) == false)
        {
            actionList = new List<QuestAction>();
            m_phaseList.Add(phaseName, actionList);
        }
        else
        {
            actionList = m_phaseList[phaseName];
        }
        actionList.Add(questAction);
    }
    //어떤 Phase로 변환하도록 한다.
    public void ChangePhase(string phaseName)
    {
        //일단 이루기전에 퀘스트 종료.
        for (int index = 0; index < m_actionList.Count; index++)
        {
            // Every action of the outgoing phase is reset, not just the current one, so
            // re-entering a phase starts its actions from their Reset state.
            m_actionList[index].Reset();
        }

        if (m_phaseList.ContainsKey(phaseName) == false)
        {
            Debug.Log(string.Format("pahse Name Invalid={0}", phaseName));
            for (int index = 0; index < m_phaseList.Count; index++)
            {
                Debug.Log(m_phaseList.Keys);
            }
        }
        // A new phase always starts at its first action. Phase lists are never empty, because
        // AddQuestAction creates a list only when adding to it.
        m_eventIndex = 0;
        m_actionList = m_phaseList[phaseName];
        m_currAction = m_actionList[m_eventIndex];
        m_currAction.StartAction();
    }

    public void StartQuest()
    {
        // m_start is set before entering Phase1, so IsStart is already true while the first action
        // runs StartAction.
        m_start = true;
        //기본으로 Phase1 시작한다.
        ChangePhase("Phase1");
    }
    //퀘스트 완료
    public virtual void CompleteAction()
    {
        // Example: in a phase of three actions, the third call raises the index to 3, sets
        // completeQuest and leaves m_currAction on the last action.
        m_eventIndex++;
        if (m_eventIndex >= m_actionList.Count)
        {
            completeQuest = true;
            return;
        }
        m_currAction = m_actionList[m_eventIndex];
        m_currAction.StartAction();
    }

    public bool IsStart()
    {
        if (m_start == false)
            return false;
        return true;
    }

    public void AddActiveCondition(ActiveCondition condition)
    {
        m_activeConditionList.Add(condition);
    }

    /// <summary>
    /// 아직 퀘스트 시작 전
    /// IsStart()가 false일 경우만 호출된다.      
    /// </summary>
    /// <returns></returns>
    public bool IsSatisFyCondition()
    {
        //시작 조건을 만족했다는 체크.
        for (int index = 0; index < m_activeConditionList.Count; index++)
        {
            // All conditions must hold. With none registered, the quest counts as satisfied.
            if (m_activeConditionList[index].IsSatisfyCondition() == false)
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckSatisFyConditionYet()
    {
        for (int index = 0; index < m_activeConditionList.Count; index++)
        {
            // Same all-must-hold rule, using each condition's CheckSatisfyConditionYet instead.
            if (m_activeConditionList[index].CheckSatisfyConditionYet() == false)
            {
                return false;
            }
        }
        return true;
    }
    public bool IsEnableButtonClick()
    {
        // Null until the quest has first entered a phase, so buttons stay disabled until then.
        if (m_currAction == null)
            return false;
        return m_currAction.IsEnableButtonClick();
    }

    public void SetQuestFail()
    {
        for (int index = 0; index < m_actionList.Count; index++)
        {
            m_actionList[index].Reset();
        }
        // Clears the started flag and points back at Phase1's first action without calling
        // StartAction. The quest runs actions again only after another StartQuest.
        m_start = false;
        m_eventIndex = 0;
        m_actionList = m_phaseList["Phase1"];
        m_currAction = m_actionList[m_eventIndex];
        ResourceManager.Instance.OpenMessageBoxArgumentByTextScript("QuestFail", questName);
    }
}
