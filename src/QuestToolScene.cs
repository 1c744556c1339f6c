/*
 * Keeps the quest editor's working list of quest records keyed by index name, the current
 * selection, and a pool of unused quest indices. Awake registers the singleton and fills the pool,
 * and Start loads the quest scripts with display names from the text table. ShowData, SetData and
 * Reset fan out to the quest info panel and the clear reward panel, and the reward panel works on
 * the record's _clearReward. SaveButton writes every quest, with its clear reward items, back to
 * the quest XML.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class QuestToolScene : FFMonoBehaviour
{
    private static QuestToolScene instance;

    /// <summary>
    /// Sorted by index name, which sets the element order in the saved XML.
    /// </summary>
    private SortedDictionary<string, QuestScript> m_questList = new SortedDictionary<string, QuestScript>();
    private List<int> m_indexPool = new List<int>();

    /// <summary>
    /// An empty string means nothing is selected. Lookups use ContainsKey, so a missing name yields
    /// null.
    /// </summary>
    private string m_currItemIndexName = string.Empty;

    public QuestToolLoadPanel m_loadPanel = null;
    public QuestToolAddPanel m_addPanel = null;
    public QuestScript m_copyData = null;

    // 정보 UI 통합
    public QuestToolQuestInfo m_questInfo = null;
    public QuestToolClearRewardInfo m_questClearRewardInfo = null;

    public static QuestToolScene Instance
    {
        get { return instance; }
    }

    override public void Awake()
    {
        base.Awake();

        instance = this;

        // 리소스 매니저
        ResourceManager.Instance.LoadAllPrefab();

        // 인덱스 풀 생성
        for (int i = 1; i < 50000; ++i)
        {
            // Fills indices 1 to 49999, and Start then removes those taken by loaded quests.
            m_indexPool.Add(i);
        }
    }

    private void Start()
    {
        // 기본 퀘스트 리스트 로드
        Dictionary<int, QuestScript>.Enumerator questIter = ScriptManager.Instance.GetQuestScriptList().GetEnumerator();
        while (questIter.MoveNext())
        {
            QuestScript questData = questIter.Current.Value;
            QuestScript data = new QuestScript();
            // After this assignment, data is the script manager's own record, so the display name
            // written next lands on that shared object.
            data = questData;

            // The display name comes from the text table under the quest's index name.
            data._questName = ScriptManager.Instance.GetText(questData._questIndexName);

            m_questList.Add(data._questIndexName, data);
            m_indexPool.Remove(data._questIndex);
        }

        // 리셋 시켜주기
        Reset();
    }

    // 버튼
    private void LoadButton()
    {
        if (m_questList.Count == 0)
        {
            return;
        }

        // Clearing the selection before the panel opens keeps a later save from writing the blank
        // widgets into the previous quest.
        m_currItemIndexName = string.Empty;
        Reset();

        m_loadPanel.OpenPanel();
    }

    public void SaveButton()
    {
        QuestScript currData = GetCurrData();
        if (currData != null)
        {
            // Unsaved widget edits go into the selected quest before the file is written.
            SetData(currData);
        }

        TextAsset textAsset = Resources.Load("GameData/QuestScriptList") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(textAsset.text);

        // The shipped asset supplies the ROOT node, and RemoveAll wipes its content before each
        // quest is written again in index-name order.
        XmlNode root = doc.SelectSingleNode("ROOT");
        root.RemoveAll();

        SortedDictionary<string, QuestScript>.Enumerator mapIter = m_questList.GetEnumerator();
        while (mapIter.MoveNext())
        {
            QuestScript questScript = mapIter.Current.Value;

            XmlElement element = doc.CreateElement("Quest");

            // 인덱스
            element.SetAttribute("QuestIndex", questScript._questIndex.ToString());
            element.SetAttribute("QuestIndexName", questScript._questIndexName.ToString());

            // Type and the three flags use ToString, so enums appear as names and bools as True or
            // False.
            element.SetAttribute("Type", questScript._type.ToString());
            element.SetAttribute("StartQuest", questScript._startQuest.ToString());
            element.SetAttribute("EnableReplay", questScript._enableReplay.ToString());
            element.SetAttribute("DirectProcess", questScript._directProcess.ToString());

            // A ClearReward child is added only when the reward has at least one item.
            if (questScript._clearReward._itemList.Count != 0)
            {
                SaveClearRewardData(ref doc, ref element, ref questScript._clearReward);
            }

            root.AppendChild(element);
        }

        doc.Save("Assets/Resources/GameData/QuestScriptList.xml");
    }

    //--------------------------------------------------
    // 보상 정보 저장
    //--------------------------------------------------
    private void SaveClearRewardData(ref XmlDocument doc, ref XmlElement parentElement, ref RewardAssets asset)
    {
        // Adds one ItemList child per reward entry: the dictionary key becomes ItemIndex and the
        // entry's _num becomes ItemNum. For example, key 1001 with _num 3 gives ItemIndex="1001"
        // and ItemNum="3".
        XmlElement element = doc.CreateElement("ClearReward");

        Dictionary<int, ItemAssets>.Enumerator iter = asset._itemList.GetEnumerator();
        while (iter.MoveNext())
        {
            XmlElement subElement = doc.CreateElement("ItemList");
            subElement.SetAttribute("ItemIndex", iter.Current.Key.ToString());
            subElement.SetAttribute("ItemNum", iter.Current.Value._num.ToString());

            element.AppendChild(subElement);
        }

        parentElement.AppendChild(element);
    }

    //--------------------------------------------------
    // 지금 선택한 아이템 제거
    //--------------------------------------------------
    public void RemoveButton()
    {
        // Does nothing without a selection. The removed quest's index stays out of the pool.
        if (m_questList.ContainsKey(m_currItemIndexName) == false)
        {
            return;
        }

        m_questList.Remove(m_currItemIndexName);

        m_currItemIndexName = string.Empty;
        Reset();
    }

    //--------------------------------------------------
    // 지금 선택한 아이템 정보 복사
    //--------------------------------------------------
    public void CopyButton()
    {
        QuestScript currData = GetCurrData();
        if (currData == null)
        {
            return;
        }

        // Kept as a reference until the next AddData passes it to CopyData and clears it.
        m_copyData = currData;

        AddButton();
    }

    //--------------------------------------------------
    // 아이템 추가
    //--------------------------------------------------
    void AddButton()
    {
        m_currItemIndexName = string.Empty;
        Reset();

        m_addPanel.OpenPanel();
    }

    //--------------------------------------------------
    // 아이템 리스트에서 선택
    //--------------------------------------------------
    public void SelectData(string itemIndexName)
    {
        if (m_questList.ContainsKey(itemIndexName) == false)
        {
            return;
        }

        QuestScript data = m_questList[itemIndexName];
        m_currItemIndexName = data._questIndexName;

        ShowData(data);
    }

    //--------------------------------------------------
    // 아이템 정보 추가
    //--------------------------------------------------
    public void AddData(int questIndex, string questIndexName)
    {
        // 현재는 추가된 아이템으로
        m_currItemIndexName = questIndexName;

        QuestScript data = new QuestScript();
        // Defaults come first, then any pending copy, then the new index and names, so a copy
        // never keeps its source's identity.
        data.Reset();

        if (m_copyData != null)
        {
            data.CopyData(m_copyData);
            m_copyData = null;
        }

        data._questIndex = questIndex;
        data._questIndexName = questIndexName;
        data._questName = ScriptManager.Instance.GetText(questIndexName);

        // The add panel rejects any name GetToolData already finds, so Add here receives a fresh
        // key.
        m_questList.Add(questIndexName, data);
        ShowData(data);
    }

    //--------------------------------------------------
    // 입력된 정보 저장
    //--------------------------------------------------
    public void SaveData()
    {
        // Writes the widgets into the selected quest, or does nothing when none is selected.
        QuestScript currData = Instance.GetCurrData();
        if (currData == null)
        {
            return;
        }

        SetData(currData);
    }

    //--------------------------------------------------
    // 인덱스 생성
    //--------------------------------------------------
    public int GenerateIndex()
    {
        // Hands out the lowest free index first. An empty pool makes the list index throw.
        int index = m_indexPool[0];
        m_indexPool.RemoveAt(0);
        return index;
    }

    //--------------------------------------------------
    // 선택되어있는 툴 아이템 정보
    //--------------------------------------------------
    public QuestScript GetCurrData()
    {
        if (m_questList.ContainsKey(m_currItemIndexName) == false)
        {
            return null;
        }

        return m_questList[m_currItemIndexName];
    }

    //--------------------------------------------------
    // 특정 툴 아이템 정보
    //--------------------------------------------------
    public QuestScript GetToolData(string key)
    {
        if (m_questList.ContainsKey(key) == false)
        {
            return null;
        }

        return m_questList[key];
    }

    //--------------------------------------------------
    // 정보 표시, 수정
    //--------------------------------------------------
    public void ShowData(QuestScript data)
    {
        m_questInfo.ShowData(ref data);
        // The reward panel gets the record's _clearReward by ref, so it works on that field of the
        // same record.
        m_questClearRewardInfo.ShowData(ref data._clearReward);
    }

    public void SetData(QuestScript data)
    {
        m_questInfo.SetData(ref data);
        m_questClearRewardInfo.SetData(ref data._clearReward);
    }

    public void Reset()
    {
        m_questInfo.Reset();
        m_questClearRewardInfo.Reset();
    }

    //--------------------------------------------------
    // 퀘스트 리스트 반환
    //--------------------------------------------------
    public SortedDictionary<string, QuestScript> GetDataList()
    {
        // Returns the live dictionary rather than a copy.
        return m_questList;
    }
}
