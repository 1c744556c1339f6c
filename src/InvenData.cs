/*
 * Keeps the inventory both in Util binary storage, as an InvenList of item indices with one
 * InvenItemData_ record each plus slot counts, and in two in-memory maps, by index and by item
 * type, that count and ownership queries read. FirstSettingAfterPlay must run first: it rebuilds
 * the maps from storage and looks up common currency indices by name. AddItem and UseItem change
 * storage and both maps together, mark gained items as new, and broadcast GainItem or UseItem
 * events; both return at once during a replay quest. GoogleSaveData and GoogleLoadData move the
 * same data through an Inven XML element.
 */
using System.Collections.Generic;
using System;
using System.Xml;

public class InvenData
{
    /// <summary>
    /// Item indices gained through AddItem since the last ResetNewItem, without duplicates;
    /// IsNewItem checks it.
    /// </summary>
    private List<int> m_newItem = new List<int>();
    /// <summary>
    /// In-memory copy of the stored records, keyed by item index; count queries read only this map.
    /// </summary>
    private Dictionary<int, InvenSaveData> m_invenList = new Dictionary<int, InvenSaveData>();
    /// <summary>
    /// Item type to held indices; a type whose list empties is removed, so
    /// GetInvenListInfoByItemType returns null rather than an empty list.
    /// </summary>
    private Dictionary<ItemType, List<int>> m_invenListByITemType = new Dictionary<ItemType, List<int>>();

    // 자주 쓰는 재화는 아예 변수로 기억해 놓자.
    public int m_goldIndex = 0;
    /// <summary>
    /// These currency indices stay 0 until FirstSettingAfterPlay looks each one up by item name.
    /// </summary>
    public int m_soulIndex = 0;
    public int m_actionPointIndex = 0;
	private int m_crystalIndex = 0;
    private int m_trainingTokenIndex = 0;
    private int m_cleanupTokenIndex = 0;
    private int m_cleanupTicket = 0;
    public int m_actionPointPotionIndex = 0;
    public int m_skillStoneIndex = 0;

    public void FirstSettingAfterPlay()
    {
        // The base slot count is raised to at least 50 and never lowered here: stored 38 becomes
        // 50, while 62 stays 62.
        if (LoadInvenNum() < 50)
        {
            SaveInvenNum(50);
        }

        // 우선 인벤토리 리스트 비우고
        m_invenList.Clear();

        // Records are rebuilt from the stored list because the map was just cleared; the type map
        // is not cleared here, and AddInvenByItemType skips indices it already holds.
        List<int> invenList = LoadInvenList();

        // 모든 인벤 아이템을 불러온다. (최초 동기화 과정에서 저장된 데이터를 가지고 돌아가야 한다.)
        for (int i = invenList.Count - 1; i >= 0; i--)
        {
            // Walking backwards lets RemoveAt drop an index whose record fails to load without
            // skipping the next entry; the trimmed list is saved after the loop.
            InvenSaveData saveData = LoadInvenData(invenList[i]);
            if (saveData == null)
            {
                // 데이터 로드 실패가 생기면 리스트에서도 삭제한다.
                invenList.RemoveAt(i);
                continue;
            }
            // 리스트에 인벤 아이템 정보를 저장한다.
            m_invenList.Add(saveData.itemIndex, saveData);
            // Items with no item script are kept in the index map but left out of the type map.
            AddInvenByItemType(saveData.itemIndex);
        }

        // 리스트를 다시 저장한다.
        SaveInvenList(invenList);

        m_goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
        m_soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");
        m_actionPointIndex = Util.ChangeFromItemNameToItemIndex("ActionPoint");
		m_crystalIndex = Util.ChangeFromItemNameToItemIndex("Crystal");
        m_trainingTokenIndex = Util.ChangeFromItemNameToItemIndex("TrainingToken");
        m_cleanupTokenIndex = Util.ChangeFromItemNameToItemIndex("CleanupToken");
        m_cleanupTicket = Util.ChangeFromItemNameToItemIndex("CleanupTicket");
        m_actionPointPotionIndex = Util.ChangeFromItemNameToItemIndex("ActionPointPotion");
        m_skillStoneIndex = Util.ChangeFromItemNameToItemIndex("SkillStone");
    }

