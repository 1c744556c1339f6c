/*
 * Persists dungeon progress through Util binary storage under string keys: a myst record, an event
 * index list with one record per listed stage, and start markers for event, myst and endless runs.
 * Each myst mutator reloads the stored record into m_saveData, changes it and saves it back, so
 * the cache the properties read is refreshed on every write. FirstSettingAfterPlay must run before
 * any property is read. GoogleSaveData writes these records into a Dungeon XML element, and
 * GoogleLoadData erases local data and rebuilds it from one.
 */
using System.Collections.Generic;
using System.Xml;

public class DungeonData{
    /// <summary>
    /// Cached myst record; it is null until FirstSettingAfterPlay or a mutator loads it, and every
    /// property below reads only this copy, never storage.
    /// </summary>
    private MystDungeonSaveData m_saveData;

    public void FirstSettingAfterPlay()
    {
        m_saveData = LoadMystDungeonData();
    }

    // Google //

    public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
    {
        {
            // Builds one Dungeon element holding a single Myst child plus one Event child per
            // listed event stage, then appends it to rootNode.
            XmlElement dungeonNode = doc.CreateElement("Dungeon");

            // Myst
            {
                MystDungeonSaveData mystSaveData = LoadMystDungeonData();
                XmlElement mystNode = doc.CreateElement("Myst");

                for (int i = 0; i < mystSaveData._mystStageList.Length; i++)
                {
                    // One attribute per slot, named by position: slots {12, 0, 7} give Myst0="12",
                    // Myst1="0", Myst2="7"; GoogleLoadData recognises only Myst0 to Myst2,
                    // matching the default three slots.
                    mystNode.SetAttribute("Myst" + i, mystSaveData._mystStageList[i].ToString());
                }
                
                mystNode.SetAttribute("CurrNum", mystSaveData._currNumMyst.ToString());
                mystNode.SetAttribute("MaxNum", mystSaveData._maxNumMyst.ToString());
                // Only the totalSeconds count is written; GoogleLoadData parses it back as an int.
                mystNode.SetAttribute("Time", mystSaveData._lastMystSuppressionTime.totalSeconds.ToString());
                mystNode.SetAttribute("Endless", mystSaveData._endlessTrainingIndex.ToString());
                mystNode.SetAttribute("EnableReset", mystSaveData._enableEndlessTrainingReset.ToString());
                dungeonNode.AppendChild(mystNode);
            }

            // Event
            {
                List<int> eventList = LoadEventDungeonList();

                for (int i = 0; i < eventList.Count; i++)
                {
                    // Each listed index is looked up under its own key; the loader rebuilds both
                    // key and list from the Index written below.
                    EventDungeonSaveData saveData = LoadEventDungeonData(eventList[i]);
                    XmlElement eventNode = doc.CreateElement("Event");                    
                    eventNode.SetAttribute("Index", saveData._stageIndex.ToString());
                    eventNode.SetAttribute("Start", saveData._startTime.totalSeconds.ToString());
                    eventNode.SetAttribute("Duration", saveData._durationTime.totalSeconds.ToString());
                    dungeonNode.AppendChild(eventNode);
                }
            }

            rootNode.AppendChild(dungeonNode);
        }
    }

