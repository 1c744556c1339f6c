/*
 * Becomes satisfied once the stage named in the StageIndex attribute is recorded as complete in
 * the player's stage data. Init checks at once, so a stage cleared earlier counts straight away;
 * after that only CompleteStage messages trigger a recheck, until the condition is met.
 */
using UnityEngine;
using Extensions;
using System.Xml;

public class StageCompleteCondition : ActiveCondition
{
    //**************************************************
    private int m_stageIndex;
    
    //**************************************************
    public StageCompleteCondition()
    {

    }
  
    public override void ParseCondition(XmlNode conditionNode)
    {
        // An absent attribute leaves the target at index 0.
        int stageIndex = 0;
        foreach (XmlAttribute variable in conditionNode.Attributes)
        {
            switch (variable.Name)
            {
                case "StageIndex":
                    // The attribute holds a stage name, which Util turns into the index that the
                    // stage data is checked with.
                    stageIndex = Util.ChangeFromStageNameToStageIndex(variable.Value);
                break;
                default:
                    Debug.Log(string.Format("Invalid ActioveCondition!! {0}", variable.Name));
                break;
            }
        }

        SetTargetStage(stageIndex);
    }

    public override void Init()
    {
        CheckCompleteStage();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        //이미 조건이 만족된상태면 이 이벤트는 의미가 없음
        if (m_satisfyCondition)
            return;

        if (msg != ActionEventMessage.CompleteStage)
            return;

        CheckCompleteStage();
    }
    /// <summary>
    /// Only ever sets the flag to true and never clears it, so once met the condition stays met.
    /// </summary>
    void CheckCompleteStage()
    {
        if (!UserInfo.Instance.stageData.IsCompleteStage(m_stageIndex))
            return;

        m_satisfyCondition = true;
    }
    public void SetTargetStage(int stageIndex)
    {
        m_stageIndex = stageIndex;
    }
}
