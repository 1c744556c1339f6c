/*
 * Keeps the player's quest progress in three persisted collections: ready quest indices, removed
 * quest indices, and quests in progress keyed by index with complete and confirm flags. A
 * daily-reset flag is kept alongside, and everything is stored in Util's binary save slots. Most
 * mutators reload a collection from storage, change it and save it back, while the Is... queries
 * read only the cached fields, so FirstSettingAfterPlay or GoogleLoadData must run before them.
 * GoogleSaveData and GoogleLoadData turn the same state into a Quest XML element and back for
 * cloud backup.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;
using System.Xml;

public class QuestData 
{
    /// <summary>
    /// Removed quest indices; the same index may appear more than once, because RemoveQuest appends
    /// without checking.
    /// </summary>
    private List<int> m_removeQuestList;
    /// <summary>
    /// Keyed by quest index, and each value repeats that index in _questIndex.
    /// </summary>
    private Dictionary<int,ExcuteQuestSaveData> m_excuteQuestList;
    /// <summary>
    /// Gets one entry for every repeat of an index in the saved remove list beyond its first
    /// occurrence.
    /// </summary>
    public List<int> m_duplicateQuestReward = new List<int>();
    private List<int> m_readyQuestList;

    public QuestData()
    {
    }

    public void FirstSettingAfterPlay()
    {
        m_removeQuestList = LoadRemoveQuestList();

        // Example: a saved remove list [3, 5, 3, 3] puts 3 and 5 in myList and adds 3 twice to
        // m_duplicateQuestReward. That list is never cleared here, so a second call appends the
        // repeats again.
        List<int> myList = new List<int>();
        for (int i = 0; i < m_removeQuestList.Count; ++i)
        {
             
            if(myList.Contains(m_removeQuestList[i]))
            {
                m_duplicateQuestReward.Add(m_removeQuestList[i]);
                
            }
            else
                myList.Add(m_removeQuestList[i]);

        }

        myList.Clear();
        myList = null;

        m_excuteQuestList = LoadExcuteQuestList();
        m_readyQuestList = LoadReadyQuestList();
    }

    #region 구글 클라우드 저장
    /// <summary>
    /// Writes one Quest element carrying EnableReset, then Ready, Remove and Excute children in
    /// that order. Flags are written with bool.ToString, which bool.Parse reads back in
    /// GoogleLoadData, and repeated remove indices become repeated Remove elements.
    /// </summary>
    public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
    {
        XmlElement questNode = doc.CreateElement("Quest");
        // If nothing is stored yet, this read also saves the default of true.
        questNode.SetAttribute("EnableReset", LoadEnableResetDailyQuest().ToString());
        {
            for(int i = 0; i < m_readyQuestList.Count; ++i)
            {
                XmlElement saveElement = doc.CreateElement("Ready");
                saveElement.SetAttribute("Index", m_readyQuestList[i].ToString());
                questNode.AppendChild(saveElement);
            }
            for (int i = 0; i < m_removeQuestList.Count; ++i)
            {
                XmlElement saveElement = doc.CreateElement("Remove");
                saveElement.SetAttribute("Index", m_removeQuestList[i].ToString());
                questNode.AppendChild(saveElement);
            }
            foreach (KeyValuePair<int, ExcuteQuestSaveData> variable in m_excuteQuestList)
            {
                XmlElement saveElement = doc.CreateElement("Excute");
                saveElement.SetAttribute("Index", variable.Value._questIndex.ToString());
                saveElement.SetAttribute("Complete", variable.Value._complete.ToString());
                saveElement.SetAttribute("Confirm", variable.Value._confirm.ToString());
                questNode.AppendChild(saveElement);
            }
        }

        rootNode.AppendChild(questNode);
    }

    public void GoogleLoadData(XmlNode rootNode)
    {
        // Deleting the slots first makes the Load calls below create and save empty collections,
        // so the XML entries replace local progress rather than merging with it.
        Util.DeleteBinaryFormat("ReadyQuestList");
        Util.DeleteBinaryFormat("RemoveQuestList");
        Util.DeleteBinaryFormat("ExcuteQuestList");

        m_readyQuestList = LoadReadyQuestList();
        m_removeQuestList = LoadReadyQuestList();
        m_excuteQuestList = LoadExcuteQuestList(); 

        XmlNode targetNode = rootNode.SelectSingleNode("Quest");
        // With no Quest element, the method returns leaving the collections emptied.
        if (targetNode == null)
            return;
       foreach (XmlAttribute variable in targetNode.Attributes)
       {
            switch (variable.Name)
            {
                case "EnableReset":
                    // bool.Parse accepts true or false in any letter case and throws on anything
                    // else.
                    SaveEnableResetDailyQuest(bool.Parse(variable.Value));
                    break;

                default:
                    Debug.LogError("No Name!!!");
                    break;
            }
        }
        {
            // Child elements with any other name match no case and are skipped without a log.
            for (int index = 0; index < targetNode.ChildNodes.Count; ++index)
            {
                XmlNode node = targetNode.ChildNodes[index];

                switch (node.Name)
                {
                    case "Ready":
                        foreach (XmlAttribute readyVariable in node.Attributes)
                        {
                            switch (readyVariable.Name)
                            {
                                case "Index":
                                    AddReadyQuest(int.Parse(readyVariable.Value));
                                break;
                                default:
                                    Debug.LogError("No Name!!!");
                                break;

                            }
                        }
            break;
                    case "Remove":
                        foreach (XmlAttribute removeVariable in node.Attributes)
                        {
                            switch (removeVariable.Name)
                            {
                                case "Index":
                                    // Each Remove element appends once, so indices saved more than
                                    // once come back with the same repeat count.
                                    RemoveQuest(int.Parse(removeVariable.Value));
                                    break;

                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }
                        break;
                    case "Excute":
                        {
                            int questIndex = 0;
                            bool complete = false;
                            bool confirm = false;
                            foreach (XmlAttribute excuteVariable in node.Attributes)
                            {
                                switch (excuteVariable.Name)
                                {
                                    case "Index":
                                        questIndex = int.Parse(excuteVariable.Value);
                                        break;

                                    case "Complete":
                                        complete = bool.Parse(excuteVariable.Value);
                                        break;

                                    case "Confirm":
                                        confirm = bool.Parse(excuteVariable.Value);
                                        break;
                                    default:
                                        Debug.LogError("No Name!!!");
                                        break;

                                }
                            }

                            // The three-argument overload adds to the cached dictionary without
                            // reloading it and without a duplicate check; Dictionary.Add throws
                            // ArgumentException if the index is already present.
                            AddExcuteQuest(questIndex, complete, confirm);
                        }
                        break;
                }
            }
            
        }
    }
    #endregion

    public void SaveEnableResetDailyQuest(bool enable)
    {
        Util.SaveBinaryFormat("EnableResetDailyQuest", enable);
    }
    /// <summary>
    /// On a fresh install the first read stores and returns true, so daily reset defaults to
    /// enabled.
    /// </summary>
    public bool LoadEnableResetDailyQuest()
    {
        object saveData = Util.LoadBinaryFormat("EnableResetDailyQuest");

        if (saveData == null)
        {
            SaveEnableResetDailyQuest(true);
            return true;
        }

        return (bool)saveData;
    }

    /// <summary>
    /// Also swaps the cached reference, which the ready and execute save methods do not do.
    /// </summary>
    public void SaveRemoveQuestList(List<int> list)
    {
        Util.SaveBinaryFormat("RemoveQuestList", list);

        m_removeQuestList = list;
    }
    /// <summary>
    /// A missing slot creates, saves and returns an empty list; a stored value is cast straight to
    /// List&lt;int&gt;.
    /// </summary>
    public List<int> LoadRemoveQuestList()
    {
        object saveData = Util.LoadBinaryFormat("RemoveQuestList");

        if (saveData == null)
        {
            List<int> list = new List<int>();
            SaveRemoveQuestList(list);
            return list;
        }

        return (List<int>)saveData;
    }


    public void SaveExcuteQuestList(Dictionary<int, ExcuteQuestSaveData> list)
    {
        Util.SaveBinaryFormat("ExcuteQuestList", list);
    }
    public Dictionary<int, ExcuteQuestSaveData> LoadExcuteQuestList()
    {
        object saveData = Util.LoadBinaryFormat("ExcuteQuestList");

        if (saveData == null)
        {
            Dictionary<int, ExcuteQuestSaveData> list = new Dictionary<int, ExcuteQuestSaveData>();
            SaveExcuteQuestList(list);
            return list;
        }

        return (Dictionary<int, ExcuteQuestSaveData>)saveData;
    }

    public void SaveReadyQuestList(List<int> list)
    {
        Util.SaveBinaryFormat("ReadyQuestList", list);
    }
    public List<int> LoadReadyQuestList()
    {
        object saveData = Util.LoadBinaryFormat("ReadyQuestList");

        if (saveData == null)
        {
            List<int> list = new List<int>();
            SaveReadyQuestList(list);
            return list;
        }

        return (List<int>)saveData;
    }

    /// <summary>
    /// An index that is not in the cached dictionary is logged and ignored; otherwise the flag is
    /// set on a freshly loaded copy, which is then saved.
    /// </summary>
    public void ConfirmQuest(int index)
    {
        if (!m_excuteQuestList.ContainsKey(index))
        {
            Debug.Log(string.Format("ConfirmQuest Index is Invalid Key! {0}", index)); return;
        }
        m_excuteQuestList = LoadExcuteQuestList();
        m_excuteQuestList[index]._confirm = true;
        SaveExcuteQuestList(m_excuteQuestList);
    }

    /// <summary>
    /// The player's completed-quest counter goes up on every successful call, even if the quest was
    /// already marked complete.
    /// </summary>
    public void CompleteQuest(int index)
    {
        if (!m_excuteQuestList.ContainsKey(index))
        {
            Debug.Log(string.Format("CompleteQuest Index is Invalid Key! {0}", index)); return;
        }
        m_excuteQuestList = LoadExcuteQuestList();
        m_excuteQuestList[index]._complete = true;
        SaveExcuteQuestList(m_excuteQuestList);

        ++UserInfo.Instance.playerData.numCompleteQuest;
    }

    public void RemoveQuest(string indexName)
    {
        int index = Util.ChangeFromQuestNameToQuestIndex(indexName);
        RemoveQuest(index);
    }

    /// <summary>
    /// The index is always appended, so removing it twice creates the repeats FirstSettingAfterPlay
    /// counts; the quest also leaves the in-progress dictionary if it is there.
    /// </summary>
    public void RemoveQuest(int index)
    {
        
        m_removeQuestList = LoadRemoveQuestList();
        m_removeQuestList.Add(index);
        SaveRemoveQuestList(m_removeQuestList);

        m_excuteQuestList = LoadExcuteQuestList();
        if (m_excuteQuestList.ContainsKey(index))
        {
            m_excuteQuestList.Remove(index);
            SaveExcuteQuestList(m_excuteQuestList);
        }
    }
    public List<int> GetRemoveQuestList()
    {
        return m_removeQuestList;
    }

    /// <summary>
    /// List.Remove drops only the first occurrence, so a quest appended twice stays marked removed
    /// after one call.
    /// </summary>
    public void RemoveDailyQuest(int index)
    {
        m_removeQuestList = LoadRemoveQuestList();
        if (!m_removeQuestList.Contains(index))
            return;

        m_removeQuestList.Remove(index);
        SaveRemoveQuestList(m_removeQuestList);
    }

    public void RemoveReadyQuest(int questIndex)
    {
        m_readyQuestList = LoadReadyQuestList();
        if (!m_readyQuestList.Contains(questIndex))
        {
            Debug.Log(string.Format("RemoveReadyQuest Index is Invalid Key! {0}", questIndex)); return;
        }
        m_readyQuestList.Remove(questIndex);
        SaveReadyQuestList(m_readyQuestList);
    }


    /// <summary>
    /// A duplicate index is logged and ignored; a new entry starts neither complete nor confirmed.
    /// </summary>
    public void AddExcuteQuest(int index)
    {
        m_excuteQuestList = LoadExcuteQuestList();
        if (m_excuteQuestList.ContainsKey(index))
        {
            Debug.Log(string.Format("AddExcuteQuest Index is Duplicate! {0}", index)); return;
        }
        ExcuteQuestSaveData data = new ExcuteQuestSaveData();
        data._questIndex = index;
        data._complete = false;
        data._confirm = false;

        m_excuteQuestList.Add(index, data);
        SaveExcuteQuestList(m_excuteQuestList);
    }

    public void AddExcuteQuest(int index, bool complete, bool confirm)
    {
        ExcuteQuestSaveData data = new ExcuteQuestSaveData();
        data._questIndex = index;
        data._complete = complete;
        data._confirm = confirm;

        m_excuteQuestList.Add(index, data);
        SaveExcuteQuestList(m_excuteQuestList);
    }
    public void AddReadyQuest(int index)
    {
        m_readyQuestList = LoadReadyQuestList();
        if (m_readyQuestList.Contains(index))
        {
            Debug.Log(string.Format("AddReadyQuest Index is Duplicate! {0}", index)); return;
        }

        m_readyQuestList.Add(index);
        SaveReadyQuestList(m_readyQuestList);
    }
    public bool IsRemoveQuest(int index)
    {
        if (m_removeQuestList.Contains(index))
            return true;
        return false;
    }
    /// <summary>
    /// An in-progress entry answers with its own flag; otherwise any removed quest counts as
    /// complete, and an unknown index gives false. Example: an index present both in progress and
    /// in the remove list uses the in-progress flag.
    /// </summary>
    public bool IsCompleteQuest(int index)
    {
        if (m_excuteQuestList.ContainsKey(index))
        {
            return m_excuteQuestList[index].complete;
        }
        else if(m_removeQuestList.Contains(index))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Uses the same precedence as IsCompleteQuest: in-progress flag first, then the remove list,
    /// then false.
    /// </summary>
    public bool IsConfirmQuest(int index)
    {
        if (m_excuteQuestList.ContainsKey(index))
        {
            return m_excuteQuestList[index].confirm;
        }
        else if (m_removeQuestList.Contains(index))
        {
            return true;
        }
        return false;
    }
    public bool IsExcuteQuest(int index)
    {
        if (m_excuteQuestList.ContainsKey(index))
            return true;
        return false;
    }
    public bool IsReadyQuest(int index)
    {
        if (m_readyQuestList.Contains(index))
            return true;
        return false;
    }
    public Dictionary<int, ExcuteQuestSaveData> GetExcuteQuestList()
    {
        return m_excuteQuestList;
    }
    public List<int> GetReadyQuestList()
    {
        return m_readyQuestList;
    }

    /// <summary>
    /// Each get and set goes straight to storage, so the value is never cached on this object.
    /// </summary>
    public bool enableResetDailyQuest
    {
        set
        {
            SaveEnableResetDailyQuest(value);
        }
        get
        {
            return LoadEnableResetDailyQuest();
        }
    }
}