    // Google //

    public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
    {
        // Writes an Inven element carrying the slot counts as Num and ExpansonNum, spelled as
        // GoogleLoadData expects, and one Item child per stored index.
        XmlElement invenNode = doc.CreateElement("Inven");

        // 일단 현재 기본 인벤 갯수 값부터 넣고
        {
            int invenNum = LoadInvenNum();
            invenNode.SetAttribute("Num", invenNum.ToString());
            int expansionNum = LoadExpansionInvenNum();
            invenNode.SetAttribute("ExpansonNum", expansionNum.ToString());
        }

        // 인벤 아이템 리스트를 가지고 와서
        List<int> invenList = LoadInvenList();
        for (int i = 0; i < invenList.Count; ++i)
        {
            // 각각의 인벤 아이템 정보를 가지고 오면서
            InvenSaveData saveData = LoadInvenData(invenList[i]);

            // 인벤 아이템 노드를 생성해 준다.
            XmlElement itemNode = doc.CreateElement("Item");

            // 인벤 아이템 인덱스 정보를 저장한다.
            itemNode.SetAttribute("Index", invenList[i].ToString());
            // 인벤 아이템 갯수를 저장한다.
            itemNode.SetAttribute("Num", saveData.num.ToString());

            // 인벤 아이템 정보로 생성한 노드를 인벤템 리스트 노드에 추가해 놓는다.
            invenNode.AppendChild(itemNode);
        }

        // 인벤 아이템 리스트 노드를 전체 리스트에 추가해 놓는다.
        rootNode.AppendChild(invenNode);
    }

    public void GoogleLoadData(XmlNode rootNode)
    {
        // Both maps, every stored item record and the list are wiped before reading; with no Inven
        // node the inventory stays empty, while InvenNum and ExpansionInvenNum keep their stored
        // values because they are never deleted.
        m_invenList.Clear();
        m_invenListByITemType.Clear();

        // 기존 리스트를 불러오고
        List<int> invenList = LoadInvenList();

        // 해당 리스트의 아이템들을 다 지운다.
        for (int i = 0; i < invenList.Count; ++i)
        {
            Util.DeleteBinaryFormat("InvenItemData_" + invenList[i]);
        }
        // 인벤 리스트도 지우고
        Util.DeleteBinaryFormat("InvenList");

        // 리스트 다시 만들어서 갱신해 놓자.
        invenList = LoadInvenList();

        XmlNode invenNode = rootNode.SelectSingleNode("Inven");
        if (invenNode == null)
        {
            // 'null'이라는 것은 '기본값'이라고 생각하면 된다.

            return;
        }

        // 일단 인벤 아이템 갯수부터 세팅해 준다.
        foreach (XmlAttribute attr in invenNode.Attributes)
        {
            switch (attr.Name)
            {
            case "Num":
                // Num is restored as given, without the 50-slot floor that FirstSettingAfterPlay
                // applies.
                SaveInvenNum(int.Parse(attr.Value));
                break;
            case "ExpansonNum":
                SaveExpansionNum(int.Parse(attr.Value));
                break;
            default:
                UnityEngine.Debug.LogError("No Name!!!");
                break;
            }
        }

        // Each Item child becomes a new record saved to storage, the list and both maps; a
        // repeated Index makes Dictionary.Add throw on the second one.
        for (int i = 0; i < invenNode.ChildNodes.Count; ++i)
        {
            XmlNode itemNode = invenNode.ChildNodes[i];

            // 인벤토리 아이템 정보는 새로 만들어 줍니다.
            InvenSaveData saveData = new InvenSaveData();

            foreach (XmlAttribute attr in itemNode.Attributes)
            {
                switch (attr.Name)
                {
                case "Index":
                    saveData.itemIndex = int.Parse(attr.Value);
                    break;
                case "Num":
                    saveData.num = int.Parse(attr.Value);
                    break;
                default:
                    UnityEngine.Debug.LogError("No Name!!!");
                    break;
                }
            }

            // 실제 인벤 아이템 세이브 데이터를 저장해 준다.
            SaveInvenData(saveData);
            invenList.Add(saveData.itemIndex);
            m_invenList.Add(saveData.itemIndex, saveData);
            AddInvenByItemType(saveData.itemIndex);
        }

        // 인벤 아이템 리스트 저장을 최종적으로 해준다.
        SaveInvenList(invenList);
    }
    
