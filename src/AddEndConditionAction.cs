/*
 * Builds victory and lose end conditions from XML child elements and registers them with the
 * battle scene when the action starts. ParseAction reads each child element's ConditionType and up
 * to three string parameters, creates a condition through Util, initialises it with the parameter
 * array, and files it in the victory or lose list through AddCondition. StartAction pushes both
 * lists to BattleScene.Instance, then completes at once in auto battle or when an AutoTestManager
 * exists; otherwise it opens the end-condition panel, and UpdateFrame completes the action once
 * that panel reports its hide effect has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;
using System.Xml;

/// <summary>
/// <para> 승리조건 추가하기 </para>
/// </summary>
public class AddEndConditionAction : QuestAction
{
    //************************************************
    private List<GameEndCondition> m_victoryList = new List<GameEndCondition>();
    private List<GameEndCondition> m_loseList = new List<GameEndCondition>();

    //************************************************
    public AddEndConditionAction()
    {

    }
    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        foreach (XmlNode childNode in node.ChildNodes)
        {
            // Stays false unless the element is named Victory, so this flag alone decides which
            // list AddCondition fills.
            bool victory = false;
            
            GameEndConditionType conditionType = GameEndConditionType.None;
            // A fresh array for each child, so parameters never leak between conditions; absent
            // ParamN attributes stay null and values stay strings, leaving conversion to the
            // condition's Init. Example: an element with only Param2="5" gives {null, "5", null}.
            object[] param = new object[3];

            switch (childNode.Name)
            {
                case "Victory":
                    victory = true;
                    {

                        foreach (XmlAttribute variable in childNode.Attributes)
                        {
                            switch (variable.Name)
                            {
                                case "ConditionType":
                                    // Enum.Parse here is case-sensitive and throws if the text
                                    // names no GameEndConditionType member, which stops the whole
                                    // parse.
                                    conditionType = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), variable.Value);
                                    break;
                                case "Param1":
                                    param[0] = variable.Value;
                                    break;
                                case "Param2":
                                    param[1] = variable.Value;
                                    break;
                                case "Param3":
                                    param[2] = variable.Value;
                                    break;
                                default:
                                    Debug.Log(string.Format("Invalid Parse AddEndCondition Error! {0}", variable.Name));
                                    break;
                            }
                        }
                    }
                    break;

                // Reads exactly the same attributes as the Victory branch; only the victory flag
                // differs.
                case "Lose":
                    {

                        foreach (XmlAttribute variable in childNode.Attributes)
                        {
                            switch (variable.Name)
                            {
                                case "ConditionType":
                                    conditionType = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), variable.Value);
                                    break;
                                case "Param1":
                                    param[0] = variable.Value;
                                    break;
                                case "Param2":
                                    param[1] = variable.Value;
                                    break;
                                case "Param3":
                                    param[2] = variable.Value;
                                    break;
                                default:
                                    Debug.Log(string.Format("Invalid Parse AddEndCondition Error! {0}", variable.Name));
                                    break;
                            }
                        }
                    }
                    break;

                default:
                    Debug.Log(string.Format("Invalid Parse Divergence Error! {0}", childNode.Name));
                    break;
            }

            // The concrete condition class is chosen by its type, and Init receives the raw string
            // array built above.
            GameEndCondition condtion = Util.CreateGameEndConditionClass(conditionType);
            condtion.Init(param);
            AddCondition(victory, condtion);
        }

    }

    /// <summary>
    /// The panel is only opened on the non-auto path of StartAction, so this check is what ends the
    /// action when a player has to see the conditions.
    /// </summary>
    public override void UpdateFrame()
    {
        if (BattleScene.Instance.m_endConditionPanel.IsCompleteHideEffect())
        {
            CompleteAction();
        }
    }

    /// <summary>
    /// Conditions are registered before any completion path is taken, so they apply in battle
    /// whether or not the panel is shown.
    /// </summary>
    public override void StartAction()
    {
        for (int i = 0; i < m_victoryList.Count; ++i)
        {
            BattleScene.Instance.AddVictoryCondition(m_victoryList[i]);
        }
        for (int i = 0; i < m_loseList.Count; ++i)
        {
            BattleScene.Instance.AddLoseCondition(m_loseList[i]);
        }

        // Auto battle and automated test runs complete straight away, so no player has to dismiss
        // the panel.
        if ((BattleScene.Instance != null )&&(BattleScene.Instance.IsAutoBattle()))
        {
            CompleteAction();
        }
        else if (AutoTestManager.Instance != null)
        {
            CompleteAction();
        }
        else
            BattleScene.Instance.m_endConditionPanel.OpenPanel(true);
    }
    /// <summary>
    /// Public, so conditions can be added apart from parsing too; there is no duplicate check, and
    /// the same condition can sit in a list more than once.
    /// </summary>
    public void AddCondition(bool victory, GameEndCondition condition)
    {
        if(victory)
        {
            m_victoryList.Add(condition);
        }
        else
        {
            m_loseList.Add(condition);
        }
    }
}