    public void GoogleLoadData(XmlNode rootNode)
    {
        // 일단 갱신해 주기 전에 기존 정보들은 다 지운다
        {
            // Myst
            {
                // All local dungeon data is deleted before the XML is read, so with no Dungeon
                // node the method returns with it erased and the next load recreates defaults.
                Util.DeleteBinaryFormat("DungeonSaveData");
            }

            // Event
            {
                List<int> eventList = LoadEventDungeonList();

                for (int i = 0; i < eventList.Count; i++)
                {
                    Util.DeleteBinaryFormat("EventDungeonSaveData_" + eventList[i]);
                }

                Util.DeleteBinaryFormat("EventDungeonList");
            }
        }

        XmlNode dungeonNode = rootNode.SelectSingleNode("Dungeon");
        if (dungeonNode == null)
        {
            return;
        }

        // 불러온 정보로 다시 갱신
        List<int> newEventList = LoadEventDungeonList();
        // newEventList was created empty above because its key was just deleted; each Event child
        // appends its index, and the list is saved once after the loop.
        for (int i = 0; i < dungeonNode.ChildNodes.Count; i++)
        {
            XmlNode childNode = dungeonNode.ChildNodes[i];
            switch (childNode.Name)
            {
                case "Myst":
                    {
                        // The record was deleted above, so this creates and saves the default
                        // three-slot record; attributes missing from the XML keep those defaults.
                        MystDungeonSaveData saveData = LoadMystDungeonData();
                        foreach (XmlAttribute attr in childNode.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "Myst0":
                                    saveData._mystStageList[0] = int.Parse(attr.Value);
                                    break;
                                case "Myst1":
                                    saveData._mystStageList[1] = int.Parse(attr.Value);
                                    break;
                                case "Myst2":
                                    saveData._mystStageList[2] = int.Parse(attr.Value);
                                    break;
                                case "CurrNum":
                                    saveData._currNumMyst = int.Parse(attr.Value);
                                    break;
                                case "MaxNum":
                                    saveData._maxNumMyst = int.Parse(attr.Value);
                                    break;
                                case "Time":
                                    saveData._lastMystSuppressionTime.totalSeconds = int.Parse(attr.Value);
                                    break;
                                case "Endless":
                                {
                                    saveData._endlessTrainingIndex = int.Parse(attr.Value);
                                    break;
                                }
                                case "EnableReset":
                                {
                                    saveData._enableEndlessTrainingReset = bool.Parse(attr.Value);
                                    break;
                                }
                                default:
                                    UnityEngine.Debug.LogError("No Name!!!");
                                    break;
                            }
                        }
                        // Updates the cache as well as storage so the properties reflect the
                        // imported values at once.
                        m_saveData = saveData;
                        SaveMystDungeonData(saveData);
                    }
                    break;
                case "Event":
                    {
                        // Each Event child starts from a fresh record and is saved only after all
                        // its attributes are read, so attribute order does not affect the key.
                        EventDungeonSaveData saveData = new EventDungeonSaveData();
                        foreach (XmlAttribute attr in childNode.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "Index":
                                    saveData._stageIndex = int.Parse(attr.Value);
                                    break;
                                case "Start":
                                    saveData._startTime.totalSeconds = int.Parse(attr.Value);
                                    break;
                                case "Duration":
                                    saveData._durationTime.totalSeconds = int.Parse(attr.Value);
                                    break;
                                default:
                                    UnityEngine.Debug.LogError("No Name!!!");
                                    break;
                            }
                        }
                        SaveEventDungeonData(saveData);
                        newEventList.Add(saveData._stageIndex);
                    }
                    break;
            }
        }
        SaveEventDungeonList(newEventList);
    }

    // Save //

    public void SaveMystDungeonData(MystDungeonSaveData saveData)
    {
        Util.SaveBinaryFormat("DungeonSaveData", saveData);
    }
    public MystDungeonSaveData LoadMystDungeonData()
    {
        object data = Util.LoadBinaryFormat("DungeonSaveData");
        // With nothing stored, a default is built with three zero slots, a max of three and reset
        // enabled, then saved at once so later loads return the same values.
        if (data == null)
        {
            MystDungeonSaveData saveData = new MystDungeonSaveData();
            saveData._enableEndlessTrainingReset = true;
            saveData._maxNumMyst = 3;
            saveData._mystStageList = new int[saveData._maxNumMyst];
            SaveMystDungeonData(saveData);
            return saveData;
        }
        return (MystDungeonSaveData)data;
    }

    public void SaveEventDungeonList(List<int> list)
    {
        Util.SaveBinaryFormat("EventDungeonList", list);
    }
    public List<int> LoadEventDungeonList()
    {
        object data = Util.LoadBinaryFormat("EventDungeonList");
        // A missing list is replaced by an empty one that is stored at once, so callers never
        // receive null.
        if (data == null)
        {
            List<int> list = new List<int>();
            SaveEventDungeonList(list);
            return list;
        }
        return (List<int>)data;
    }
    public void SaveEventDungeonData(EventDungeonSaveData saveData)
    {
        Util.SaveBinaryFormat("EventDungeonSaveData_" + saveData._stageIndex, saveData);
    }
    /// <summary>
    /// Unlike the other loaders, a missing event record yields null and nothing is created;
    /// AddEventDungeon and RemoveEventDungeon branch on that.
    /// </summary>
    public EventDungeonSaveData LoadEventDungeonData(int stageIndex)
    {
        object data = Util.LoadBinaryFormat("EventDungeonSaveData_" + stageIndex);
        if (data == null)
        {
            return null;
        }
        return (EventDungeonSaveData)data;
    }
    public void DeleteEventDungeonData(int stageIndex)
    {
        Util.DeleteBinaryFormat("EventDungeonSaveData_" + stageIndex);
    }

    public void ResetEndlessTrainingIndex()
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._endlessTrainingIndex = 0;
        SaveMystDungeonData(m_saveData);
    }

    public void AddEndlessTrainingIndex()
    {
        m_saveData = LoadMystDungeonData();
        ++m_saveData._endlessTrainingIndex;
        SaveMystDungeonData(m_saveData);
    }

    public void SetEnableTrainingReset(bool enableReset)
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._enableEndlessTrainingReset = enableReset;
        SaveMystDungeonData(m_saveData);
    }

    public void StartEventDungeon(int eventIndex)
    {
        // The start markers are plain values under their own keys; ending a run overwrites the
        // marker with -1 rather than deleting it.
        Util.SaveBinaryFormat("StartEventDungeon", eventIndex);
    }

    public void EndEventDungeon()
    {
        Util.SaveBinaryFormat("StartEventDungeon", -1);
    }

    public int IsStartEventDungeon()
    {
        object data = Util.LoadBinaryFormat("StartEventDungeon");
        // Returns 0 when no marker was ever stored and -1 after EndEventDungeon, so the two states
        // read differently.
        return (data == null) ? 0 : (int)data;
    }

    public void StartMystDungeon(int mystIndex)
    {
        Util.SaveBinaryFormat("StartMystDungeon", mystIndex);
    }

    public void EndMystDungeon()
    {
        Util.SaveBinaryFormat("StartMystDungeon", -1);
    }

    public int IsStartMystDungeon()
    {
        object data = Util.LoadBinaryFormat("StartMystDungeon");
        // Returns -1 both when no marker was stored and after EndMystDungeon.
        return (data == null) ? -1 : (int)data;
    }

    public void StartEndlessDungeon()
    {
        Util.SaveBinaryFormat("StartEndlessDungeon", true);
    }

    public void EndEndlessDungeon()
    {
        Util.SaveBinaryFormat("StartEndlessDungeon", false);
    }

    public bool IsStartEndlessDungeon()
    {
        object data = Util.LoadBinaryFormat("StartEndlessDungeon");
        return (data == null) ? false : (bool)data;
    }

    // Public Method //

    public void SetLastSuppressionTime(TimeData data)
    {
        m_saveData = LoadMystDungeonData();
        m_saveData._lastMystSuppressionTime = data;
        SaveMystDungeonData(m_saveData);
    }
    public void AddLastSuppressionTime(TimeData data)
    {
        m_saveData = LoadMystDungeonData();
        // Adds data to the stored time with TimeData's + operator rather than replacing it as
        // SetLastSuppressionTime does.
        m_saveData._lastMystSuppressionTime += data;
        SaveMystDungeonData(m_saveData);
    }

    public void AddStage()
    {
        // 전체 스테이지 리스트를 가져온다.
        List<StageScript> scriptList = ScriptManager.Instance.GetStageListByType(StageType.CleanupMyst);
        // 그 안에서 랜덤으로 스테이지를 뽑는다.
        StageScript script = scriptList[UnityEngine.Random.Range(0, scriptList.Count)];

        // 기존 저장된 정보를 가져온 다음
        m_saveData = LoadMystDungeonData();

        // Fills the first slot holding 0, the empty marker: slots {12, 0, 0} with picked stage 30
        // become {12, 30, 0}. With no 0 slot nothing changes, yet the count still rises.
        for (int i = 0; i < m_saveData._mystStageList.Length; i++)
        {
            if (m_saveData._mystStageList[i] == 0)
            {
                m_saveData._mystStageList[i] = script._stageIndex;
                break;
            }
        }

        ++m_saveData._currNumMyst;
        // 넣어준다.
        SaveMystDungeonData(m_saveData);
    }

    public void CompleteMystStage(int arrayIndex)
    {
        // 기존 저장된 정보를 가져온 다음
        m_saveData = LoadMystDungeonData();

        // Clears by array position, not stage index: slots {12, 30, 0} with arrayIndex 0 become
        // {0, 30, 0}, count 2 to 1, and the next AddStage refills slot 0.
        --m_saveData._currNumMyst;

        m_saveData._mystStageList[arrayIndex] = 0;

        // 넣어준다.
        SaveMystDungeonData(m_saveData);
    }

    // Public Propertry //

    public int endlessTriningIndex
    {
        get { return m_saveData._endlessTrainingIndex; }
    }

    public bool enableEndlessTrainingReset
    {
        get { return m_saveData._enableEndlessTrainingReset; }
    }


    public int[] mystStageList
    {
        // Returns the cached array itself; changing its elements alters only the cache, which the
        // next mutator replaces by reloading from storage.
        get { return m_saveData._mystStageList; }
    }

    public TimeData lastMystSuppressionTime
    {
        get { return m_saveData._lastMystSuppressionTime; }
    }

    public int currNumMyst
    {
        get { return m_saveData._currNumMyst; }
    }

    public int maxNumMyst
    {
        get { return m_saveData._maxNumMyst; }
    }

    public bool IsMaxMystStage()
    {
        // True once the count reaches the max, e.g. 3 of 3; a count above the max also counts as
        // full.
        if (m_saveData._currNumMyst >= m_saveData._maxNumMyst)
        {
            return true;
        }
        return false;
    }

    public List<int> GetEventDungeonList()
    {
        return LoadEventDungeonList();
    }

    public void AddEventDungeon(int stageIndex)
    {
        // An existing record is reused and restarted with a new duration and start time, leaving
        // the list untouched, so its index is not listed twice.
        EventDungeonSaveData saveData = LoadEventDungeonData(stageIndex);
        if (saveData == null)
        {
            saveData = new EventDungeonSaveData();

            // 링크드 리스트에 Key를 추가해 준다.
            List<int> list = LoadEventDungeonList();
            list.Add(stageIndex);
            SaveEventDungeonList(list);
        }

        StageScript script = ScriptManager.Instance.GetStageScript(stageIndex);

        saveData._stageIndex = stageIndex;
        // Duration comes from the stage script's _openTime, taken as seconds.
        saveData._durationTime.totalSeconds = script._openTime;
        // 지속시간이 신경써지는 부분이라 시작 시간은 최대한 마지막에 체크해서 현환과 차이가 안나도록 한다.
        saveData._startTime = TimerManager.Instance.totalSecond;

        SaveEventDungeonData(saveData);
    }

    public void RemoveEventDungeon(int stageIndex)
    {
        // With no record the call only logs and returns, leaving the list as it is.
        EventDungeonSaveData saveData = LoadEventDungeonData(stageIndex);
        if (saveData == null)
        {
            UnityEngine.Debug.Log("RemoveEventDungeon!! dungeon is null!! stageIndex=" + stageIndex);
            return;
        }

        // The record is deleted first, then its index is removed from the stored list, keeping
        // list and records matched.
        DeleteEventDungeonData(stageIndex);

        // 링크드 리스트에서 Key를 제거해 준다.
        List<int> list = LoadEventDungeonList();

        list.Remove(stageIndex);

        SaveEventDungeonList(list);
    }

    public void RemoveMasuDungeon()
    {
        // 제거할 이벤트 스테이지를 찾는다.
        int removeStageIndex = 0;
        // Walking from the end and overwriting on each Masu match leaves the Masu entry nearest
        // the front: in [5, 40, 41] with 40 and 41 Masu, 40 is removed. With none, index 0 is
        // passed on.
        List<int> stageList = GetEventDungeonList();
        for (int i = stageList.Count - 1; i >= 0; --i)
        {
            EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(stageList[i]);
            StageScript stageScript = ScriptManager.Instance.GetStageScript(saveData._stageIndex);

            // 마수던전이 아니면 건너 뛴다
            if (stageScript._type != StageType.Masu)
            {
                continue;
            }
            removeStageIndex = stageScript._stageIndex;
        }
        RemoveEventDungeon(removeStageIndex);
    }

    public void RefreshEventDungeonData()
    {
        List<int> eventList = GetEventDungeonList();
        // Walks from the end so that removing an entry never shifts the positions still to be
        // visited.
        for (int i = eventList.Count - 1; i >= 0; --i)
        {
            EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(eventList[i]);

            // Kept while elapsed time is below the duration: start 1000, duration 3600, now 4500
            // gives 3500, kept; at now 4600 the elapsed 3600 is not below it, so the event is
            // removed.
            if ((TimerManager.Instance.totalSecond - saveData._startTime).totalSeconds < saveData._durationTime.totalSeconds)
            {
                continue;
            }

            UserInfo.Instance.dungeonData.RemoveEventDungeon(saveData._stageIndex);
        }
    }

    public void OpenMasuDungeon(bool checkCondition)
    {
        // With checkCondition false every gate is skipped and a Masu dungeon is always added.
        if (checkCondition)
        {
            // Gates run in order: difficulty at least Forcible, max player level at least 41, a
            // random roll not above 25, and no Masu dungeon open; failing any returns before a
            // dungeon is added.
            if(ChanceManager.Instance.m_difficult < MissionDifficult.Forcible)
            {
                return;
            }

            if (UserInfo.Instance.playerData.maxPlayerLevel < 41)
            {
                return;
            }
            
            int randomValue = Util.GetRandomIntValue(0, 100);
            if (randomValue > 25)
            {
                return;
            }

            // This check also removes expired event dungeons first, so an expired Masu entry does
            // not block a new one.
            if (IsOpenMasuDungeon())
            {
                return;
            }
        }

        // 마수을 이벤트에 추가
        List<StageScript> scriptList = ScriptManager.Instance.GetStageListByType(StageType.Masu);
        // Picks a random Masu stage; if that stage is already listed, AddEventDungeon restarts it
        // instead of adding a second entry.
        int randomIndex = Util.GetRandomIntValue(0, scriptList.Count - 1);
        AddEventDungeon(scriptList[randomIndex]._stageIndex);

        TownScene.Instance.m_masuPanel.OpenPanel();
    }

    public bool IsOpenMasuDungeon()
    {
        UserInfo.Instance.dungeonData.RefreshEventDungeonData();

        List<int> eventList = GetEventDungeonList();
        for (int i = eventList.Count - 1; i >= 0; --i)
        {
            EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(eventList[i]);
            StageScript script = ScriptManager.Instance.GetStageScript(saveData._stageIndex);

            if (script._type == StageType.Masu)
            {
                return true;
            }
        }

        return false;
    }
}
