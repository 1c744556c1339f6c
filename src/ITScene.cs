/*
 * Holds the item editor's working list of item records keyed by index name, the current selection,
 * and a pool of unused numeric indices. Awake registers the singleton and fills the pool. Start
 * loads the item scripts, then generates skill book and soul stone items for any that are missing.
 * The load, add, copy, remove and save buttons change the selection and the list, while the info
 * panel shows and edits the selected record. SaveButton writes the whole list back to the item
 * XML, ITLoadPanel reads the list and calls SelectData, and AddData takes the index and name for a
 * new item.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class ITScene : FFMonoBehaviour
{
    private static ITScene instance;

    /// <summary>
    /// Sorted by index name, which sets both the load panel's source order and the element order in
    /// the saved XML.
    /// </summary>
    private SortedDictionary<string, ItemScript> m_itemList = new SortedDictionary<string, ItemScript>();
    /// <summary>
    /// Holds the free indices in ascending order, and GenerateIndex hands out the lowest one still
    /// present.
    /// </summary>
    private List<int> m_itemIndexPool = new List<int>();

    public ITItemInfo m_itemInfo = null;
    /// <summary>
    /// An empty string means nothing is selected. Every lookup goes through ContainsKey, so an
    /// empty or stale name simply finds nothing.
    /// </summary>
    private string m_currItemIndexName = string.Empty;

    /// <summary>
    /// Set by CopyButton and kept until the next AddData consumes it and clears it.
    /// </summary>
    public ItemScript m_copyData = null;

    public ITAddPanel m_addPanel = null;
    public ITLoadPanel m_loadPanel = null;

    public static ITScene Instance
    {
        get { return instance; }
    }

    override public void Awake()
    {
        base.Awake();

        // Set in Awake so other components can reach the scene through Instance once Awake has
        // run.
        instance = this;

        // 리소스 매니저
        ResourceManager.Instance.LoadAllPrefab();

        // 인덱스 풀 생성
        for (int i = 1; i < 50000; ++i)
        {
            // Fills indices 1 to 49999, so zero is never issued. SaveButton treats a zero
            // _nextGradeItem or _skillIndex as unset.
            m_itemIndexPool.Add(i);
        }
    }

    private void Start()
    {
        // 기본 아이템 리스트 로드
        Dictionary<int, ItemScript>.Enumerator itemIter = ScriptManager.Instance.GetItemScriptList().GetEnumerator();
        while (itemIter.MoveNext())
        {
            ItemScript itemData = itemIter.Current.Value;
            ItemScript data = new ItemScript();
            // After this assignment, data is the script manager's own record, so edits made in the
            // tool change that shared object.
            data = itemData;
            m_itemList.Add(data._itemIndexName, data);
            // Loaded indices leave the pool before any GenerateIndex call below, so generated
            // items never reuse them.
            m_itemIndexPool.Remove(data._itemIndex);
        }

        // 스킬 아이템 생성
        Dictionary<int, SkillScript>.Enumerator skillIter = ScriptManager.Instance.GetSkillScriptList().GetEnumerator();
        while (skillIter.MoveNext())
        {
            SkillScript skillData = skillIter.Current.Value;
            // Only learnable skills get a book item, keyed by the skill's index name. An entry
            // already loaded under that name is kept as it is.
            if (skillData._enableLearn == false)
            {
                continue;
            }

            string skillItemName = string.Format("{0}", skillData._skillIndexName);
            if (m_itemList.ContainsKey(skillItemName) == true)
            {
                continue;
            }

            ItemScript addItem = new ItemScript();
            // Skill books are created before the soul stones, so they take the lower free indices.
            addItem._itemIndex = GenerateIndex();
            addItem._itemIndexName = skillItemName;
            addItem._itemName = string.Format(ScriptManager.Instance.GetText("SkillBookExplain"), skillData._skillName);

            string skillName = ScriptManager.Instance.GetText(string.Format("{0}", skillData._skillType));
            addItem._explain = string.Format(ScriptManager.Instance.GetText("SkillBookExplain"), skillName, skillData._skillName);

            addItem._enableSell = true;
            addItem._dropType = ItemDropType.Grade4;
            addItem._itemType = ItemType.SkillBook;

            addItem._price = 3000;
            addItem._skillIndex = skillData._skillIndex;

            // The icon name is the skill type followed by "Book".
            addItem._icon = string.Format("{0}Book", skillData._skillType);
            m_itemList.Add(addItem._itemIndexName, addItem);
        }

        // 소울스톤 생성
        string soulStoneName = ScriptManager.Instance.GetText("SoulStone");
        string soulStoneExplain = ScriptManager.Instance.GetText("SoulStoneExplain");

        string highSoulStoneName = ScriptManager.Instance.GetText("HighSoulStone");
        string highSoulStoneExplain = ScriptManager.Instance.GetText("HighSoulStoneExplain");

        string uniqueSoulStoneName = ScriptManager.Instance.GetText("UniqueSoulStone");
        string uniqueSoulStoneExplain = ScriptManager.Instance.GetText("UniqueSoulStoneExplain");

        string legendSoulStoneName = ScriptManager.Instance.GetText("LegendSoulStone");
        string legendSoulStoneExplain = ScriptManager.Instance.GetText("LegendSoulStoneExplain");

        // 프렌드 소울스톤 ( 봉인이 풀린 상태, 레어 )
        if (m_itemList.ContainsKey("Player_4") == false)
        {
            // Player_4 and Player_5 are fixed keys, created only when missing. Their names and
            // explanations carry a literal "%p" prefix ahead of the grade text.
            ItemScript playerSoulStone = new ItemScript();
            playerSoulStone._itemIndex = GenerateIndex();
            playerSoulStone._itemIndexName = "Player_4";
            playerSoulStone._itemName = string.Format("{0}{1}", "%p", highSoulStoneName);
            playerSoulStone._explain = string.Format("{0}{1}", "%p", highSoulStoneExplain);
            playerSoulStone._enableSell = true;
            playerSoulStone._itemType = ItemType.SoulStone;
            playerSoulStone._price = 2500;
            playerSoulStone._icon = "Player_1";

            m_itemList.Add(playerSoulStone._itemIndexName, playerSoulStone);
        }

        // 프렌드 소울스톤 ( 봉인이 풀린 상태, 유니크 )
        if (m_itemList.ContainsKey("Player_5") == false)
        {
            ItemScript playerSoulStone = new ItemScript();
            playerSoulStone._itemIndex = GenerateIndex();
            playerSoulStone._itemIndexName = "Player_5";
            playerSoulStone._itemName = string.Format("{0}{1}", "%p", uniqueSoulStoneName);
            playerSoulStone._explain = string.Format("{0}{1}", "%p", uniqueSoulStoneExplain);
            playerSoulStone._enableSell = true;
            playerSoulStone._itemType = ItemType.SoulStone;
            playerSoulStone._dropType = ItemDropType.UniqueSoulStone;
            playerSoulStone._price = 5000;
            playerSoulStone._icon = "Player_1";

            m_itemList.Add(playerSoulStone._itemIndexName, playerSoulStone);

            // Player_4 is sure to exist here, either loaded or created above, and its
            // _nextGradeItem now points at Player_5's index.
            ItemScript prevSoulStone = m_itemList["Player_4"];
            prevSoulStone._nextGradeItem = playerSoulStone._itemIndex;
        }

        Dictionary<int, UnitScript>.Enumerator unitIter = ScriptManager.Instance.GetUnitScriptList().GetEnumerator();
        while (unitIter.MoveNext())
        {
            UnitScript unitData = unitIter.Current.Value;
            // Only units flagged for soul stones get them, with one item per grade from _maxGrade
            // through _potentialGrade.
            if (unitData._soulStone == false)
            {
                continue;
            }

            // 기본 소울스톤
            for (int i = 0; i <= unitData._potentialGrade; ++i )
            {
                // Grades below _maxGrade are skipped. For example, a unit with index name Unit,
                // _maxGrade 3 and _potentialGrade 5 yields the keys Unit_3, Unit_4 and Unit_5.
                if (i < unitData._maxGrade)
                {
                    continue;
                }

                string key = string.Format("{0}_{1}", unitData._unitIndexName, i);
                if (m_itemList.ContainsKey(key) == true)
                {
                    continue;
                }

                ItemScript addItem = new ItemScript();
                addItem._itemIndex = GenerateIndex();
                addItem._itemIndexName = key;

                // Grades 3 to 6 each get their own name text, price and drop type. Any other grade
                // keeps a new ItemScript's defaults for these, apart from the fields set after
                // this chain.
                if (i == 3)
                {
                    addItem._itemName = string.Format("{0}{1}", unitData._unitName, soulStoneName);
                    addItem._explain = string.Format("{0}{1}", unitData._unitName, soulStoneExplain);
                    addItem._price = 1200;
                    addItem._dropType = ItemDropType.Grade1;
                }
                else if (i == 4)
                {
                    addItem._itemName = string.Format("{0}{1}", unitData._unitName, highSoulStoneName);
                    addItem._explain = string.Format("{0}{1}", unitData._unitName, highSoulStoneExplain);
                    addItem._price = 3000;
                    addItem._dropType = ItemDropType.HighSoulStone;

                    // The grade i-1 item must already be in the list, loaded or made on the
                    // previous pass, or the indexer throws. In the 3-to-5 example, Unit_3 links to
                    // Unit_4 and Unit_4 links to Unit_5.
                    ItemScript prevSoulStone = m_itemList[string.Format("{0}_{1}", unitData._unitIndexName, i - 1)];
                    prevSoulStone._nextGradeItem = addItem._itemIndex;
                }
                else if (i == 5)
                {
                    addItem._itemName = string.Format("{0}{1}", unitData._unitName, uniqueSoulStoneName);
                    addItem._explain = string.Format("{0}{1}", unitData._unitName, uniqueSoulStoneExplain);
                    addItem._price = 5000;
                    addItem._dropType = ItemDropType.UniqueSoulStone;

                    ItemScript prevSoulStone = m_itemList[string.Format("{0}_{1}", unitData._unitIndexName, i - 1)];
                    prevSoulStone._nextGradeItem = addItem._itemIndex;
                }
                else if (i == 6)
                {
                    addItem._itemName = string.Format("{0}{1}", unitData._unitName, legendSoulStoneName);
                    addItem._explain = string.Format("{0}{1}", unitData._unitName, legendSoulStoneExplain);
                    addItem._price = 10000;
                    addItem._dropType = ItemDropType.LegendSoulStone;

                    ItemScript prevSoulStone = m_itemList[string.Format("{0}_{1}", unitData._unitIndexName, i - 1)];
                    prevSoulStone._nextGradeItem = addItem._itemIndex;
                }

                addItem._enableSell = true;
                addItem._itemType = ItemType.SoulStone;

                // Every grade of a unit uses the same icon name: the unit index name plus "_1".
                addItem._icon = string.Format("{0}_1", unitData._unitIndexName);
                m_itemList.Add(addItem._itemIndexName, addItem);
            }            
        }
    }

    private void LoadButton()
    {
        // With no items there is nothing to list, so the panel is not opened.
        if (m_itemList.Count == 0)
        {
            return;
        }

        // The selection is cleared before the panel opens, so a later save cannot write the
        // blanked widgets into the previous item.
        m_currItemIndexName = string.Empty;
        m_itemInfo.Reset();

        m_loadPanel.OpenPanel();
    }

    public void SaveButton()
    {
        ItemScript currData = GetCurrItemData();
        if (currData != null)
        {
            // The widgets are flushed into the selected item first, so unsaved edits reach the
            // file.
            m_itemInfo.SetData(ref currData);
        }

        // The bundled asset is read only to get a document with its ROOT node. RemoveAll drops
        // that node's children and attributes before every item is written afresh.
        TextAsset textAsset = Resources.Load("GameData/ItemScriptList") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(textAsset.text);

        XmlNode root = doc.SelectSingleNode("ROOT");
        root.RemoveAll();

        SortedDictionary<string, ItemScript>.Enumerator mapIter = m_itemList.GetEnumerator();
        while (mapIter.MoveNext())
        {
            ItemScript itemScript = mapIter.Current.Value;

            XmlElement element = doc.CreateElement("ItemScript");

            // 인덱스
            element.SetAttribute("Index", string.Format("{0}", itemScript._itemIndex));
            element.SetAttribute("IndexName", string.Format("{0}", itemScript._itemIndexName));

            // 팔기 가능 여부
            element.SetAttribute("EnableSell", string.Format("{0}", itemScript._enableSell));

            // 타입
            element.SetAttribute("Type", string.Format("{0}", itemScript._itemType));

            // Optional attributes are written only when they differ from their defaults:
            // DontRemove and EnableUse when true, Icon when not empty, SkillIndex and
            // NextGradeItem when not zero, and ActionType when not None.
            if (itemScript._dontRemove == true)
            {
                element.SetAttribute("DontRemove", string.Format("{0}", itemScript._dontRemove));
            }
            
            element.SetAttribute("DropType", string.Format("{0}", itemScript._dropType));
            element.SetAttribute("Price", string.Format("{0}", itemScript._price));

            if (itemScript._icon != string.Empty)
            {
                element.SetAttribute("Icon", string.Format("{0}", itemScript._icon));
            }

            if (itemScript._skillIndex != 0)
            {
                element.SetAttribute("SkillIndex", string.Format("{0}", itemScript._skillIndex));
            }
            if (itemScript._nextGradeItem != 0)
            {
                element.SetAttribute("NextGradeItem", string.Format("{0}", itemScript._nextGradeItem));
            }

            if (itemScript._enableUse == true)
            {
                element.SetAttribute("EnableUse", string.Format("{0}", itemScript._enableUse));
            }

            if (itemScript._actionType != ItemActionType.None)
            {
                element.SetAttribute("ActionType", string.Format("{0}", itemScript._actionType));
            }

            root.AppendChild(element);
        }

        // The path is relative to the working directory, which in the editor is the project
        // folder, so this overwrites the file under Assets/Resources.
        doc.Save("Assets/Resources/GameData/ItemScriptList.xml");
    }

    //--------------------------------------------------
    // 지금 선택한 아이템 제거
    //--------------------------------------------------
    public void RemoveButton()
    {
        // Does nothing when no item is selected. The removed item's index is not returned to the
        // pool.
        if (m_itemList.ContainsKey(m_currItemIndexName) == false)
        {
            return;
        }

        m_itemList.Remove(m_currItemIndexName);

        m_currItemIndexName = string.Empty;
        m_itemInfo.Reset();
    }

    //--------------------------------------------------
    // 지금 선택한 아이템 정보 복사
    //--------------------------------------------------
    public void CopyButton()
    {
        ItemScript currData = GetCurrItemData();
        if (currData == null)
        {
            return;
        }

        // Only a reference is kept here. AddData later passes it to CopyData on the fresh record.
        m_copyData = currData;
        
        AddButton();
    }

    //--------------------------------------------------
    // 아이템 추가
    //--------------------------------------------------
    void AddButton()
    {
        // Clearing the selection before Reset keeps SaveButton and SaveData from pushing the blank
        // widgets into the item that was selected.
        m_currItemIndexName = string.Empty;
        m_itemInfo.Reset();

        m_addPanel.OpenPanel();
    }

    //--------------------------------------------------
    // 아이템 리스트에서 선택
    //--------------------------------------------------
    public void SelectData(string itemIndexName)
    {
        if (m_itemList.ContainsKey(itemIndexName) == false)
        {
            return;
        }

        ItemScript itemData = m_itemList[itemIndexName];
        // The selection is stored as the record's own index name, which is the key it was found
        // under.
        m_currItemIndexName = itemData._itemIndexName;
        m_itemInfo.ShowData(ref itemData);
    }

    //--------------------------------------------------
    // 아이템 정보 추가
    //--------------------------------------------------
    public void AddData(int itemIndex, string itemIndexName)
    {
        // 현재는 추가된 아이템으로
        m_currItemIndexName = itemIndexName;

        // The record is first given defaults by Reset, then any pending copy source overrides
        // them. The index, index name and display name are set last, so a copy never keeps its
        // source's identity.
        ItemScript itemData = new ItemScript();
        itemData.Reset();

        if (m_copyData != null)
        {
            itemData.CopyData(m_copyData);
            m_copyData = null;
        }

        itemData._itemIndex = itemIndex;
        itemData._itemIndexName = itemIndexName;
        // The display name is looked up as text under the index name.
        itemData._itemName = ScriptManager.Instance.GetText(itemIndexName);

        // The index name must be new, because Add throws on a key that is already in the list.
        m_itemList.Add(itemIndexName, itemData);
        m_itemInfo.ShowData(ref itemData);
    }

    //--------------------------------------------------
    // 인덱스 생성
    //--------------------------------------------------
    public int GenerateIndex()
    {
        // Takes the lowest free index. When the pool is empty, the list index throws.
        int index = m_itemIndexPool[0];
        m_itemIndexPool.RemoveAt(0);
        return index;
    }

    //--------------------------------------------------
    // 선택되어있는 툴 아이템 정보
    //--------------------------------------------------
    public ItemScript GetCurrItemData()
    {
        // Returns null when nothing is selected or when the selected name has been removed.
        if (m_itemList.ContainsKey(m_currItemIndexName) == false)
        {
            return null;
        }

        return m_itemList[m_currItemIndexName];
    }

    //--------------------------------------------------
    // 특정 툴 아이템 정보
    //--------------------------------------------------
    public ItemScript GetItemData(string key)
    {
        if (m_itemList.ContainsKey(key) == false)
        {
            return null;
        }

        return m_itemList[key];
    }

    //--------------------------------------------------
    // 아이템 리스트 반환
    //--------------------------------------------------
    public SortedDictionary<string, ItemScript> GetItemdataList()
    {
        // Returns the live dictionary rather than a copy, so the load panel iterates the scene's
        // own records.
        return m_itemList;
    }
}
