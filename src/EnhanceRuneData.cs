/*
 * Keeps the player's enhance runes both in persistent binary storage and in an in-memory
 * dictionary keyed by slot number, and hands out slot numbers from a pool of 0 to 999. Storage
 * holds one record per slot plus a list of occupied slots; FirstSettingAfterPlay must run before
 * the add and use methods so that the pool and dictionary match that list. Adding pops a free
 * slot, writes the record, appends it to the list and mirrors it in memory, and UseItem undoes
 * each of those steps. The XML methods export all stored runes and rebuild storage from such an
 * export, and two repair passes cap rune levels in storage and in equipped gear.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnhanceRuneData
{
    /// <summary>
    /// Size of the slot pool; slot numbers run from 0 to MAX_ITEM_LIST - 1.
    /// </summary>
    const int                                   MAX_ITEM_LIST = 1000;

    /// <summary>
    /// Free slot numbers in the order they are handed out; the pool starts ascending, and returned
    /// slots go to the end.
    /// </summary>
    List<int>                                   m_arrayIndexPool = new List<int>();
    /// <summary>
    /// In-memory mirror of the stored records, keyed by slot; after FirstSettingAfterPlay it has
    /// the same keys as the stored list.
    /// </summary>
    Dictionary<int, EnhanceRuneSaveData>        m_enhanceRuneList = new Dictionary<int, EnhanceRuneSaveData>();

    public  EnhanceRuneData()
    {
    }

    public  void    FirstSettingAfterPlay()
    {
        // Refills the pool with every slot before the occupied ones are removed below, so slots
        // freed in an earlier session are not lost.
        m_arrayIndexPool.Clear();
        for (int i = 0; i < MAX_ITEM_LIST; ++i)
        {
            m_arrayIndexPool.Add(i);
        }

        List<int> enhanceRuneList = LoadEnhanceRuneList();

        m_enhanceRuneList.Clear();

        // Both repair passes rewrite stored records, so they run before records are loaded into
        // the dictionary, which then holds the capped levels.
        CheckBugRune();

        CheckEquipBugRune();

        // Walks backwards so RemoveAt does not shift entries not yet visited. Example: list [3, 5,
        // 3] with all records present keeps the 3 at position 2, keeps the 5, then drops the
        // duplicate 3 at position 0 and saves [5, 3].
        for (var i = enhanceRuneList.Count - 1; i >= 0; --i)
        {
            EnhanceRuneSaveData data = LoadEnhanceRuneData(enhanceRuneList[i]);

            // A slot that is listed but has no stored record is dropped from the list rather than
            // kept as an empty entry.
            if (data == null)
            {
                enhanceRuneList.RemoveAt(i);
                continue;
            }

            if (m_enhanceRuneList.ContainsKey(enhanceRuneList[i]))
            {
                enhanceRuneList.RemoveAt(i);
                continue;
            }
            // Slots outside 0 to 999 are not in the pool, so Remove leaves the pool unchanged for
            // them.
            m_arrayIndexPool.Remove(enhanceRuneList[i]);
            m_enhanceRuneList.Add(enhanceRuneList[i], data);
        }

        // Persists the list with missing and duplicate slots pruned.
        SaveEnhanceRuneList(enhanceRuneList);
    }
    
    public  void GoogleSaveData(ref System.Xml.XmlDocument doc, ref System.Xml.XmlNode rootNode)
    {
        // One outer Rune element holds a child Rune element for each stored rune.
        System.Xml.XmlElement element = doc.CreateElement("Rune");
        List<int> enhanceRuneList = LoadEnhanceRuneList();
        for (int i = 0; i < enhanceRuneList.Count; ++i)
        {
            EnhanceRuneSaveData data = LoadEnhanceRuneData(enhanceRuneList[i]);
            System.Xml.XmlElement element2 = doc.CreateElement("Rune");
            // Array is the position in the stored list, not the slot number, and the XML load
            // method uses it as the slot, so an export of slots [4, 7] reloads as slots 0 and 1.
            element2.SetAttribute("Array", i.ToString());
            element2.SetAttribute("ItemIndex", data._itemIndex.ToString());
            element2.SetAttribute("ItemGrade", data._itemGrade.ToString());

            // Only non-null status slots are written, each tagged with its position j so that
            // loading puts it back in the same position.
            for (int j = 0; j < data._mainStatus.Length; ++j)
            {
                EnhanceRuneStatusData statusData = data._mainStatus[j];
                
                if (statusData == null)
                    continue;

                System.Xml.XmlElement element3 = doc.CreateElement("Main");
                element3.SetAttribute("Array", j.ToString());
                element3.SetAttribute("Status", statusData._status.ToString());
                element3.SetAttribute("Level", statusData._level.ToString());
                element2.AppendChild(element3);
            }
            // Support
            for (int j = 0; j < data._supportStatus.Length; ++j)
            {
                EnhanceRuneStatusData statusData = data._supportStatus[j];
                
                if (statusData == null)
                    continue;

                System.Xml.XmlElement element3 = doc.CreateElement("Support");
                element3.SetAttribute("Array", j.ToString());
                element3.SetAttribute("Status", statusData._status.ToString());
                element3.SetAttribute("Level", statusData._level.ToString());
                element2.AppendChild(element3);
            }
            element.AppendChild(element2);
        }
        
        rootNode.AppendChild(element);
    }

    public  void    GoogleLoadData(System.Xml.XmlNode rootNode)
    {
        // Resets the pool and dictionary and deletes every stored record and the list itself, so
        // the import replaces what was stored instead of merging with it.
        m_arrayIndexPool.Clear();
        for (int i = 0; i < MAX_ITEM_LIST; ++i)
        {
            m_arrayIndexPool.Add(i);
        }

        m_enhanceRuneList.Clear();

        List<int> enhanceRuneList = LoadEnhanceRuneList();
        for (var i = 0; i < enhanceRuneList.Count; ++i)
        {
            Util.DeleteBinaryFormat(string.Format("EnhanceRuneData_{0}", enhanceRuneList[i]));
        }
        Util.DeleteBinaryFormat("EnhanceRuneList");


        var element = rootNode.SelectSingleNode("Rune");
        // Without a Rune element the method ends with storage and memory empty.
        if (element == null)
            return;
        for (var i = 0; i < element.ChildNodes.Count; ++i)
        {
            var element2 = element.ChildNodes[i];
            EnhanceRuneSaveData data = new EnhanceRuneSaveData();
            int arrayIndex = 0;
            foreach (System.Xml.XmlAttribute attr in element2.Attributes)
            {
                switch (attr.Name)
                {
                    case "Array":
                        arrayIndex = int.Parse(attr.Value);
                        break;
                    case "ItemIndex":
                        data._itemIndex = int.Parse(attr.Value);
                        break;
                    case "ItemGrade":
                        // Enum.Parse accepts either the enum name, which ToString writes on
                        // export, or its numeric value.
                        data._itemGrade = (ItemGrade)(int)System.Enum.Parse(typeof(ItemGrade), attr.Value);
                        break;
                    default:
                        Debug.LogError("No Name!!!");
                        break;
                }
            }

            // Child elements other than Main and Support are skipped without a log entry.
            for (var j = 0; j < element2.ChildNodes.Count; ++j)
            {
                var element3 = element2.ChildNodes[j];
                switch (element3.Name)
                {
                    case "Main":
                        int mainArrayIndex = 0;
                        EnhanceRuneStatusData runeStatus1 = new EnhanceRuneStatusData();
                        foreach (System.Xml.XmlAttribute attr in element3.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "Array":
                                    mainArrayIndex = int.Parse(attr.Value);
                                    break;
                                case "Status":
                                    runeStatus1._status = (EnhanceStatusIndex)(int)System.Enum.Parse(typeof(EnhanceStatusIndex), attr.Value);
                                    break;
                                case "Level":
                                    runeStatus1._level = int.Parse(attr.Value);
                                    break;
                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }
                        // Writes into the status array that EnhanceRuneSaveData creates; an Array
                        // value outside its length throws.
                        data._mainStatus[mainArrayIndex] = runeStatus1;
                        break;

                    case "Support":
                        int supportArrayIndex = 0;
                        EnhanceRuneStatusData runeStatus2 = new EnhanceRuneStatusData();
                        foreach (System.Xml.XmlAttribute attr in element3.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "Array":
                                    supportArrayIndex = int.Parse(attr.Value);
                                    break;
                                case "Status":
                                    runeStatus2._status = (EnhanceStatusIndex)(int)System.Enum.Parse(typeof(EnhanceStatusIndex), attr.Value);
                                    break;
                                case "Level":
                                    runeStatus2._level = int.Parse(attr.Value);
                                    break;
                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }
                        data._supportStatus[supportArrayIndex] = runeStatus2;
                        break;
                }
            }
            m_arrayIndexPool.Remove(arrayIndex);
            SaveEnhanceRuneData(arrayIndex, data);

            // The list is reloaded and saved after every rune; on the first pass
            // LoadEnhanceRuneList creates and saves an empty list, because the old one was deleted
            // above.
            enhanceRuneList = LoadEnhanceRuneList();
            enhanceRuneList.Add(arrayIndex);
            SaveEnhanceRuneList(enhanceRuneList);
            
            // Dictionary.Add throws if two exported runes share an Array value.
            m_enhanceRuneList.Add(arrayIndex, data);
        }
    }

    public  void                    SaveEnhanceRuneList(List<int> enhanceRuneList)
    {
        Util.SaveBinaryFormat("EnhanceRuneList", enhanceRuneList);
    }

    public  List<int>               LoadEnhanceRuneList()
    {
        // A missing list is created empty and saved at once, so callers always get a list and
        // later loads find it.
        System.Object obj = Util.LoadBinaryFormat("EnhanceRuneList");
        if (obj == null)
        {
            List<int> template = new List<int>();
            SaveEnhanceRuneList(template);

            return template;
        }

        List<int> enhanceRuneList = (List<int>) obj;
        return enhanceRuneList;
    }

    public  void                    SaveEnhanceRuneData(int arrayIndex, EnhanceRuneSaveData saveData)
    {
        Util.SaveBinaryFormat(string.Format("EnhanceRuneData_{0}", arrayIndex), saveData);
    }

    public  EnhanceRuneSaveData     LoadEnhanceRuneData(int arrayIndex)
    {
        System.Object obj = Util.LoadBinaryFormat(string.Format("EnhanceRuneData_{0}", arrayIndex));

        if (obj == null)
            return null;

        return (EnhanceRuneSaveData)obj;
    }

    public  void                    DeleteEnhanceRuneData(int itemIndex)
    {
        Util.DeleteBinaryFormat(string.Format("EnhanceRuneData_{0}", itemIndex));
    }

    public  int                     AddEnhanceRune(EnhanceRuneSaveData runeData)
    {
        // During a quest replay no rune is created and -1 is returned instead of a slot.
        if (QuestManager.Instance != null && QuestManager.Instance.replayQuest)
            return -1;

        // Takes the first free slot; the record, the list and the dictionary all use this number.
        int arrayIndex = PopArrayIndex();
        // Builds a separate record so later changes to runeData do not reach the stored rune.
        EnhanceRuneSaveData newSaveData = new EnhanceRuneSaveData();
        newSaveData._itemIndex = runeData._itemIndex;
        newSaveData._itemGrade = runeData._itemGrade;

        for (var i = 0; i < runeData._mainStatus.Length; ++i)
        {
            if (runeData._mainStatus[i] == null)
                continue;
            // Slots whose status is None stay null in the copy, which matches the null checks in
            // the export and repair passes.
            if (runeData._mainStatus[i]._status == EnhanceStatusIndex.None)
                continue;
            
            EnhanceRuneStatusData  runeStatus = new EnhanceRuneStatusData();
            runeStatus._status = runeData._mainStatus[i]._status;
            runeStatus._level = runeData._mainStatus[i]._level;
            newSaveData._mainStatus[i] = runeStatus;
        }
        for (var i = 0; i < runeData._supportStatus.Length; ++i)
        {
            if (runeData._supportStatus[i] == null)
                continue;
            if (runeData._supportStatus[i]._status == EnhanceStatusIndex.None)
                continue;
                
            EnhanceRuneStatusData  runeStatus = new EnhanceRuneStatusData();
            runeStatus._status = runeData._supportStatus[i]._status;
            runeStatus._level = runeData._supportStatus[i]._level;
            newSaveData._supportStatus[i] = runeStatus;
        }

        SaveEnhanceRuneData(arrayIndex ,newSaveData);
        List<int>  enhanceRuneList = LoadEnhanceRuneList();
        enhanceRuneList.Add(arrayIndex);
        SaveEnhanceRuneList(enhanceRuneList);
        m_enhanceRuneList.Add(arrayIndex, newSaveData);
        // Counts one acquired item, then broadcasts GainItem so that item conditions such as
        // LackEnhanceRuneItemCondition re-evaluate against the new total.
        UserInfo.Instance.achivementData.AddAcquireItem(runeData._itemIndex, 1);

        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.GainItem);

        return arrayIndex;
    }

    public  int                     AddEnhanceRune(int itemIndex, EnhanceStatusIndex mainStatus, EnhanceStatusIndex supportIndex, ItemGrade grade, int level = 0)
    {
        if (QuestManager.Instance != null && QuestManager.Instance.replayQuest)
            return -1;

        int arrayIndex = PopArrayIndex();
        EnhanceRuneSaveData newSaveData = new EnhanceRuneSaveData();
        newSaveData._itemIndex = itemIndex;
        newSaveData._itemGrade = grade;
        EnhanceRuneStatusData   runeStatus = new EnhanceRuneStatusData();
        runeStatus._status = mainStatus;
        runeStatus._level = level;
        // The main status always fills slot 0 at the given level, which defaults to 0.
        newSaveData._mainStatus[0] = runeStatus;
        if (supportIndex != EnhanceStatusIndex.None)
        {
            EnhanceRuneStatusData   runeStatus2 = new EnhanceRuneStatusData();
            runeStatus2._status = supportIndex;
            // A support status, when given, is always stored at level 2 in support slot 0.
            runeStatus2._level = 2;
            newSaveData._supportStatus[0] = runeStatus2;
        }

        SaveEnhanceRuneData(arrayIndex ,newSaveData);
        List<int>  enhanceRuneList = LoadEnhanceRuneList();
        enhanceRuneList.Add(arrayIndex);
        SaveEnhanceRuneList(enhanceRuneList);
        m_enhanceRuneList.Add(arrayIndex, newSaveData);

        UserInfo.Instance.achivementData.AddAcquireItem(itemIndex, 1);

        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.GainItem);

        return arrayIndex;
    }

    public  EnhanceRuneSaveData     GetEnhanceRuneSaveData(int arrayIndex)
    {
        // Reads memory only, so a slot that is present in storage but not loaded returns null.
        if (!m_enhanceRuneList.ContainsKey(arrayIndex))
        {
            return null;
        }

        return m_enhanceRuneList[arrayIndex];
    }

    /// <summary>
    /// This changes the stored record and replaces the in-memory copy in m_enhanceRuneList with it.
    /// </summary>
    public void EnhanceRuneStrengthen(int arrayIndex)
    {
        // Unlike EnhanceRuneLevelUp, this starts from the stored record rather than the in-memory
        // one, and it does not add a slot that is missing from the dictionary.
        EnhanceRuneSaveData data = LoadEnhanceRuneData(arrayIndex);
        if (data == null)
            return;
        
        data._mainStatus[0]._level++;
        SaveEnhanceRuneData(arrayIndex, data);
        if (m_enhanceRuneList.ContainsKey(arrayIndex))
            m_enhanceRuneList[arrayIndex] = data;
    }

    public bool UseItem(int arrayIndex)
    {
        List<int>  enhanceRuneList = LoadEnhanceRuneList();

        // Membership is checked against the stored list, not the dictionary; an unknown slot
        // returns false and changes nothing.
        if (enhanceRuneList.Contains(arrayIndex) == false)
            return false;

        // Removes the slot from the list, storage, pool and memory in turn, the reverse of
        // AddEnhanceRune.
        enhanceRuneList.Remove(arrayIndex);
        SaveEnhanceRuneList(enhanceRuneList);
        DeleteEnhanceRuneData(arrayIndex);
        ReturnArrayIndex(arrayIndex);
        m_enhanceRuneList.Remove(arrayIndex);

        return true;
    }

    public  void                    EnhanceRuneLevelUp(int arrayIndex)
    {
        EnhanceRuneSaveData saveData = GetEnhanceRuneSaveData(arrayIndex);
        if (saveData == null)
            return;

        // Increments the shared in-memory record directly, so the dictionary sees the new level
        // before it is saved.
        saveData._mainStatus[0]._level++;
        SaveEnhanceRuneData(arrayIndex, saveData);
    }

    public  int                     GetTotalNum()
    {
        return m_enhanceRuneList.Count;
    }

    public  Dictionary<int, EnhanceRuneSaveData>    GetEnhanceRuneList()
    {
        // Returns the live dictionary, so changes made by callers change this object's state.
        return m_enhanceRuneList;
    }

    public  int                     PopArrayIndex()
    {
        // Once all 1000 slots are taken the pool is empty and the indexer throws
        // ArgumentOutOfRangeException.
        int     arrayIndex = m_arrayIndexPool[0];
        m_arrayIndexPool.RemoveAt(0);

        return arrayIndex;
    }

    public  void                    ReturnArrayIndex(int returnIndex)
    {
        // A slot already in the pool is refused with an error log, so the same slot is never
        // handed out twice.
        if (m_arrayIndexPool.Contains(returnIndex))
        {
            Debug.LogError(string.Format("이미 있는 룬 배열 인덱스{0}", returnIndex));
            return;
        }

        // Appended at the end, so a returned slot is reused only after every slot ahead of it.
        m_arrayIndexPool.Add(returnIndex);
    }

    public void CheckBugRune()
    {
        // Caps stored rune levels so that main slot 0 does not exceed 10 and main slots 0 and 1
        // together do not exceed 10.
        List<int> enhanceRuneList = LoadEnhanceRuneList();
        for (var i = enhanceRuneList.Count - 1; i >= 0; --i)
        {
            EnhanceRuneSaveData data = LoadEnhanceRuneData(enhanceRuneList[i]);
            if (data == null)
                continue;
            if (data._mainStatus[0] == null)
                continue;

            bool isSave = false;

            // 이전 버전에서 잘못됐던 룰 체크해서 수정해준다
            if (data._mainStatus[0]._level > 10)
            {
                // A main level above 10 is set to 10 and the second main slot is cleared; for
                // example, level 12 becomes 10 and slot 1 becomes null.
                data._mainStatus[0]._level = 10;
                data._mainStatus[1] = null;
                isSave = true;
            }
            else if (data._mainStatus[1] != null && data._mainStatus[0]._level + data._mainStatus[1]._level > 10)
            {
                // Otherwise slot 1 takes whatever is left up to 10: levels 7 and 6 become 7 and 3.
                data._mainStatus[1]._level = 10 - data._mainStatus[0]._level;
                isSave = true;
            }

            if (isSave)
            {
                // Only changed records are written back.
                SaveEnhanceRuneData(enhanceRuneList[i], data);
            }
        }
    }


    public void CheckEquipBugRune()
    {
        // Applies the same caps to the runes held in each unit's equip data.
        List<int>   unitList = UserInfo.Instance.teamData.LoadUnitList();

        for (int i = 0; i < unitList.Count; ++i)
        {
            EquipData   equipData = UserInfo.Instance.teamData.LoadEquipData(unitList[i]);
            bool        isSave = false;

            for (int j = equipData._equipData.Length - 1; j >= 0; --j)
            {
                EnhanceRuneSaveData data = equipData._equipData[j];
                if (data == null)
                    continue;
                if (data._mainStatus[0] == null)
                    continue;

                // 이전 버전에서 잘못됐던 룰 체크해서 수정해준다
                if (data._mainStatus[0]._level > 10)
                {
                    data._mainStatus[0]._level = 10;
                    data._mainStatus[1] = null;
                    isSave = true;
                }
                else if (data._mainStatus[1] != null && data._mainStatus[0]._level + data._mainStatus[1]._level > 10)
                {
                    data._mainStatus[1]._level = 10 - data._mainStatus[0]._level;
                    isSave = true;
                }

                equipData._equipData[j] = data;
            }

            if (isSave)
            {
                // Equip data is saved once per unit, and only if at least one of its runes
                // changed.
                UserInfo.Instance.teamData.SaveEquipData(unitList[i], equipData);
            }
        }
    }
}