    // Save //

    public void SaveInvenList(List<int> invenList)
    {
        Util.SaveBinaryFormat("InvenList", invenList);
    }

    public List<int> LoadInvenList()
    {
        object data = Util.LoadBinaryFormat("InvenList");

        if (data == null)
        {
            List<int> newList = new List<int>();
            SaveInvenList(newList);
            return newList;
        }

        return (List<int>)data;
    }

    public void SaveInvenData(InvenSaveData saveData)
    {
        Util.SaveBinaryFormat(string.Format("InvenItemData_{0}", saveData.itemIndex), saveData);
    }
    public InvenSaveData LoadInvenData(int itemIndex)
    {
        object data = Util.LoadBinaryFormat(string.Format("InvenItemData_{0}", itemIndex));

        if (data == null)
        {
            return null;
        }

        return (InvenSaveData)data;
    }

    public void DeleteInvenData(int itemIndex)
    {
        Util.DeleteBinaryFormat(string.Format("InvenItemData_{0}", itemIndex));
    }

    public void SaveInvenNum(int invenNum)
    {
        Util.SaveBinaryFormat("InvenNum", invenNum);
    }
    public int LoadInvenNum()
    {
        object data = Util.LoadBinaryFormat("InvenNum");
        // Unset counts read as 0; FirstSettingAfterPlay then raises the base count to 50.
        return (data == null) ? 0 : (int)data;
    }

    public void SaveExpansionNum(int invenNum)
    {
        Util.SaveBinaryFormat("ExpansionInvenNum", invenNum);
    }

    public int LoadExpansionInvenNum()
    {
        object data = Util.LoadBinaryFormat("ExpansionInvenNum");
        return (data == null) ? 0 : (int)data;
    }

    // Public Function //

    public void AddInvenNum()
    {
        // One expansion adds 12 base slots and one to the expansion counter: 50 slots with 0
        // expansions become 62 with 1.
        int expansionNum = LoadExpansionInvenNum();
        ++expansionNum;
        SaveExpansionNum(expansionNum);

        int invenNum = LoadInvenNum();
        invenNum += 12;
        SaveInvenNum(invenNum);
    }

    public Dictionary<int, InvenSaveData> GetInvenList()
    {
        // Returns the live map, so callers that change it change the inventory state directly.
        return m_invenList;
    }

    public List<int> GetInvenListInfoByItemType(ItemType itemType)
    {
        if (!m_invenListByITemType.ContainsKey(itemType))
        {
            return null;
        }

        return m_invenListByITemType[itemType];
    }

    public InvenSaveData GetInvenInfoByItemIndex(int itemIndex)
    {
        if (!m_invenList.ContainsKey(itemIndex))
        {
            return null;
        }
        
        return m_invenList[itemIndex];
    }

    public int GetNumItem(int itemIndex)
    {
        // Absent items read as 0, which every currency property below relies on.
        if (!m_invenList.ContainsKey(itemIndex))
        {
            return 0;
        }

        return m_invenList[itemIndex].num;
    }

