/*
 * Loads a stage's battle definition from an XML resource, then drives its quest flows every frame.
 * Init hands each ROOT child to LoadStageInfo, which sets map, music, win and lose conditions and
 * builds flows. The flow named Flow1 becomes the main flow and starts at once; the others wait in
 * a ready list. Each UpdateFrame ticks the main and active flows and moves ready flows whose start
 * conditions all hold into a queue. It starts at most one queued flow per frame, and only while no
 * running flow reports that it stops processing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class BattleFlowManager
{
    //배틀 시작 유닛 스폰 액션 처리
    public bool battleParty
    {
        get;
        set;
    }
    //퀘스트를 관리한다.

    //한 퀘스트는 여러개의 이벤트로 연결되어있다.
    private BattleFlow m_mainFlow;
    //활성화될 때까지 대기중인 퀘스트 
    private List <BattleFlow> m_activeFlowList = new List<BattleFlow> ();
    /// <summary>
    /// Flows whose start conditions have all been met, waiting in order for ProcessSatisfyQuest to
    /// start them one per frame.
    /// </summary>
    private List<BattleFlow> m_satisfyFlowList = new List<BattleFlow>();
    /// <summary>
    /// Non-main flows parsed from the stage file that have not yet met their start conditions. They
    /// still receive action events, so their conditions can advance.
    /// </summary>
    private List<BattleFlow> m_readyFlowList = new List<BattleFlow>();

    public BattleFlowManager()
    {
    }

    /// <summary>
    /// Must run before UpdateFrame or OccurEventActionMessage, since both use m_mainFlow, and only
    /// a Flow node named Flow1 creates it. If the resource is missing, the method returns early
    /// without building any flow.
    /// </summary>
    public void Init(int stageIndex)
    {
        StageScript script = ScriptManager.Instance.GetStageScript(stageIndex);
        // The path uses the stage script's index name. For example, a name of Stage01 loads
        // GameData/Stage/Stage01 from a Resources folder; Resources.Load takes the path without a
        // file extension.
        string fileName = string.Format("GameData/Stage/{0}", script._stageIndexName);
        TextAsset textAsset = Resources.Load(fileName) as TextAsset;
        if (textAsset == null)
        {
            Debug.Log(string.Format("{0}.xml file is null!!", fileName));
            return;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        // Only children of the first ROOT element are read. Each is passed the same index name,
        // which also becomes every flow's index name.
        XmlNode rootNode = doc.SelectSingleNode("ROOT");


        foreach (XmlNode node in rootNode.ChildNodes)
        {
            LoadStageInfo(node, script._stageIndexName);
        }
        // Started only after all nodes are parsed, so the main flow enters Phase1 with its actions
        // already registered by QuestParser.
        m_mainFlow.StartQuest();

        ObjectManager.Instance.CreateUnitPool();
    }

    //퀘스트에 참여된 감시기능 Activecondition을 이용해 처리한다.
    public void UpdateFrame()
    {
        // Ready flows are not ticked here, so their start conditions change only through
        // OccurEventActionMessage.
        m_mainFlow.UpdateFrame();

        for (int index = 0; index < m_activeFlowList.Count; index++)
        {
            m_activeFlowList[index].UpdateFrame();
        }

        // 조건을 만족하는 퀘스트나 해소하는 거 체크
        CheckSatisfyCondition();
        // Checking runs before processing, so a flow whose conditions became true this frame can
        // start in the same frame if nothing blocks it.
        ProcessSatisfyQuest();
    }

    private void ProcessSatisfyQuest()
    {
        // The queue keeps its order. If flows A and B are both satisfied, A starts this frame and
        // B no earlier than the next; while any running flow blocks, neither starts.
        if (m_satisfyFlowList.Count == 0)
            return;

        if (IsStopProcessByQuest() == true)
            return;

        // The flow is started before joining the active list, so from the next frame its
        // UpdateFrame ticks the current action rather than its conditions.
        m_satisfyFlowList[0].StartQuest();
        m_activeFlowList.Add(m_satisfyFlowList[0]);
        m_satisfyFlowList.RemoveAt(0);
    }

    public void CheckSatisfyCondition()
    {
        // Iterates backwards so RemoveAt does not shift entries not yet visited. As a result,
        // flows satisfied in the same pass enter the queue in reverse of their ready order.
        for (int index = m_readyFlowList.Count - 1; index >= 0; index--)
        {
            // A flow with no start conditions counts as satisfied, so it moves on the first check.
            if (m_readyFlowList[index].IsSatisFyCondition() == true)
            {
                m_satisfyFlowList.Add(m_readyFlowList[index]);
                m_readyFlowList.RemoveAt(index);
            }
        }
    }

    public bool IsStopProcessByQuest()
    {
        // True as soon as the main flow or any active flow says so. Ready and queued flows are
        // never asked.
        if (m_mainFlow.IsStopProcessByQuest() == true)
            return true;
        for (int index = 0; index < m_activeFlowList.Count; index++)
        {
            if (m_activeFlowList[index].IsStopProcessByQuest() == true)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Called once per ROOT child. A file with two Battle nodes runs this twice and adds both sets
    /// of conditions and flows, and a second Flow1 replaces the main flow reference.
    /// </summary>
    private void LoadStageInfo(XmlNode currNode, string questIndexName)
    {
        //처리가 다른 퀘스트에 비해 많이 다르다. 
        if (currNode.Name != "Battle")
        {
            Debug.Log(string.Format("NotBattleQuest={0}", currNode.Name));
            return;
        }

        string terrainName = string.Empty;
        string bgmName = string.Empty;
        // battleParty is reset to true for each Battle node and becomes false only through a
        // BattleParty attribute.
        battleParty = true;

        //스테이지의 속성
        foreach (XmlAttribute attribute in currNode.Attributes)
        {
            switch (attribute.Name)
            {
                case "Terrain":
                    terrainName = attribute.Value;
                    break;
                case "Bgm":
                    bgmName = attribute.Value;
                    break;
                case "BattleParty":
                    // bool.Parse accepts True or False in any letter case and throws
                    // FormatException on any other text, which ends the stage load at this point.
                    battleParty = (bool.Parse(attribute.Value));
                    break;
                default:
                    Util.Log("LoadStageInfo Invalid Attribute [0]", attribute.Name);
                    break;
            }
        }
        // Resets QuestParser's shared chat counter before this stage's flows are parsed below.
        QuestParser.numChat = 0;
        //맵 셋팅
        TileManager.Instance.SetMap(terrainName);

        //bgm 설정이 되어잇는지 테스트 한다.
        if (bgmName != string.Empty)
        {
            // A Bgm attribute picks a named track. With no attribute, or an empty value, a random
            // battle track plays.
            SoundManager.Instance.PlayBattleBgm(bgmName);
        }
        else
        {
            SoundManager.Instance.PlayBattleBgmRandom();
        }

        //배틀에 대한 홀드 설정
        foreach (XmlNode node in currNode.ChildNodes)
        {
            switch (node.Name)
            {
                //승리조건
                case "Victory":
                    GameEndConditionType gameConType = GameEndConditionType.None;
                    // Param1 to Param3 fill slots 0 to 2 by position. Attributes left out stay
                    // null, so the condition always gets a three-element array.
                    object[] paramList = new object[3];
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        switch (attribute.Name)
                        {
                            case "Index":
                                // Enum.Parse matches the Index text against a member name
                                // (case-sensitive) or a numeric value, and throws on anything
                                // else. With no Index attribute, the type stays None.
                                gameConType = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), attribute.Value);
                                break;
                            case "Param1":
                                paramList[0] = attribute.Value;
                                break;
                            case "Param2":
                                paramList[1] = attribute.Value;
                                break;
                            case "Param3":
                                paramList[2] = attribute.Value;
                                break;
                            default:
                                Debug.Log(string.Format("Invalid FlowAttribute!! {0}", attribute.Name));
                                break;
                        }
                    }

                    // The condition object is built from the type, initialised with the raw string
                    // params, then registered on the battle scene as a win condition.
                    GameEndCondition vicCon = Util.CreateGameEndConditionClass(gameConType);
                    vicCon.Init(paramList);
                    BattleScene.Instance.AddVictoryCondition(vicCon);
                    break;
                case "Lose":
                    // Reuses the locals declared in the Victory case, which are in scope for the
                    // whole switch but not assigned on this path, so both are reset before the
                    // Lose attributes are read.
                    gameConType = GameEndConditionType.None;
                    paramList = new object[3];
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        switch (attribute.Name)
                        {
                            case "Index":
                                gameConType = (GameEndConditionType)System.Enum.Parse(typeof(GameEndConditionType), attribute.Value);
                                break;
                            case "Param1":
                                paramList[0] = attribute.Value;
                                break;
                            case "Param2":
                                paramList[1] = attribute.Value;
                                break;
                            case "Param3":
                                paramList[2] = attribute.Value;
                                break;
                            default:
                                Debug.Log(string.Format("Invalid FlowAttribute!! {0}", attribute.Name));
                                break;
                        }
                    }
                    GameEndCondition losCon = Util.CreateGameEndConditionClass(gameConType);
                    losCon.Init(paramList);
                    BattleScene.Instance.AddLoseCondition(losCon);
                    break;
                case "Flow":
                    string flowName = string.Empty;
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        switch (attribute.Name)
                        {
                            case "Name"://Flow1
                                flowName = attribute.Value;
                                break;
                            default:
                                Debug.Log(string.Format("Invalid FlowAttribute!! {0}", attribute.Name));
                                break;
                        }
                    }
                   //메인 플로우라면..
                    if (flowName == "Flow1")
                    {
                        // Only a flow named Flow1 becomes the main flow. A Flow node with no Name
                        // attribute keeps an empty name and goes to the ready list.
                        m_mainFlow = new BattleFlow();
                        // The quest name is the text ScriptManager returns for the stage index
                        // name, so every flow in a stage gets the same name and index name.
                        m_mainFlow.Init(ScriptManager.Instance.GetText(questIndexName, false), questIndexName);
                        QuestParser.ParseRootNode(m_mainFlow, node.ChildNodes);
                    }
                    else//아닌 경우
                    {
                        // Subflows are built the same way but not started. They wait in
                        // m_readyFlowList until CheckSatisfyCondition finds all their conditions
                        // met.
                        BattleFlow battleQuest = new BattleFlow();
                        battleQuest.Init(ScriptManager.Instance.GetText(questIndexName, false), questIndexName);
                        QuestParser.ParseRootNode(battleQuest, node.ChildNodes);
                        //비활성화 상태로 저장된다.
                        m_readyFlowList.Add(battleQuest);
                        //아직은 시작되지 않은 서브퀘스트
                    }
                    break;
                default:
                    // Child nodes other than Victory, Lose and Flow are logged and skipped.
                    Debug.Log(string.Format("NotBattle Flow!={0}", node.Name));
                    break;
            }
        }
    }

    /// <summary>
    /// Events go to the main flow, then active flows, then ready flows. Flows waiting in
    /// m_satisfyFlowList receive nothing until they are started.
    /// </summary>
    public void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        m_mainFlow.OccurEventActionMessage(msg, paramList);

        for (int index = 0; index < m_activeFlowList.Count; index++)
        {
            m_activeFlowList[index].OccurEventActionMessage(msg, paramList);
        }

        // Ready flows are unstarted, so BattleFlow passes the event to their start conditions,
        // which is how they can become satisfied.
        for (int index = 0; index < m_readyFlowList.Count; index++)
        {
            m_readyFlowList[index].OccurEventActionMessage(msg, paramList);
        }
    }

  
}