    /// <summary>
    /// Adds num to an item, creating its record when the stored list lacks the index; the stored
    /// list, not the map, decides which path runs.
    /// </summary>
    public void AddItem(int itemIndex, int num)
    {
        if (QuestManager.Instance && QuestManager.Instance.replayQuest)       // 리플레이 퀘스트중에는 아무것도 안바뀌도록
        {
            return;
        }
        List<int> invenList = LoadInvenList();
        if (invenList.Contains(itemIndex))
        {
            InvenSaveData saveData = LoadInvenData(itemIndex);
            // At or above 2,100,000,000 the add is dropped with no achievement or event; below
            // that no cap applies, so 2,099,999,990 plus 100 gives 2,100,000,090.
            if (saveData.num >= 2100000000)
            {
                return;
            }
            saveData.num += num;
            SaveInvenData(saveData);
            m_invenList[itemIndex] = saveData;
        }
        else
        {
            AddNewItem(itemIndex, num);
        }
        // Every add that gets this far marks the item new and credits the achievement with num,
        // then broadcasts GainItem with no parameters.
        if (!m_newItem.Contains(itemIndex))
        {
            m_newItem.Add(itemIndex);
        }
        UserInfo.Instance.achivementData.AddAcquireItem(itemIndex, num);

        object[] paramList = new object[] { };
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.GainItem, paramList);
    }

    /// <summary>
    /// Saves the record before appending its index to the stored list, then fills both maps;
    /// Dictionary.Add throws if the index is already in the map.
    /// </summary>
    private void AddNewItem(int itemIndex, int num)
    {
        InvenSaveData saveData = new InvenSaveData();
        saveData.itemIndex = itemIndex;
        saveData.num = num;

        SaveInvenData(saveData);
        List<int> invenList = LoadInvenList();
        invenList.Add(itemIndex);
        SaveInvenList(invenList);

        m_invenList.Add(itemIndex, saveData);

        AddInvenByItemType(itemIndex);
    }

    /// <summary>
    /// Item type comes from the item script; indices without a script are skipped and duplicates
    /// are not added.
    /// </summary>
    private void AddInvenByItemType(int itemIndex)
    {
        ItemScript itemScript = ScriptManager.Instance.GetItemScript(itemIndex);

        if (itemScript == null)
        {
            return;
        }

        if (!m_invenListByITemType.ContainsKey(itemScript._itemType))
        {
            List<int> itemList = new List<int>();
            m_invenListByITemType.Add(itemScript._itemType, itemList);
        }

        if (!m_invenListByITemType[itemScript._itemType].Contains(itemIndex))
        {
            m_invenListByITemType[itemScript._itemType].Add(itemIndex);
        }
    }

    public void AddItem(RewardAssets assets)
    {
        if (QuestManager.Instance && QuestManager.Instance.replayQuest)       // 리플레이 퀘스트중에는 아무것도 안바뀌도록
        {
            return;
        }
        // Each reward entry goes through AddItem, so each sends its own GainItem event.
        foreach (KeyValuePair<int, ItemAssets> assetPair in assets._itemList)
        {
            ItemAssets asset = assetPair.Value;
            AddItem(asset._itemIndex, asset._num);
        }
    }

    /// <summary>
    /// Callers pass the amount to spend: it is taken from the count, e.g. 10 with num 3 gives 7.
    /// </summary>
    public void UseItem(int itemIndex, int num)
    {
        if (QuestManager.Instance && QuestManager.Instance.replayQuest)       // 리플레이 퀘스트중에는 아무것도 안바뀌도록
        {
            return;
        }
        // A zero amount returns before any storage access or event.
        if (num == 0)
        {
            return;
        }

        // The record is read from storage; an index with no stored record is ignored with no event
        // sent.
        InvenSaveData saveData = LoadInvenData(itemIndex);
        if (saveData == null)
        {
            return;
        }

        ItemScript itemScript = ScriptManager.Instance.GetItemScript(itemIndex);

        // Only an exact 0 result can delete the record; any other result, below zero included, is
        // saved as is.
        saveData.num -= num;
        UserInfo.Instance.playerData.UseItem(itemIndex, num);

        // Deletion also needs no AutoTestManager and an item not flagged _dontRemove; such items
        // keep a record at 0.
        if (AutoTestManager.Instance == null && saveData.num == 0 && !itemScript._dontRemove)
        {
            RemoveInvenByItemType(itemIndex);

            // 0개가 되었을 경우 삭제해 준다
            m_invenList.Remove(itemIndex);
            DeleteInvenData(itemIndex);
            List<int> invenList = LoadInvenList();
            invenList.Remove(itemIndex);
            SaveInvenList(invenList);
        }
        else
        {
            SaveInvenData(saveData);
            m_invenList[itemIndex] = saveData;
        }

        object[] paramList = new object[] { itemIndex };
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.UseItem, paramList);
    }

    private void RemoveInvenByItemType(int itemIndex)
    {
        ItemScript itemScript = ScriptManager.Instance.GetItemScript(itemIndex);

        if (itemScript == null)
        {
            return;
        }

        // Drops the type's key once its list is empty, which makes type lookups return null.
        m_invenListByITemType[itemScript._itemType].Remove(itemIndex);

        if (m_invenListByITemType[itemScript._itemType].Count == 0)
        {
            m_invenListByITemType.Remove(itemScript._itemType);
        }
    }

    /// <summary>
    /// True when the item is held with at least num: a count of 5 passes for 5 and fails for 6.
    /// </summary>
    public bool IsHaveItem(int itemIndex, int num)
    {
        if (!m_invenList.ContainsKey(itemIndex)) // 인덱스가 없으면 비유를 맞출 수 없으니까..
        {
            return false;
        }

        if (m_invenList[itemIndex].num < num) // 개수가 부족하면 사줄 수 없다..
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sums counts over every held index of the type, so the amount may be spread across several
    /// items: 3 and 4 of one type satisfy 7.
    /// </summary>
    public bool IsHaveItem(ItemType type, int num)
    {
        if (!m_invenListByITemType.ContainsKey(type))
        {
            return false;
        }

        int invenItemNum = 0;

        for (int i = 0; i < m_invenListByITemType[type].Count; ++i)
        {
            InvenSaveData saveData = m_invenList[m_invenListByITemType[type][i]];

            invenItemNum += saveData.num;
        }

        if (invenItemNum < num) // 개수가 부족하면 사줄 수 없다..
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each entry is checked on its own; an empty reward list returns true.
    /// </summary>
    public bool IsHaveItem(RewardAssets assets)
    {
        foreach (KeyValuePair<int, ItemAssets> assetPair in assets._itemList)
        {
            ItemAssets asset = assetPair.Value;
            if (!IsHaveItem(asset._itemIndex, asset._num))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// When action points are full only a popup shows and no potion is used; otherwise leftover
    /// points are sold for gold at the item price, then the value is refilled to the max and one
    /// potion is spent.
    /// </summary>
    public void RecoveryActionPoint()
    {
        if (UserInfo.Instance.playerData.IsMaxActionPoint())
        {
            PopupInfo.Instance.SetTextIndex("FullActionPoint");
            return;
        }

        SoundManager.Instance.PlayActionSound("LevelUp");

        // 남아 있는 행동력은 골드로 반환
        int puyaNum = UserInfo.Instance.invenData.actionPoint;
        if (puyaNum > 0)
        {
            ItemScript actionPoint = ScriptManager.Instance.GetItemScript(UserInfo.Instance.invenData.m_actionPointIndex);
            // For example, 7 leftover points at price 10 give 70 gold.
            int sum = actionPoint._price * puyaNum;
            PopupInfo.Instance.SetTextIndexArgument("AutoSellRemainActionPoint", new object[] { puyaNum, sum });
            UserInfo.Instance.invenData.ChangeGold(sum);
        }

        RefillActionPoint();

        UserInfo.Instance.invenData.UseItem(m_actionPointPotionIndex, 1);
    }

    /// <summary>
    /// Items flagged _dontRemove and items already held never need a new slot; anything else fits
    /// only while distinct held items plus runes stay below the base slot count: 50 slots with 40
    /// items and 9 runes pass, with 10 runes they fail.
    /// </summary>
    public bool IsEnableGainItem(int itemIndex)
    {
        ItemScript itemScript = ScriptManager.Instance.GetItemScript(itemIndex);

        if (itemScript != null)
        {
            if (itemScript._dontRemove)
            {
                return true;
            }

            // 이미 가지고 있는 아이템이고 일반 제거 아이템이면 여분 가능
            if (IsHaveItem(itemIndex, 1))
            {
                return true;
            }
        }

        int invenMaxNum = UserInfo.Instance.invenData.LoadInvenNum();
        int runeNum = UserInfo.Instance.enhanceRuneData.GetTotalNum();
        int invenNum = m_invenList.Count;
        if (invenNum + runeNum >= invenMaxNum)
        {
            return false;
        }

        return true;
    }

    public int GetTotalNum()
    {
        return m_invenList.Count;
    }

    /// <summary>
    /// The sign picks the path: 30 adds 30 gold, -30 spends 30 through UseItem, 0 does nothing.
    /// </summary>
    public void ChangeGold(int value)
    {
        if (value == 0)
        {
            return;
        }
        if (value > 0)
        {
            AddItem(m_goldIndex, value);
        }
        else
        {
            UseItem(m_goldIndex, -value);
        }
    }

    // 개별 조회가 필요한 경우들 //
    public int gold
    {
        get { return GetNumItem(m_goldIndex); }
    }

    public void ChangeSoul(int value)
    {
        if (value == 0)
        {
            return;
        }
        if (value > 0)
        {
            AddItem(m_soulIndex, value);
        }
        else
        {
            UseItem(m_soulIndex, -value);
        }
    }

    public int soul
    {
        get { return GetNumItem(m_soulIndex); }
    }

    public void ChangeActionPoint(int value)
    {
        if (value == 0)
        {
            return;
        }
        if (value > 0)
        {
            AddItem(m_actionPointIndex, value);
        }
        else
        {
            UseItem(m_actionPointIndex, -value);
        }
    }

    /// <summary>
    /// Sets the count to the max rather than adding; without a record AddItem creates it, while the
    /// direct path skips the new-item mark and the GainItem event.
    /// </summary>
    public void RefillActionPoint()
    {
        InvenSaveData saveData = LoadInvenData(m_actionPointIndex);
        if (saveData == null)
        {
            AddItem(m_actionPointIndex, UserInfo.Instance.playerData.maxActionPoint);
            return;
        }
        saveData.num = UserInfo.Instance.playerData.maxActionPoint;
        SaveInvenData(saveData);
        m_invenList[m_actionPointIndex] = saveData;
    }

    public int actionPoint
    {
        get { return GetNumItem(m_actionPointIndex); }
    }

    public void ChangeCrystal(int value)
    {
		if (value == 0)
		{
			return;
		}
        if (value > 0)
        {
            AddItem(m_crystalIndex, value);
        }
        else
        {
            UseItem(m_crystalIndex, -value);
        }
    }
	public int crystal
    {
        get
        {
            return GetNumItem(m_crystalIndex);
        }
    }

    public int trainingToken
    {
        get { return GetNumItem(m_trainingTokenIndex); }
    }

    public int cleanUpToken
    {
        get { return GetNumItem(m_cleanupTokenIndex); }
    }

    public int cleanUpTicket
    {
        get { return GetNumItem(m_cleanupTicket); }
    }

    public int actionPointPotion
    {
        get { return GetNumItem(m_actionPointPotionIndex); }
    }

    public int skillStone
    {
        get { return GetNumItem(m_skillStoneIndex); }
    }

    public bool IsNewItem(int itemIndex)
    {
        if (m_newItem.Contains(itemIndex))
        {
            return true;
        }
        return false;
    }

    public void ResetNewItem()
    {
        m_newItem.Clear();
    }
}
