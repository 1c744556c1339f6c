/*
 * Keeps the roster of units in memory and in per-key binary storage, and converts it to and from
 * an XML backup. FirstSettingAfterPlay rebuilds m_unitList from the stored mate list and player
 * list, realigning each unit's skills to its grade table. GoogleLoadData wipes the stored keys and
 * rebuilds everything from a Team element that GoogleSaveData writes. Most mutators load a unit
 * from storage, change it and save it through SaveUnitData, which also replaces the cached copy in
 * m_unitList when that unit is already cached. The practice unit lives only in m_nabyData, and the
 * CheckTrans methods are one-shot conversions, each guarded by a stored flag, that turn
 * accumulated enhance entries into enhance rune items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

//Team or team mate
public class TeamData
{
    /// <summary>
    /// Holds every unit loaded this session, mates and player units alike, keyed by unit index.
    /// SaveUnitData only replaces an entry that already exists, so units enter this map only
    /// through FirstSettingAfterPlay and the AddTeamMate overloads.
    /// </summary>
    public Dictionary<int, UnitSaveData> m_unitList = new Dictionary<int, UnitSaveData>();//key is unitIndex.
    /// <summary>
    /// Holds the practice unit built by AddPracticeTeamMate. It is kept only here, not in
    /// m_unitList or storage, and GetTeamMateByUnitIndex finds it as a fallback; EnhanceChange and
    /// EnhanceDelete edit it in memory without saving.
    /// </summary>
    public UnitSaveData m_nabyData = null;
    /// <summary>
    /// Stays null until FirstSettingAfterPlay or GoogleLoadData assigns it. AddTeamMate with player
    /// set appends to it, so that path needs one of those two to have run first.
    /// </summary>
    public List<int> m_playerList = null;//key is unitIndex.

    public TeamData()
    {
    }

    /// <summary>
    /// Must run once ScriptManager can resolve unit scripts, because every unit is checked against
    /// its grade table as it is loaded into the map.
    /// </summary>
    public void FirstSettingAfterPlay()
    {
        // Clearing first lets this run again without Dictionary.Add throwing on indices already
        // cached. An index listed in both the mate list and the player list would still throw at
        // its second Add.
        m_unitList.Clear();
        List<int> teamUnitIndex = LoadUnitList();
        for (int i = 0; i < teamUnitIndex.Count; i++)
        {
            // CheckChangeSkillData loads the unit, realigns its fixed skill slots, select count
            // and enhance count to its current grade, and saves if anything changed. It returns
            // the loaded object; a unit with no stored data comes back null and is left out of the
            // map.
            UnitSaveData data = CheckChangeSkillData(teamUnitIndex[i]);
            if (data == null)
                continue;
            // CheckTeamData loads the unit again and writes its max-grade correction to storage.
            // Its return value is not used, so the object cached below is the one returned by
            // CheckChangeSkillData.
            CheckTeamData(teamUnitIndex[i]);
            m_unitList.Add(teamUnitIndex[i], data);
        }

        // If no player list is stored yet, LoadPlayerUnitList creates and saves the five default
        // player units, so after this call m_playerList holds a list.
        m_playerList = LoadPlayerUnitList();

        for (int i = 0; i < m_playerList.Count; i++)
        {
            // Player units get the same skill realignment as mates but skip the max-grade check
            // done by CheckTeamData.
            UnitSaveData data = CheckChangeSkillData(m_playerList[i]);
            if (data == null)
                continue;

            m_unitList.Add(m_playerList[i], data);
        }

        // Once the quest named Tutorial3 is complete, the unit type of the selected player unit is
        // marked enabled in playerData, and the Load check skips saving a flag that is already
        // set. GetPlayerUnitSaveData indexes m_unitList directly, so the selected player unit must
        // have loaded above.
        if(UserInfo.Instance.questData.IsCompleteQuest(Util.ChangeFromQuestNameToQuestIndex("Tutorial3")))
        {
            UnitSaveData data = GetPlayerUnitSaveData();
            UnitScript script = ScriptManager.Instance.GetUnitScript(data.unitIndex);

            if (!UserInfo.Instance.playerData.LoadEnablePlayerType(script._unitType))
                UserInfo.Instance.playerData.SaveEnablePlayerType(script._unitType);
        }
    }

    /// <summary>
    /// Builds one Team element under rootNode. Its attributes carry the selected player index and
    /// the three conversion flags, which bool.ToString renders as True or False. Meet children list
    /// met units, and each cached unit becomes a Player or Mate child with its runes and skills
    /// nested inside. GoogleLoadData reads the same names back, so a renamed attribute or element
    /// must change in both places.
    /// </summary>
    public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
    {
        XmlElement teamNode = doc.CreateElement("Team");

        // LoadPlayerUnitIndex unboxes the stored selection, so a selected player index must
        // already be stored before saving.
        teamNode.SetAttribute("SelectPlayer", LoadPlayerUnitIndex().ToString());
        teamNode.SetAttribute("TransEnhanceRune", LoadCompleteTransEnhance().ToString());
        teamNode.SetAttribute("TransTSEnhanceRune1", LoadCompleteTransTurnSpeedEnhance().ToString());
        teamNode.SetAttribute("TransTSEnhanceRune2", LoadCompleteTransTurnSpeedEnhance2().ToString());
        
        // LoadMeetUnitList creates and stores an empty list when none exists, in which case no
        // Meet children are written.
        List<int> meetList = LoadMeetUnitList();

        for (int i = 0; i < meetList.Count; i++)
        {
            XmlElement meetNode = doc.CreateElement("Meet");
            meetNode.SetAttribute("Index", meetList[i].ToString());

            teamNode.AppendChild(meetNode);
        }

        // Only units in m_unitList are written; the practice unit in m_nabyData is not part of the
        // backup.
        Dictionary<int, UnitSaveData>.Enumerator enumer = m_unitList.GetEnumerator();
        while (enumer.MoveNext())
        {
            UnitSaveData saveData = enumer.Current.Value;

            XmlElement unitNode;
            // IsPlayerUnit reloads the stored player list on every call rather than reading
            // m_playerList. The element name chosen here decides which list the unit rejoins on
            // load.
            if (IsPlayerUnit(saveData.unitIndex))
            {
                unitNode = doc.CreateElement("Player");
            }
            else
            {
                unitNode = doc.CreateElement("Mate");
            }

            unitNode.SetAttribute("UnitIndex", saveData._unitIndex.ToString());
            unitNode.SetAttribute("Exp", saveData._exp.ToString());
            unitNode.SetAttribute("Level", saveData._level.ToString());
            unitNode.SetAttribute("Grade", saveData._grade.ToString());
            unitNode.SetAttribute("MaxGrade", saveData._maxGrade.ToString());
            unitNode.SetAttribute("CurrStamina", saveData._currStamina.ToString());
            unitNode.SetAttribute("MaxStamina", saveData._maxStamina.ToString());
            // Time values are written as their totalSeconds count and read back with int.Parse
            // into totalSeconds.
            unitNode.SetAttribute("LastStaminaTime", saveData._lastStaminaTime.totalSeconds.ToString());
            unitNode.SetAttribute("CurrHp", saveData._currHp.ToString());
            unitNode.SetAttribute("MaxHp", saveData._maxHp.ToString());
            unitNode.SetAttribute("SelectSkillnum", saveData._selectSkillnum.ToString());
            unitNode.SetAttribute("NumBattle", saveData._numBattle.ToString());
            unitNode.SetAttribute("NumVictory", saveData._numVictory.ToString());
            unitNode.SetAttribute("NumLose", saveData._numLose.ToString());
            unitNode.SetAttribute("ConnectionPoint", saveData._connectionPoint.ToString());
            unitNode.SetAttribute("NumCompleteArbeit", saveData._numCompleteArbeit.ToString());
            unitNode.SetAttribute("NumEnhance", saveData._numEnhance.ToString());
            unitNode.SetAttribute("RemainJoinTime", saveData._remainJoinTime.totalSeconds.ToString());
            unitNode.SetAttribute("NumGiveupArbeit", saveData._numGiveupArbeit.ToString());
            unitNode.SetAttribute("NumLearnSkill", saveData._numLearnSkill.ToString());
            unitNode.SetAttribute("NumStrengthenSkill", saveData._numStrengthenSkill.ToString());

            // LoadEquipData creates and stores an empty EquipData for a unit that has none, so
            // saving can add storage keys.
            EquipData equipData = LoadEquipData(saveData._unitIndex);

            if(equipData != null)
            {
                // Each non-null equip slot becomes a Rune element whose Index is the slot number
                // k, and the loader passes that number to Equip to put the rune back in the same
                // slot. Empty slots are skipped, so gaps survive the round trip.
                for (int k = 0; k < equipData._equipData.Length; k++)
                {
                    EnhanceRuneSaveData runeData = equipData._equipData[k];
                    if (runeData == null)
                        continue;

                    XmlElement runeNode = doc.CreateElement("Rune");

                    runeNode.SetAttribute("Index", k.ToString());
                    runeNode.SetAttribute("ItemIndex", runeData._itemIndex.ToString());
                    runeNode.SetAttribute("ItemGrade", runeData._itemGrade.ToString());

                    // Main and Support children record their array position in Array, so null
                    // entries between them stay null when reloaded.
                    for (int i = 0; i < runeData._mainStatus.Length; i++)
                    {
                        EnhanceRuneStatusData statusData = runeData._mainStatus[i];
                        if (statusData == null)
                            continue;

                        XmlElement statusNode = doc.CreateElement("Main");

                        statusNode.SetAttribute("Array", i.ToString());
                        statusNode.SetAttribute("Status", statusData._status.ToString());
                        statusNode.SetAttribute("Level", statusData._level.ToString());

                        runeNode.AppendChild(statusNode);
                    }

                    for (int i = 0; i < runeData._supportStatus.Length; i++)
                    {
                        EnhanceRuneStatusData statusData = runeData._supportStatus[i];
                        if (statusData == null)
                            continue;

                        XmlElement statusNode = doc.CreateElement("Support");

                        statusNode.SetAttribute("Array", i.ToString());
                        statusNode.SetAttribute("Status", statusData._status.ToString());
                        statusNode.SetAttribute("Level", statusData._level.ToString());

                        runeNode.AppendChild(statusNode);
                    }
                    unitNode.AppendChild(runeNode);
                }
            }
            

            // Every slot from Start up to, but not including, Max is scanned, and only filled
            // slots are written. On load the skill's own _slotIndex, not i, decides where it is
            // stored.
            for (int i = (int)SkillSlotIndex.Start; i < (int)SkillSlotIndex.Max; i++)
            {
                SkillSaveData skillData = saveData._skillListInfo[i];

                if (skillData == null)
                    continue;

                XmlElement skillNode = doc.CreateElement("Skill");

                skillNode.SetAttribute("Index", skillData._skillIndex.ToString());
                skillNode.SetAttribute("Level", skillData._level.ToString());
                skillNode.SetAttribute("SlotIndex", skillData._slotIndex.ToString());

                unitNode.AppendChild(skillNode);
            }

            teamNode.AppendChild(unitNode);
        }

        rootNode.AppendChild(teamNode);
    }

    /// <summary>
    /// Replaces the stored team with the contents of a Team element written by GoogleSaveData.
    /// Stored unit, equip and list keys are deleted and the in-memory lists reset first, even when
    /// no Team element is found, which leaves an empty team. Units are then recreated one element
    /// at a time through AddTeamMate, which saves them and rebuilds the lists.
    /// </summary>
    public void GoogleLoadData(XmlNode rootNode)
    {
        // The mate list must be read before its key is deleted, because it names the per-unit
        // UnitSaveData and EquipSaveData keys to remove.
        List<int> unitList = LoadUnitList();
        
        for (int i = 0; i < unitList.Count; i++)
        {
            Util.DeleteBinaryFormat(string.Format("UnitSaveData_{0}", unitList[i]));
            Util.DeleteBinaryFormat(string.Format("EquipSaveData_{0}", unitList[i]));
        }
        
        Util.DeleteBinaryFormat("MeetUnitList");
        Util.DeleteBinaryFormat("UnitList");
        Util.DeleteBinaryFormat("PlayerUnitList");

        // A fresh list is needed here because AddTeamMate with player set appends to m_playerList
        // and saves it as the new player list.
        m_playerList = new List<int>();
        m_unitList.Clear();

        XmlNode teamNode = rootNode.SelectSingleNode("Team");
        if (teamNode == null)
            return;

        // Attributes are applied in document order, and unknown names are logged and ignored. A
        // flag written as False is simply not saved, and since only the key's presence counts it
        // reads as unset afterwards.
        foreach (XmlAttribute attr in teamNode.Attributes)
        {
            switch (attr.Name)
            {
                case "SelectPlayer":
                    {
                        // Storing the selected index before any unit is added is what AddPlayerExp
                        // at the end relies on when it looks up the player unit.
                        SavePlayerUnitIndex(int.Parse(attr.Value));
                    }
                    break;
                case "TransEnhanceRune":
                    {
                        if(bool.Parse(attr.Value) == true)
                        {
                            SaveCompleteTransEnhance();
                        }
                    }
                    break;
                case "TransTSEnhanceRune1":
                    {
                        if (bool.Parse(attr.Value) == true)
                        {
                            SaveCompleteTransTurnSpeedEnhance();
                        }
                    }
                    break;
                case "TransTSEnhanceRune2":
                    {
                        if (bool.Parse(attr.Value) == true)
                        {
                            SaveCompleteTransTurnSpeedEnhance2();
                        }
                    }
                    break;
                default:
                    Debug.LogError("No Name!!!");
                    break;
            }
        }

        for (int i = 0; i < teamNode.ChildNodes.Count; i++)
        {
            XmlNode childNode = teamNode.ChildNodes[i];

            switch (childNode.Name)
            {
                case "Meet":
                    {
                        // Reads the first attribute by position. GoogleSaveData writes Index as
                        // the only attribute of Meet, so position and name agree; AddMeetUnit
                        // ignores indices already listed.
                        int unitIndex = int.Parse(childNode.Attributes[0].Value);
                        AddMeetUnit(unitIndex);
                    }
                    break;
                case "Player":
                    {
                        // true routes the unit into m_playerList and the stored player list. false
                        // below adds it to the stored mate list and starts its stamina timer when
                        // a TimerManager exists.
                        AddTeamMate(true, childNode);
                    }
                    break;
                case "Mate":
                    {
                        AddTeamMate(false, childNode);
                    }
                    break;
                default:
                    Debug.LogError("No Name!!!");
                    break;
            }
        }
        // Adding zero exp still runs the level loop: a restored player unit whose exp already
        // meets its level's table requirement levels up. maxPlayerLevel and maxActionPoint are
        // also recomputed from the restored player unit.
        AddPlayerExp(0);
    }

    /// <summary>
    /// Raises a stored max grade of 4 to 5 for units whose script max grade is 3, matching
    /// DoRebirth, which steps such units by 2 (3 to 5) rather than 1. Returns the loaded data, or
    /// null when none is stored; storage is written only when the value changed.
    /// </summary>
    UnitSaveData CheckTeamData(int unitIndex)
    {
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
        UnitSaveData data = LoadUnitData(unitIndex);
        if (data == null)
            return null;

        bool isFix = false;
        if (script._maxGrade == 3 && data.maxGrade == 4)
        {
            data._maxGrade = 5;
            isFix = true;
        }
        if (isFix)
            SaveUnitData(data);

        return data;
    }
    /// <summary>
    /// Realigns a stored unit with the grade table entry for its current grade and writes it back
    /// only if something changed. Entry _grade - 1 is used, so grade 1 reads entry 0. Returns the
    /// loaded object, or null if the unit has no stored data; DoEvolution calls this after raising
    /// a grade.
    /// </summary>
    UnitSaveData CheckChangeSkillData(int unitIndex)
    {
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
        UnitSaveData data = LoadUnitData(unitIndex);
        if (data == null)
            return null;

        bool isFix = false;
        // Only the fixed slots, Start through BelongLast, follow the grade table (the Select slots hold
        // learned skills). A missing skill is added at level 1, a slot the table leaves empty (index 0)
        // is cleared, and a different index is replaced while keeping the current level.
        for (SkillSlotIndex i = SkillSlotIndex.Start; i <= SkillSlotIndex.BelongLast; i++)
        {
            SkillSaveData skillData = data.skillListInfo[(int)i];
            // _grade must be at least 1 and no more than the number of grade entries, because it
            // indexes _gradeScript directly.
            int skillIndex = script._gradeScript[data._grade - 1]._skillIndex[(int)i];
            if (skillData == null && skillIndex == 0)
                continue;

            if (skillData == null)
            {
                SkillSaveData newSkill = new SkillSaveData();
                newSkill._skillIndex = skillIndex;
                newSkill._slotIndex = (SkillSlotIndex)i;
                newSkill._level = 1;
                data.skillListInfo[(int)i] = newSkill;
                isFix = true;
            }
            else if (skillIndex == 0)
            {
                data.skillListInfo[(int)i] = null;
                isFix = true;
            }
            else if (skillData._skillIndex != skillIndex)
            {
                skillData._skillIndex = skillIndex;
                isFix = true;
            }
        }

        // When the grade's select-slot count differs from the stored one, the count is updated and
        // select skills beyond it are cleared. count advances for every select slot, empty or not,
        // so a slot's position is what matters. For example, with a new count of 2, skills in the
        // first two select slots stay and any in later select slots are removed.
        if (data._selectSkillnum != script._gradeScript[data.grade - 1]._numSkillSlot)
        {
            data._selectSkillnum = script._gradeScript[data.grade - 1]._numSkillSlot;
            isFix = true;

            int count = 0;
            for (SkillSlotIndex i = SkillSlotIndex.Select1; i < SkillSlotIndex.Max; i++)
            {
                count++;
                SkillSaveData skillData = data.skillListInfo[(int)i];
                if (skillData == null)
                    continue;

                if (count <= script._gradeScript[data.grade - 1]._numSkillSlot)
                    continue;

                data.skillListInfo[(int)i] = null;
            }
        }
        
        // The enhance count is reset to the grade's value independently of the select-slot check.
        // Any of the three kinds of change leads to a single save.
        if (data._enhanceSkillList._enhanceNum != script._gradeScript[data.grade - 1]._enhanceNum)
        {
            isFix = true;
            data._enhanceSkillList._enhanceNum = script._gradeScript[data.grade - 1]._enhanceNum;
        }
        if (isFix)
            SaveUnitData(data);

        return data;
    }

    //UnitSaveData
    public void SaveUnitData(UnitSaveData saveData)
    {
        // Writes the unit under its own key and, only if the unit is already cached, swaps the
        // cached object for this one. This keeps m_unitList in step for callers that loaded a
        // separate copy from storage; it never adds a new entry to the map.
        Util.SaveBinaryFormat(string.Format("UnitSaveData_{0}", saveData.unitIndex), saveData);
        if (m_unitList.ContainsKey(saveData.unitIndex))
        {
            m_unitList[saveData.unitIndex] = saveData;
        }
    }
    /// <summary>
    /// Returns whatever is stored under the unit's key, cast to UnitSaveData. Callers in this class
    /// treat a null result as no such unit.
    /// </summary>
    public UnitSaveData LoadUnitData(int unitIndex)
    {
        return (UnitSaveData)Util.LoadBinaryFormat(string.Format("UnitSaveData_{0}", unitIndex));
    }

    //List<int>
    public void SaveUnitList(List<int> unitList)
    {
        Util.SaveBinaryFormat("UnitList", unitList);
    }

    /// <summary>
    /// A missing list is created empty and saved at once, so later loads find the key.
    /// </summary>
    public List<int> LoadUnitList()
    {
        object obj = Util.LoadBinaryFormat("UnitList");
        if (obj == null)
        {
            List<int> unitList = new List<int>();
            SaveUnitList(unitList);
            return unitList;
        }
        
        return (List<int>)obj;
    }

    //EquipSaveData
    public void SaveEquipData(int unitIndex, EquipData saveData)
    {
        Util.SaveBinaryFormat(string.Format("EquipSaveData_{0}", unitIndex), saveData);
    }
    /// <summary>
    /// Follows the same create-on-miss rule as LoadUnitList: a unit with no equip data gets a new
    /// empty EquipData stored under its key.
    /// </summary>
    public EquipData LoadEquipData(int unitIndex)
    {
        object obj = Util.LoadBinaryFormat(string.Format("EquipSaveData_{0}", unitIndex));

        if (obj == null)
        {
            EquipData data = new EquipData();
            SaveEquipData(unitIndex, data);
            return data;
        }

        return (EquipData)obj;
    }

    //Team list sort
    public void SaveTeamListLineup(TeamLineupIndex lineupIndex)
    {
        Util.SaveBinaryFormat("TeamListLineup", lineupIndex);
    }
    /// <summary>
    /// Falls back to TeamLineupIndex.Name when nothing is stored; otherwise the stored value is
    /// unboxed as int before it is converted to the enum.
    /// </summary>
    public TeamLineupIndex LoadTeamListLineup()
    {
        object obj = Util.LoadBinaryFormat("TeamListLineup");
        if (obj == null)
        {
            return TeamLineupIndex.Name;
        }
        return (TeamLineupIndex)((int)obj);
    }
    public void SaveCompleteTransEnhance()
    {
        Util.SaveBinaryFormat("CompleteTransEnhance", true);
    }
    /// <summary>
    /// Only the key's presence is tested and the stored value is never read. No method in this
    /// class deletes the key, so once set it stays true.
    /// </summary>
    public bool LoadCompleteTransEnhance()
    {
        object obj = Util.LoadBinaryFormat("CompleteTransEnhance");
        if (obj == null)
        {
            return false;
        }
        return true;
    }
    public void SaveCompleteTransTurnSpeedEnhance()
    {
        Util.SaveBinaryFormat("CompleteTransTurnSpeedEnhance", true);
    }
    /// <summary>
    /// Uses the same presence-only test as LoadCompleteTransEnhance, for the first turn speed
    /// conversion flag.
    /// </summary>
    public bool LoadCompleteTransTurnSpeedEnhance()
    {
        object obj = Util.LoadBinaryFormat("CompleteTransTurnSpeedEnhance");
        if (obj == null)
        {
            return false;
        }
        return true;
    }
    public void SaveCompleteTransTurnSpeedEnhance2()
    {
        Util.SaveBinaryFormat("CompleteTransTurnSpeedEnhance2", true);
    }
    /// <summary>
    /// Uses the same presence-only test. This flag is set both by CheckTransTurnSpeedEnhance2System
    /// and by CheckTransTurnSpeedEnhanceSystem.
    /// </summary>
    public bool LoadCompleteTransTurnSpeedEnhance2()
    {
        object obj = Util.LoadBinaryFormat("CompleteTransTurnSpeedEnhance2");
        if (obj == null)
        {
            return false;
        }
        return true;
    }
    //MeetUnitList
    public void SaveMeetUnitList(List<int> unitList)
    {
        Util.SaveBinaryFormat("MeetUnitList", unitList);
    }

    /// <summary>
    /// Returns the stored met-unit list, creating and saving an empty one when it is absent.
    /// </summary>
    public List<int> LoadMeetUnitList()
    {
        object obj = Util.LoadBinaryFormat("MeetUnitList");
        if (obj == null)
        {
            List<int> unitList = new List<int>();
            SaveMeetUnitList(unitList);
            return unitList;
        }
        return (List<int>)obj;
    }

    //PlayerUnitList
    public void SavePlayerList(List<int> unitList)
    {
        Util.SaveBinaryFormat("PlayerUnitList", unitList);
    }
    /// <summary>
    /// Returns the stored player list. When none exists, it creates five player units, each set up
    /// by SetTeamUnitIndex and then forced to level 3, saves them, selects the first as the player
    /// unit and stores the list. FirstSettingAfterPlay, IsPlayerUnit and ResetCurrHp all call this,
    /// so whichever runs first on a fresh profile creates these units.
    /// </summary>
    public List<int> LoadPlayerUnitList()
    {
        object obj = Util.LoadBinaryFormat("PlayerUnitList");
        if (obj != null)
            return (List<int>)obj;

        List<int> unitList = new List<int>();

        int unitIndex = Util.ChangeFromUnitNameToUnitIndex("PlayerAttacker");
        UnitSaveData data = new UnitSaveData();
        SetTeamUnitIndex(unitIndex, data);
        // Level 3 overrides the start level set inside SetTeamUnitIndex; stamina, grade and skills
        // keep the values it assigned.
        data._level = 3;
        // SaveUnitData stores the unit without caching it, since the map has no entry for it yet.
        // FirstSettingAfterPlay caches it when it walks the returned list.
        SaveUnitData(data);
        unitList.Add(unitIndex);
        // Only the first default unit becomes the selected player.
        SavePlayerUnitIndex(unitIndex);

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("PlayerDefender");
        data = new UnitSaveData();
        SetTeamUnitIndex(unitIndex, data);
        data._level = 3;
        SaveUnitData(data);
        unitList.Add(unitIndex);

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("PlayerRanger");
        data = new UnitSaveData();
        SetTeamUnitIndex(unitIndex, data);
        data._level = 3;
        SaveUnitData(data);
        unitList.Add(unitIndex);

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("PlayerMagician");
        data = new UnitSaveData();
        SetTeamUnitIndex(unitIndex, data);
        data._level = 3;
        SaveUnitData(data);
        unitList.Add(unitIndex);

        unitIndex = Util.ChangeFromUnitNameToUnitIndex("PlayerHealer");
        data = new UnitSaveData();
        SetTeamUnitIndex(unitIndex, data);
        data._level = 3;
        SaveUnitData(data);
        unitList.Add(unitIndex);
        
        SavePlayerList(unitList);

        return unitList;
    }
    public void SavePlayerUnitIndex(int unitIndex)
    {
        Util.SaveBinaryFormat("SelectPlayerUnitIndex", unitIndex);
    }
    /// <summary>
    /// Unboxes the stored object directly, so a selected index must already be saved, either by
    /// LoadPlayerUnitList's default path or by GoogleLoadData's SelectPlayer attribute. Unboxing a
    /// missing value throws.
    /// </summary>
    public int LoadPlayerUnitIndex()
    {
        return (int)Util.LoadBinaryFormat("SelectPlayerUnitIndex");
    }
    
    //Set
    public void SetTeamUnitIndex(int unitIndex, UnitSaveData data)
    {
        // Fills a UnitSaveData from the unit's script: start level and grade, script max grade,
        // enhance and select-slot counts from the start grade's entry, and stamina 100 of 100.
        // Every slot whose GetSkillIndex result is nonzero gets a level 1 skill. Nothing is saved
        // here; callers do that.
        data._unitIndex = unitIndex;
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);

        data._name = script._unitName;
        data._level = script._startLevel;
        data._grade = script._startGrade;
        data._maxGrade = script._maxGrade;
        data._enhanceSkillList._enhanceNum = script._gradeScript[data._grade - 1]._enhanceNum;
        data._selectSkillnum = script._gradeScript[data._grade - 1]._numSkillSlot;
        data._maxStamina = 100;
        data._currStamina = 100;

        // A 0 from GetSkillIndex means the slot gets no skill and is left unset.
        for (SkillSlotIndex i = SkillSlotIndex.Start; i < SkillSlotIndex.Max; i++)
        {
            int skillIndex = script.GetSkillIndex(i, data._grade, false);
            if (skillIndex == 0)
                continue;
            SkillSaveData skillData = new SkillSaveData();
            skillData._slotIndex = i;
            skillData._skillIndex = skillIndex;
            skillData._level = 1;
            data._skillListInfo[(int)i] = skillData;
        }
    }

    /// <summary>
    /// Looks up a script by the string passed as unitIndex, adds the unit with the debug settings
    /// of the int overload, then calls StrengthenSkill four times on each of ten fixed slots.
    /// StrengthenSkill skips empty slots, so each filled one goes from level 1 to 5, and each call
    /// adds one to the unit and player strengthen counters. Returns null without adding anything
    /// when no script matches.
    /// </summary>
    public UnitSaveData AddTeamMate(string unitIndex)
    {
        UnitScript script = ScriptManager.Instance.GetUnitScriptByUnitIndexName(unitIndex);
        if (script == null)
            return null;
        // With debug true the unit is set to level 40 and its max grade, or to level 50 when that
        // grade is 4.
        UnitSaveData _saveData = AddTeamMate(script._unitIndex, true);

        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Start);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Recovery);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Attack);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong1);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong2);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong3);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong4);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong5);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong6);
        }
        for (int j = 0; j < 4; j++)
        {
            UserInfo.Instance.teamData.StrengthenSkill(_saveData.unitIndex, SkillSlotIndex.Belong7);
        }
        return _saveData;
    }
    /// <summary>
    /// Creates a unit from its script, saves it, appends its index to the stored mate list and
    /// caches it. The index must not already be cached, since Dictionary.Add throws on a duplicate
    /// key. With debug set, the skill slots, select count and enhance count keep the start-grade
    /// values until CheckChangeSkillData next runs for the unit.
    /// </summary>
    public UnitSaveData AddTeamMate(int index, bool debug = false)
    {
        UnitSaveData _saveData = new UnitSaveData();

        SetTeamUnitIndex(index, _saveData);

        if (debug == true)
        {
            _saveData._level = 40;
            _saveData._grade = _saveData.maxGrade;
            if (_saveData._grade == 4)
                _saveData._level = 50;
        }

        SaveUnitData(_saveData);

        List<int> unitList = LoadUnitList();
        unitList.Add(index);
        SaveUnitList(unitList);

        m_unitList.Add(index, _saveData);

        // TimerManager.Instance is tested with Unity's object truth check, so the stamina timer
        // starts only when a manager exists.
        if (TimerManager.Instance)
            TimerManager.Instance.AddStaminaTimer(index);

        // The AddTeamMate event is sent only while a QuestManager exists, with the boxed unit
        // index as its single parameter.
        if (QuestManager.Instance != null)
        {
            object[] param = new object[] { (int)index };
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AddTeamMate, param);
        }

        return _saveData;
    }
    /// <summary>
    /// Rebuilds one unit from a Player or Mate element written by GoogleSaveData. Attributes are
    /// parsed before child elements, which matters because each Rune child is equipped under
    /// _saveData.unitIndex and needs UnitIndex already set. Unknown attribute names are logged and
    /// skipped, and a malformed number makes int.Parse throw partway through.
    /// </summary>
    public void AddTeamMate(bool player, XmlNode teamNode)
    {
        UnitSaveData _saveData = new UnitSaveData();

        foreach (XmlAttribute attr in teamNode.Attributes)
        {
            switch (attr.Name)
            {
                case "UnitIndex":
                    _saveData._unitIndex = int.Parse(attr.Value);
                    break;
                case "Exp":
                    _saveData._exp = int.Parse(attr.Value);
                    break;
                case "Level":
                    _saveData._level = int.Parse(attr.Value);
                    break;
                case "Grade":
                    _saveData._grade = int.Parse(attr.Value);
                    break;
                case "MaxGrade":
                    _saveData._maxGrade = int.Parse(attr.Value);
                    break;
                case "CurrStamina":
                    _saveData._currStamina = int.Parse(attr.Value);
                    break;
                case "MaxStamina":
                    _saveData._maxStamina = int.Parse(attr.Value);
                    break;
                case "LastStaminaTime":
                    _saveData._lastStaminaTime.totalSeconds = int.Parse(attr.Value);
                    break;
                case "CurrHp":
                    _saveData._currHp = int.Parse(attr.Value);
                    break;
                case "MaxHp":
                    _saveData._maxHp = int.Parse(attr.Value);
                    break;
                case "SelectSkillnum":
                    _saveData._selectSkillnum = int.Parse(attr.Value);
                    break;
                case "NumBattle":
                    _saveData._numBattle = int.Parse(attr.Value);
                    break;
                case "NumVictory":
                    _saveData._numVictory = int.Parse(attr.Value);
                    break;
                case "NumLose":
                    _saveData._numLose = int.Parse(attr.Value);
                    break;
                case "ConnectionPoint":
                    _saveData._connectionPoint = int.Parse(attr.Value);
                    break;
                case "NumCompleteArbeit":
                    _saveData._numCompleteArbeit = int.Parse(attr.Value);
                    break;
                case "NumEnhance":
                    _saveData._numEnhance = int.Parse(attr.Value);
                    break;
                case "RemainJoinTime":
                    _saveData._remainJoinTime.totalSeconds = int.Parse(attr.Value);
                    break;
                case "NumGiveupArbeit":
                    _saveData._numGiveupArbeit = int.Parse(attr.Value);
                    break;
                case "NumLearnSkill":
                    _saveData._numLearnSkill = int.Parse(attr.Value);
                    break;
                case "NumStrengthenSkill":
                    _saveData._numStrengthenSkill = int.Parse(attr.Value);
                    break;
                default:
                    Debug.LogError("No Name!!!");
                    break;
            }
        }

        for (int i = 0; i < teamNode.ChildNodes.Count; i++)
        {
            XmlNode childNode = teamNode.ChildNodes[i];

            switch (childNode.Name)
            {
                case "Skill":
                    {
                        SkillSaveData skillData = new SkillSaveData();
                        foreach (XmlAttribute attr in childNode.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "Index":
                                    skillData._skillIndex = int.Parse(attr.Value);
                                    break;
                                case "Level":
                                    skillData._level = int.Parse(attr.Value);
                                    break;
                                case "SlotIndex":
                                    // Enum.Parse accepts the enum names that ToString produced on
                                    // save, and numeric strings as well.
                                    skillData._slotIndex = (SkillSlotIndex)System.Enum.Parse(typeof(SkillSlotIndex), attr.Value);
                                    break;
                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }

                        // The skill goes into the slot named by its own SlotIndex attribute,
                        // mirroring how GoogleSaveData wrote _slotIndex.
                        _saveData._skillListInfo[(int)skillData._slotIndex] = skillData;
                    }
                    break;
                case "Rune":
                    {
                        // arrayIndex stays 0 if the Rune element has no Index attribute, which
                        // puts the rune in equip slot 0.
                        int arrayIndex = 0;
                        EnhanceRuneSaveData runeData = new EnhanceRuneSaveData();

                        foreach (XmlAttribute attr in childNode.Attributes)
                        {
                            switch (attr.Name)
                            {
                                case "Index":
                                    arrayIndex = int.Parse(attr.Value);
                                    break;
                                case "ItemIndex":
                                    runeData._itemIndex = int.Parse(attr.Value);
                                    break;
                                case "ItemGrade":
                                    runeData._itemGrade = (ItemGrade)Enum.Parse(typeof(ItemGrade), attr.Value);
                                    break;
                                default:
                                    Debug.LogError("No Name!!!");
                                    break;
                            }
                        }

                        // Children other than Main and Support fall through the switch without
                        // being logged.
                        for (int j = 0; j < childNode.ChildNodes.Count; j++)
                        {
                            XmlNode statusNode = childNode.ChildNodes[j];

                            switch (statusNode.Name)
                            {
                                case "Main":
                                    {
                                        int statusArrayIndex = 0;
                                        EnhanceRuneStatusData statusData = new EnhanceRuneStatusData();

                                        foreach (XmlAttribute attr in statusNode.Attributes)
                                        {
                                            switch (attr.Name)
                                            {
                                                case "Array":
                                                    statusArrayIndex = int.Parse(attr.Value);
                                                    break;
                                                case "Status":
                                                    statusData._status = (EnhanceStatusIndex)Enum.Parse(typeof(EnhanceStatusIndex), attr.Value);
                                                    break;
                                                case "Level":
                                                    statusData._level = int.Parse(attr.Value);
                                                    break;
                                                default:
                                                    Debug.LogError("No Name!!!");
                                                    break;
                                            }
                                        }
                                        // Array must be a valid position in _mainStatus, because
                                        // it indexes the array directly; the same holds for
                                        // _supportStatus below.
                                        runeData._mainStatus[statusArrayIndex] = statusData;
                                    }
                                    break;
                                case "Support":
                                    {
                                        int statusArrayIndex = 0;
                                        EnhanceRuneStatusData statusData = new EnhanceRuneStatusData();

                                        foreach (XmlAttribute attr in statusNode.Attributes)
                                        {
                                            switch (attr.Name)
                                            {
                                                case "Array":
                                                    statusArrayIndex = int.Parse(attr.Value);
                                                    break;
                                                case "Status":
                                                    statusData._status = (EnhanceStatusIndex)Enum.Parse(typeof(EnhanceStatusIndex), attr.Value);
                                                    break;
                                                case "Level":
                                                    statusData._level = int.Parse(attr.Value);
                                                    break;
                                                default:
                                                    Debug.LogError("No Name!!!");
                                                    break;
                                            }
                                        }
                                        runeData._supportStatus[statusArrayIndex] = statusData;
                                    }
                                    break;
                            }
                        }

                        // Equip loads or creates this unit's EquipData, stores a copy of runeData
                        // in the slot and saves it. It also adds one to playerData.numEnhance for
                        // every restored rune.
                        Equip(_saveData.unitIndex, arrayIndex, runeData);
                    }
                    break;
            }
        }

        // The unit is saved before it is listed, and SaveUnitData leaves the map alone because the
        // unit is not cached yet.
        SaveUnitData(_saveData);

        if (player)
        {
            // Player units join m_playerList, which is then stored as the player list. They are
            // not added to the stored mate list and get no stamina timer here.
            m_playerList.Add(_saveData.unitIndex);
            SavePlayerList(m_playerList);
        }
        else
        {
            List<int> unitList = LoadUnitList();
            unitList.Add(_saveData.unitIndex);
            SaveUnitList(unitList);

            if (TimerManager.Instance)
                TimerManager.Instance.AddStaminaTimer(_saveData.unitIndex);
        }

        // Dictionary.Add throws if a unit index appears twice in the backup; GoogleLoadData clears
        // the map beforehand, so earlier sessions cannot collide.
        m_unitList.Add(_saveData.unitIndex, _saveData);
    }

    /// <summary>
    /// Creates the practice unit in memory only: its grade is forced to 1 and its level set to the
    /// argument after SetTeamUnitIndex, with nothing saved or cached in m_unitList. Skills, select
    /// count and enhance count come from the script's start grade. Calling again replaces the
    /// previous practice unit.
    /// </summary>
    public void AddPracticeTeamMate(int level)
    {
        int unitIndex = Util.ChangeFromUnitNameToUnitIndex("Naby");
        m_nabyData = new UnitSaveData();
        SetTeamUnitIndex(unitIndex, m_nabyData);
        m_nabyData._grade = 1;
        m_nabyData._level = level;

        if(TownScene.Instance != null)
        {
            TownScene.Instance.m_teamManager.m_teamListPanel.AddNaby();
        }
    }

    /// <summary>
    /// Drops the practice unit, closes the skill learn, skill, enhance, evolution, strengthen and
    /// combination panels, reopens the team list, then removes the practice entry and re-sorts it.
    /// </summary>
    public void RemovePracticeTeamMate()
    {
        m_nabyData = null;

        TownScene.Instance.m_skillLearnPanel.ClosePanel();
        TownScene.Instance.m_skillPanel.ClosePanel();
        TownScene.Instance.m_enhancePanel.ClosePanel();
        TownScene.Instance.m_evolutionPanel.ClosePanel();
        TownScene.Instance.m_teamManager.m_strengthenPanel.ClosePanel();
        TownScene.Instance.m_teamManager.m_combinationPanel.ClosePanel();
        TownScene.Instance.m_teamManager.m_teamListPanel.OpenPanel();

        if (TownScene.Instance != null)
        {
            TownScene.Instance.m_teamManager.m_teamListPanel.RemoveNaby();
            TownScene.Instance.m_teamManager.m_teamListPanel.TeammateSort();
        }
    }
    //Get
    public UnitSaveData GetTeamMateByUnitIndex(int unitIndex)
    {
        // Cached units take precedence: the practice unit is returned only when no cached unit has
        // the same index. Returns null when neither matches.
        if (m_unitList.ContainsKey(unitIndex) == false)
        {
            if (m_nabyData != null)
            {
                if (m_nabyData.unitIndex == unitIndex)
                {
                    return m_nabyData;
                }
            }

            return null;
        }

        return m_unitList[unitIndex];
    }

    /// <summary>
    /// value is a percentage of max stamina: it is scaled by 0.01, passed through Util.Upper and
    /// added, then capped at max. For example, an added 20 on current 90 with max 100 ends at 100.
    /// </summary>
    public void RecoveryStamina(int unitIndex, int value)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        int addStamina = Util.Upper(saveData._maxStamina * value * 0.01f);
        saveData._currStamina += addStamina;
        if (saveData._currStamina >= saveData._maxStamina)
            saveData._currStamina = saveData._maxStamina;

        SaveUnitData(saveData);
    }
    /// <summary>
    /// Each call also counts one battle for the unit. No lower bound is applied to the resulting
    /// stamina.
    /// </summary>
    public void UseStamina(int unitIndex, int useStamina)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._currStamina -= useStamina;

        saveData._numBattle += 1;

        SaveUnitData(saveData);
    }
    /// <summary>
    /// Sets stamina directly, with no cap against max.
    /// </summary>
    public void SetCurrStamina(int unitIndex, int currStamina)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._currStamina = currStamina;

        SaveUnitData(saveData);
    }
    /// <summary>
    /// Adds stamina without the cap that RecoveryStamina applies.
    /// </summary>
    public void AddStamina(int unitIndex, int addStamina)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._currStamina += addStamina;

        SaveUnitData(saveData);
    }
    /// <summary>
    /// Replaces the stored last-stamina time, whereas AddLastStaminaTime adds to it with TimeData's
    /// + operator.
    /// </summary>
    public void SetLastStaminaTime(int unitIndex, TimeData tiemdata)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._lastStaminaTime = tiemdata;

        SaveUnitData(saveData);
    }
    public void AddLastStaminaTime(int unitIndex, TimeData tiemdata)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._lastStaminaTime += tiemdata;

        SaveUnitData(saveData);
    }
    /// <summary>
    /// Each level up refills stamina to max and counts toward playerData.numLevelUpUnit; exp is not
    /// touched here.
    /// </summary>
    public void LevelUp(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        saveData._level += 1;
        saveData._currStamina = saveData._maxStamina;
        SaveUnitData(saveData);
        UserInfo.Instance.playerData.numLevelUpUnit++;
    }
    /// <summary>
    /// Raises the grade by one, sets the enhance count from the new grade's entry, then saves
    /// before calling CheckChangeSkillData. The save must come first because that method reloads
    /// the unit from storage; otherwise the realignment would see the old grade. The new grade must
    /// have an entry in _gradeScript.
    /// </summary>
    public void DoEvolution(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._grade++;
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
        saveData.enhanceSkillList._enhanceNum = script._gradeScript[saveData._grade - 1]._enhanceNum;
        
        SaveUnitData(saveData);

        CheckChangeSkillData(unitIndex);
        UserInfo.Instance.playerData.numEvolution++;
    }
    
    /// <summary>
    /// Raises max grade (by 2 for a script max grade of 3, else by 1), resets level to 1 and exp to
    /// 0 while keeping the current grade, rebuilds skills from the current grade's entry, and moves
    /// every equipped rune into the rune inventory. For example, script max 3 with stored max 3
    /// gives 5, and script max 4 with stored max 4 gives 5.
    /// </summary>
    public void DoRebirth(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
        if(script._maxGrade == 3)
        {
            saveData._maxGrade += 2;
        }
        else
        {
            saveData._maxGrade += 1;
        }
        saveData._level = 1;
        saveData._exp = 0;
        saveData.enhanceSkillList._enhanceNum = script._gradeScript[saveData._grade - 1]._enhanceNum;
        saveData._selectSkillnum = script._gradeScript[saveData._grade - 1]._numSkillSlot;

        // Every slot is cleared first. Only slots Start through Select3 are then refilled, at
        // level 1, wherever the grade entry's index is nonzero.
        for (SkillSlotIndex i = SkillSlotIndex.Start; i < SkillSlotIndex.Max; i++)
        {
            saveData.skillListInfo[(int)i] = null;
        }

        for (SkillSlotIndex i = SkillSlotIndex.Start; i <= SkillSlotIndex.Select3; i++)
        {
            int skillIndex = script._gradeScript[saveData._grade - 1]._skillIndex[(int)i];
            if (skillIndex == 0)
                continue;
            SkillSaveData newSkill = new SkillSaveData();
            newSkill._skillIndex = skillIndex;
            newSkill._slotIndex = (SkillSlotIndex)i;
            newSkill._level = 1;
            saveData.skillListInfo[(int)i] = newSkill;
        }

        SaveUnitData(saveData);

        // Each rune is handed to the inventory before its slot is nulled, and the emptied
        // EquipData is saved once at the end.
        EquipData equipData = LoadEquipData(unitIndex);
        for (int i = 0; i < equipData._equipData.Length; i++)
        {
            if (equipData._equipData[i] == null)
                continue;

            UserInfo.Instance.enhanceRuneData.AddEnhanceRune(equipData._equipData[i]);
            equipData._equipData[i] = null;
        }

        SaveEquipData(unitIndex, equipData);
    }

    //Equipment
    public void Equip(int unitIndex, int arrayIndex, EnhanceRuneSaveData runeData)
    {
        // Stores a copy made with Copy rather than runeData itself, so callers such as the
        // conversion methods can reuse one EnhanceRuneSaveData object between calls. Any rune
        // already in the slot is replaced, and playerData.numEnhance rises by one per call.
        EquipData equipData = LoadEquipData(unitIndex);
        EnhanceRuneSaveData newRuneData = new EnhanceRuneSaveData();
        newRuneData.Copy(runeData);
        equipData._equipData[arrayIndex] = newRuneData;
        SaveEquipData(unitIndex, equipData);
        UserInfo.Instance.playerData.numEnhance++;
    }

    public void UnEquip(int unitIndex, int arrayIndex)
    {
        EquipData equipData = LoadEquipData(unitIndex);
        // Nulls one slot and saves; GetEquipNum no longer counts that slot afterwards.
        equipData._equipData[arrayIndex] = null;
        SaveEquipData(unitIndex, equipData);
    }

    /// <summary>
    /// Counts only slots that hold a rune whose _mainStatus array exists; a null slot, or a rune
    /// with a null _mainStatus, is not counted.
    /// </summary>
    public int GetEquipNum(int unitIndex)
    {
        EquipData equipData = LoadEquipData(unitIndex);
        int num = 0;
        for (int i = 0; i < equipData._equipData.Length; i++)
        {
            if (equipData._equipData[i] == null)
                continue;

            if (equipData._equipData[i]._mainStatus == null)
                continue;
            
            num++;
        }

        return num;
    }

    /// <summary>
    /// Records one enhance on slot arrayIndex. The entry is created if empty, its stat index and
    /// value are overwritten rather than summed, and its own count and the unit's total _currNum
    /// each rise by 1. For example, an entry with _enhanceNum 2 becomes 3 and _currNum 6 becomes 7.
    /// For the practice unit the change stays in memory; any other unit also gets _numEnhance and
    /// playerData.numEnhance raised and is saved.
    /// </summary>
    public void EnhanceChange(int unitIndex, int arrayIndex, StatusIndex index, float value)
    {
        if (m_nabyData != null && unitIndex == m_nabyData._unitIndex)
        {
            EnhanceSkill data = m_nabyData._enhanceSkillList._enhanceList[arrayIndex];
            if (data == null)
                data = new EnhanceSkill();
            m_nabyData._enhanceSkillList._currNum += 1;
            data._index = index;
            data._value = value;
            data._enhanceNum += 1;
            m_nabyData._enhanceSkillList._enhanceList[arrayIndex] = data;
            return;
        }

        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        EnhanceSkill subData = saveData._enhanceSkillList._enhanceList[arrayIndex];
        if (subData == null)
            subData = new EnhanceSkill();
        saveData._enhanceSkillList._currNum += 1;
        subData._index = index;
        subData._value = value;
        subData._enhanceNum += 1;
        saveData._enhanceSkillList._enhanceList[arrayIndex] = subData;
        saveData._numEnhance += 1;
        SaveUnitData(saveData);

        UserInfo.Instance.playerData.numEnhance++;
    }

    /// <summary>
    /// Removes an enhance entry and subtracts its count from the unit total; for example, _currNum
    /// 7 with an entry count of 3 leaves 4. The slot must hold an entry, and the practice unit is
    /// changed only in memory.
    /// </summary>
    public void EnhanceDelete(int unitIndex, int arrayIndex)
    {
        if (m_nabyData != null && unitIndex == m_nabyData._unitIndex)
        {
            m_nabyData._enhanceSkillList._currNum -= m_nabyData._enhanceSkillList._enhanceList[arrayIndex]._enhanceNum;
            m_nabyData._enhanceSkillList._enhanceList[arrayIndex] = null;
            return;
        }

        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._enhanceSkillList._currNum -= saveData._enhanceSkillList._enhanceList[arrayIndex]._enhanceNum;
        saveData._enhanceSkillList._enhanceList[arrayIndex] = null;
        SaveUnitData(saveData);
    }

    // skill
    public SkillSaveData LearnSkill(int unitIndex, SkillSlotIndex slotIndex, int buySkillIndex)
    {
        // Overwrites slotIndex with a new level 1 skill, whatever was there, and counts it for the
        // unit and the player. IsEnableLearnSkill below tests whether the skill is already held;
        // this method does not.
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return null;

        SkillSaveData skillData = new SkillSaveData();
        skillData._slotIndex = slotIndex;
        skillData._skillIndex = buySkillIndex;
        skillData._level = 1;
        saveData._skillListInfo[(int)slotIndex] = skillData;

        saveData._numLearnSkill += 1;
        SaveUnitData(saveData);
        UserInfo.Instance.playerData.numLearnSkill++;

        return skillData;
    }
    /// <summary>
    /// Reads the cached or practice unit through GetTeamMateByUnitIndex rather than storage.
    /// Returns false when the unit is unknown or any slot already holds buySkillIndex.
    /// </summary>
    public bool IsEnableLearnSkill(int unitIndex, int buySkillIndex)
    {
        UnitSaveData saveData = GetTeamMateByUnitIndex(unitIndex);
        if (saveData == null)
            return false;
        for (int i = (int)SkillSlotIndex.Start; i < (int)SkillSlotIndex.Max; i++)
        {
            if (saveData._skillListInfo[i] == null)
                continue;

            if (saveData._skillListInfo[i]._skillIndex == buySkillIndex)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Clears one slot and counts the removal only in playerData; the unit's own counters are
    /// unchanged.
    /// </summary>
    public void RemoveSkill(int unitIndex, SkillSlotIndex slotIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        saveData._skillListInfo[(int)slotIndex] = null;
        SaveUnitData(saveData);
        UserInfo.Instance.playerData.numRemoveSkill++;
    }
    /// <summary>
    /// Empty slots are skipped without counting. Otherwise the slot level rises by 1 with no cap
    /// here, and both the unit's and the player's strengthen counts rise.
    /// </summary>
    public void StrengthenSkill(int unitIndex, SkillSlotIndex slotIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        if (saveData._skillListInfo[(int)slotIndex] == null)
            return;

        saveData._skillListInfo[(int)slotIndex]._level += 1;
        
        saveData._numStrengthenSkill += 1;
        SaveUnitData(saveData);
        UserInfo.Instance.playerData.numStrengthenSkill++;
    }
    
    /// <summary>
    /// Sets the current HP of every player unit and every mate to the max HP computed by
    /// Util.CalcStatus for its stored level and grade, passed through Util.Lower. Each listed index
    /// must have stored data. The player list comes from LoadPlayerUnitList, so on a fresh profile
    /// this creates the default player units.
    /// </summary>
    public void ResetCurrHp()
    {
        List<int> playerUnitList = LoadPlayerUnitList();
        for (int i = 0; i < playerUnitList.Count; i++)
        {
            UnitSaveData saveData = LoadUnitData(playerUnitList[i]);
            UnitStatus unitStatus = Util.CalcStatus(null, TeamIndex.PLAYER, saveData._unitIndex, saveData._level, saveData._grade);
            saveData._currHp = Util.Lower(unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint));

            SaveUnitData(saveData);

            unitStatus = null;
        }

        List<int> unitList = LoadUnitList();
        for (int i = 0; i < unitList.Count; i++)
        {
            UnitSaveData saveData = LoadUnitData(unitList[i]);
            UnitStatus unitStatus = Util.CalcStatus(null, TeamIndex.PLAYER, saveData._unitIndex, saveData._level, saveData._grade);
            saveData._currHp = Util.Lower(unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint));
            SaveUnitData(saveData);

            unitStatus = null;
        }
    }

    /// <summary>
    /// Halves the current HP of each listed unit with integer division, so 75 becomes 37. Zero
    /// entries are skipped, and each nonzero index must have stored data.
    /// </summary>
    public void LoseEndlessDungeon(int[] endlessList)
    {
        for (int i = 0; i < endlessList.Length; i++)
        {
            if (endlessList[i] == 0)
                continue;

            UnitSaveData saveData = LoadUnitData(endlessList[i]);
            saveData._currHp /= 2;

            SaveUnitData(saveData);
        }
    }

    /// <summary>
    /// Player units are left untouched; only mates have their HP set.
    /// </summary>
    public void SetCurrHp(int unitIndex, int currHp)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;

        if (IsPlayerUnit(unitIndex))
            return;
        
        saveData._currHp = currHp;

        SaveUnitData(saveData);
    }
    
    /// <summary>
    /// Requires a stored selected player index whose unit is cached in m_unitList; otherwise the
    /// dictionary indexer throws KeyNotFoundException.
    /// </summary>
    public UnitSaveData GetPlayerUnitSaveData()
    {
        return m_unitList[LoadPlayerUnitIndex()];
    }
    /// <summary>
    /// Checks the stored player list rather than m_playerList, so it creates the default player
    /// units when none are stored.
    /// </summary>
    public bool IsPlayerUnit(int unitIndex)
    {
        List<int> playerList = LoadPlayerUnitList();
        if (playerList.Contains(unitIndex) == false)
            return false;

        return true;
    }
    /// <summary>
    /// Duplicates are ignored. After an addition, the teammate panel re-sorts its list when one
    /// exists.
    /// </summary>
    public void AddMeetUnit(int unitIndex)
    {
        List<int> meetList = LoadMeetUnitList();
        if (meetList.Contains(unitIndex))
            return;

        meetList.Add(unitIndex);
        SaveMeetUnitList(meetList);

        if (TeammatePanel.Instance)
        {
            TeammatePanel.Instance.m_teamListPanel.TeammateSort();
        }
    }
    public bool IsMeetUnit(int unitIndex)
    {
        List<int> meetList = LoadMeetUnitList();
        if (meetList.Contains(unitIndex) == false)
            return false;

        return true;
    }
    public void AddExp(int unitIndex, int addExp)
    {
    }
    /// <summary>
    /// Adds exp to the selected player unit, levelling up while remaining exp covers the gap to
    /// that level's _playerExp; each level resets exp to 0 and carries the rest forward. For
    /// example, level 5 with exp 30, table values 100 for level 5 and 120 for level 6, and 150
    /// added: the gap of 70 is paid, leaving 80 at level 6 with exp 0. Since 80 is less than 120,
    /// the unit ends at level 6 with exp 80.
    /// </summary>
    public void AddPlayerExp(int addExp)
    {
        int remainExp = addExp;

        int maxPlayerLevel = UserInfo.Instance.playerData.maxPlayerLevel;

        UnitSaveData saveData = LoadUnitData(LoadPlayerUnitIndex());

        while (true)
        {
            // The loop ends only when remaining exp falls short of a level's requirement; there is
            // no level cap inside it.
            LevelExpTable expScript = ScriptManager.Instance.GetLevelExpTable(saveData._level);
            // needExp is zero or negative when stored exp already reaches the table value. In that
            // case even remainExp 0 passes the test below, the unit levels up, and the surplus is
            // added to remainExp.
            int needExp = expScript._playerExp - saveData.exp;

            if (remainExp < needExp)
            {
                saveData.exp += remainExp;
                break;
            }
            remainExp -= needExp;

            saveData._level += 1;
            saveData.exp = 0;
            
            if (saveData._level > maxPlayerLevel)
            {
                maxPlayerLevel = saveData._level;
            }
        }
        // maxPlayerLevel only grows here: it starts from the stored value and is raised whenever
        // the unit passes it. maxActionPoint is then 20 plus it, so a max level of 6 gives 26.
        UserInfo.Instance.playerData.maxPlayerLevel = maxPlayerLevel;

        UserInfo.Instance.playerData.maxActionPoint = (20 + UserInfo.Instance.playerData.maxPlayerLevel);

        SaveUnitData(saveData);
    }
    
    /// <summary>
    /// Gives the selected player unit exactly the exp needed to go from its current level to the
    /// cap for its grade. The cap is 20 for grade 1, rising by 10 per grade to 70 for grade 6, and
    /// 20 for any other grade. The sum covers table values for levels curLevel to cap - 1, so
    /// current exp carries over on top; for example, level 18 at grade 1 adds the values for levels
    /// 18 and 19. At or above the cap the sum is 0.
    /// </summary>
    public void SetMaxPlayerLevel()
    {
        UnitSaveData saveData = GetPlayerUnitSaveData();

        int curLevel = saveData.level;
        int maxLevel = 20;
        switch (saveData.grade)
        {
            case 1:
                maxLevel = 20;
                break;
            case 2:
                maxLevel = 30;
                break;
            case 3:
                maxLevel = 40;
                break;
            case 4:
                maxLevel = 50;
                break;
            case 5:
                maxLevel = 60;
                break;
            case 6:
                maxLevel = 70;
                break;
        }

        int expValue = 0;
        for (int i = curLevel; i < maxLevel; i++)
        {
            LevelExpTable expScript = ScriptManager.Instance.GetLevelExpTable(i);
            
            expValue += expScript._playerExp;
        }
        AddPlayerExp(expValue);
    }

    /// <summary>
    /// Each counter helper below loads the unit, bumps one field and saves, and does nothing when
    /// the unit has no stored data.
    /// </summary>
    public void AddVictory(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        saveData._numVictory++;
        SaveUnitData(saveData);
    }
    public void AddLose(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        saveData._numLose++;
        SaveUnitData(saveData);
    }
    public void AddCompleteArbeit(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        saveData._numCompleteArbeit++;
        SaveUnitData(saveData);
    }
    public void AddGiveupArbeit(int unitIndex)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        saveData._numGiveupArbeit++;
        SaveUnitData(saveData);
    }
    /// <summary>
    /// point is added with no bound, so a negative value lowers the total.
    /// </summary>
    public void AddConnectionPoint(int unitIndex, int point)
    {
        UnitSaveData saveData = LoadUnitData(unitIndex);
        if (saveData == null)
            return;
        saveData._connectionPoint += point;
        SaveUnitData(saveData);
    }
    
    /// <summary>
    /// Converts each cached unit's enhance entries into enhance rune items once, returning early
    /// after the CompleteTransEnhance flag is stored and setting it at the end. For each unit,
    /// entries are summed per StatusIndex, then each stat other than TurnSpeed is graded and split
    /// into runes. Runes up to the grade's _enhanceNum are equipped into slots 0, 1 and onward, and
    /// the rest go to the rune inventory. The units' enhance lists themselves are not changed.
    /// </summary>
    public void CheckTransEnhanceSystem()
    {
        if (LoadCompleteTransEnhance() == true)
            return;

        // This dictionary is shared across units but cleared at the end of each unit, so totals
        // never mix units.
        Dictionary<StatusIndex, EnhanceSkill> enhanceList = new Dictionary<StatusIndex, EnhanceSkill>();

        Dictionary<int, UnitSaveData>.Enumerator enumer = m_unitList.GetEnumerator();

        while (enumer.MoveNext())
        {
            UnitScript script = ScriptManager.Instance.GetUnitScript(enumer.Current.Key);
            UnitSaveData data = enumer.Current.Value;
            for (int i = 0; i < data.enhanceSkillList._enhanceList.Length; i++)
            {
                EnhanceSkill subData = data.enhanceSkillList._enhanceList[i];

                if (subData == null)
                    continue;

                // Entries with the same stat index are merged; for example, counts 2 and 3 with
                // values 8 and 11 give count 5 and value 19.
                if (enhanceList.ContainsKey(subData._index) == false)
                {
                    EnhanceSkill enhance = new EnhanceSkill();
                    enhanceList.Add(subData._index, enhance);
                }

                enhanceList[subData._index]._enhanceNum += subData._enhanceNum;
                enhanceList[subData._index]._value += subData._value;
            }

            // One rune object is reused for every rune of this unit: Equip stores a copy, and the
            // fields are reset before each stat.
            EnhanceRuneSaveData runeData = new EnhanceRuneSaveData();

            runeData._mainStatus[0] = new EnhanceRuneStatusData();
            runeData._supportStatus[0] = new EnhanceRuneStatusData();

            // enhanceCount numbers this unit's runes across all its stats and decides which of
            // them are equipped.
            int enhanceCount = 0;

            Dictionary<StatusIndex, EnhanceSkill>.Enumerator listEnumer = enhanceList.GetEnumerator();

            while (listEnumer.MoveNext())
            {
                runeData._mainStatus[0]._level = 0;
                runeData._mainStatus[0]._status = EnhanceStatusIndex.None;
                runeData._supportStatus[0]._level = 0;
                runeData._supportStatus[0]._status = EnhanceStatusIndex.None;

                EnhanceStatusIndex enhanceStatusIndex;

                // The converted index also selects the enhance script whose _min and _max bound
                // the grading.
                enhanceStatusIndex = Util.ChangeEnhanceStatusIndexToStatusIndex(listEnumer.Current.Key);
                EnhanceSkillScript enhancaeScript = ScriptManager.Instance.GetEnhanceSkillScript(enhanceStatusIndex);

                // TurnSpeed stats are left for CheckTransTurnSpeedEnhanceSystem.
                if (enhanceStatusIndex == EnhanceStatusIndex.TurnSpeed)
                {
                    continue;
                }

                float max = 0, min = 0;
                switch (enhanceStatusIndex)
                {
                    case EnhanceStatusIndex.PhysicalDefence:
                    case EnhanceStatusIndex.MagicalDefence:
                        {
                            int originMax = 120;
                            int originMin = 10;

                            // Defence stats ignore the script and use fixed numbers. With count n
                            // = 3, max = 120 × 3 × 4 / 2 = 720 and min = 120 − 30 = 90, so the
                            // grade thresholds are 90 + 630 × 0.49 = 398.7 and 90 + 630 × 0.84 =
                            // 619.2.
                            max = (originMax * listEnumer.Current.Value._enhanceNum) * (listEnumer.Current.Value._enhanceNum + 1) / 2;
                            min = originMax - (originMin * listEnumer.Current.Value._enhanceNum);
                        }
                        break;
                    default:
                        // Other stats scale the script's bounds by 2 per enhance; for example,
                        // _min 1 and _max 5 with n = 4 give min 8 and max 40.
                        max = enhancaeScript._max * 2 * listEnumer.Current.Value._enhanceNum;
                        min = enhancaeScript._min * 2 * listEnumer.Current.Value._enhanceNum;
                        break;
                }
                
                // The summed value picks the grade by its position in [min, max]: up to 49% of the
                // way is Normal, up to 84% is High, and above that Highest. With min 8 and max 40,
                // values up to 23.68 are Normal and values up to 34.88 are High.
                if (listEnumer.Current.Value._value <= ((min) + (max - min) * 0.490f))
                {
                    runeData._itemGrade = ItemGrade.Normal;
                }
                else if (listEnumer.Current.Value._value <= (min + (max - min) * 0.840f))
                {
                    runeData._itemGrade = ItemGrade.High;
                }
                else
                {
                    runeData._itemGrade = ItemGrade.Highest;
                }
               
                // The grade is then overridden by count. A unit whose total _currNum is below 16
                // (21 when the script max grade is 4) needs at least 5 merged enhances to keep the
                // computed grade, otherwise at least 3; fewer forces Normal. Defence stats that
                // meet the count become Highest regardless of their value.
                int maxEnhanceNum = 16;
                if (script._maxGrade == 4)
                    maxEnhanceNum = 21;
                
                if (data.enhanceSkillList._currNum < maxEnhanceNum)
                {
                    if (listEnumer.Current.Value._enhanceNum < 5)
                        runeData._itemGrade = ItemGrade.Normal;
                    else
                    {
                        switch (enhanceStatusIndex)
                        {
                            case EnhanceStatusIndex.PhysicalDefence:
                            case EnhanceStatusIndex.MagicalDefence:
                                runeData._itemGrade = ItemGrade.Highest;
                                break;
                        }
                    }
                }
                else
                {
                    if(listEnumer.Current.Value._enhanceNum < 3)
                        runeData._itemGrade = ItemGrade.Normal;
                    else
                    {
                        switch (enhanceStatusIndex)
                        {
                            case EnhanceStatusIndex.PhysicalDefence:
                            case EnhanceStatusIndex.MagicalDefence:
                                runeData._itemGrade = ItemGrade.Highest;
                                break;
                        }
                    }
                }

                // The item index depends only on the final grade, so every rune for this stat
                // shares it.
                runeData._itemIndex = Util.GetEnhanceRuneItemIndexByGrade(runeData._itemGrade);
                runeData._mainStatus[0]._status = enhanceStatusIndex;

                // Splits the merged count into runes of up to five enhances each, at 2 levels per
                // enhance. A count of 12 gives levels 10, 10 and 4 (12 → 7 → 2 → 0), and the count
                // held in enhanceList is used up along the way.
                while (true)
                {
                    if (listEnumer.Current.Value._enhanceNum == 0)
                        break;

                    if (listEnumer.Current.Value._enhanceNum > 5)
                    {
                        runeData._mainStatus[0]._level = 10;
                        listEnumer.Current.Value._enhanceNum -= 5;
                    }
                    else
                    {
                        runeData._mainStatus[0]._level = listEnumer.Current.Value._enhanceNum * 2;
                        listEnumer.Current.Value._enhanceNum = 0;
                    }

                    enhanceCount++;

                    runeData._supportStatus[0]._level = 0;
                    runeData._supportStatus[0]._status = EnhanceStatusIndex.None;

                    EnhanceStatusIndex supportEnhanceStatusIndex = EnhanceStatusIndex.None;
                    // Each rune rolls Util.IsSuccessChance(5) for a random support stat at level
                    // 2. Runes that miss keep the None support set just above.
                    int enhanceChance = 5;
                    bool isSuccessChance = Util.IsSuccessChance(enhanceChance);
                    if (isSuccessChance)
                    {
                        supportEnhanceStatusIndex = Util.GetRandomEnhanceStatus();
                        runeData._supportStatus[0]._status = supportEnhanceStatusIndex;
                        runeData._supportStatus[0]._level = 2;
                    }
                    
                    // Runes numbered 1 to the current grade's _enhanceNum go into equip slots 0 to
                    // _enhanceNum - 1, overwriting what those slots held; later runes go to the
                    // inventory. With _enhanceNum 3 and five runes, three are equipped and two are
                    // stored.
                    if (enhanceCount <= script._gradeScript[data.grade - 1]._enhanceNum)
                        Equip(enumer.Current.Key, enhanceCount - 1, runeData);
                    else
                        UserInfo.Instance.enhanceRuneData.AddEnhanceRune(runeData);
                }
            }

            runeData = null;
            enhanceList.Clear();
        }

        // The flag is saved only after every cached unit has been processed.
        SaveCompleteTransEnhance();
    }
    /// <summary>
    /// Uses the same merge, grading and splitting as CheckTransEnhanceSystem, but converts only
    /// TurnSpeed stats, without the defence rules. Every rune goes to the inventory and none is
    /// equipped. Finishing stores both turn speed flags, so CheckTransTurnSpeedEnhance2System
    /// returns at once afterwards.
    /// </summary>
    public void CheckTransTurnSpeedEnhanceSystem()
    {
        if (LoadCompleteTransTurnSpeedEnhance() == true)
            return;

        Dictionary<StatusIndex, EnhanceSkill> enhanceList = new Dictionary<StatusIndex, EnhanceSkill>();

        Dictionary<int, UnitSaveData>.Enumerator enumer = m_unitList.GetEnumerator();

        while (enumer.MoveNext())
        {
            UnitScript script = ScriptManager.Instance.GetUnitScript(enumer.Current.Key);
            UnitSaveData data = enumer.Current.Value;
            for (int i = 0; i < data.enhanceSkillList._enhanceList.Length; i++)
            {
                EnhanceSkill subData = data.enhanceSkillList._enhanceList[i];

                if (subData == null)
                    continue;

                if (enhanceList.ContainsKey(subData._index) == false)
                {
                    EnhanceSkill enhance = new EnhanceSkill();
                    enhanceList.Add(subData._index, enhance);
                }

                enhanceList[subData._index]._enhanceNum += subData._enhanceNum;
                enhanceList[subData._index]._value += subData._value;
            }

            EnhanceRuneSaveData runeData = new EnhanceRuneSaveData();

            runeData._mainStatus[0] = new EnhanceRuneStatusData();
            runeData._supportStatus[0] = new EnhanceRuneStatusData();

            Dictionary<StatusIndex, EnhanceSkill>.Enumerator listEnumer = enhanceList.GetEnumerator();

            while (listEnumer.MoveNext())
            {
                // 기본 값을 먼저 초기화.
                runeData._mainStatus[0]._level = 0;
                runeData._mainStatus[0]._status = EnhanceStatusIndex.None;
                runeData._supportStatus[0]._level = 0;
                runeData._supportStatus[0]._status = EnhanceStatusIndex.None;

                EnhanceStatusIndex enhanceStatusIndex;
                enhanceStatusIndex = Util.ChangeEnhanceStatusIndexToStatusIndex(listEnumer.Current.Key);
                EnhanceSkillScript enhancaeScript = ScriptManager.Instance.GetEnhanceSkillScript(enhanceStatusIndex);

                float max = 0, min = 0;

                // Stats other than TurnSpeed fall through here after their rune fields are reset,
                // producing no runes.
                if (enhanceStatusIndex == EnhanceStatusIndex.TurnSpeed)
                {
                    //계산 공식, 연성 수 * 2 * (연성 성공률/수) = 최소값에서 최대값을 결정, 출력된 값이 최소 ~ 최대 사이 어딘가.
                    max = enhancaeScript._max * 2 * listEnumer.Current.Value._enhanceNum;
                    min = enhancaeScript._min * 2 * listEnumer.Current.Value._enhanceNum;

                    if (listEnumer.Current.Value._value <= ((min) + (max - min) * 0.490f))
                    {
                        runeData._itemGrade = ItemGrade.Normal;
                    }
                    else if (listEnumer.Current.Value._value <= ((min) + (max - min) * 0.840f))
                    {
                        runeData._itemGrade = ItemGrade.High;
                    }
                    else
                    {
                        runeData._itemGrade = ItemGrade.Highest;
                    }

                    // Applies the same count override as CheckTransEnhanceSystem without the
                    // defence promotion: under the unit limit fewer than 5 merged enhances force
                    // Normal, and at or over it fewer than 3 do.
                    int maxEnhanceNum = 16;
                    if (script._maxGrade == 4)
                        maxEnhanceNum = 21;

                    if (data.enhanceSkillList._currNum < maxEnhanceNum)
                    {
                        if (listEnumer.Current.Value._enhanceNum < 5)
                            runeData._itemGrade = ItemGrade.Normal;
                    }
                    else
                    { 
                        if (listEnumer.Current.Value._enhanceNum < 3)
                            runeData._itemGrade = ItemGrade.Normal;
                    }

                   runeData._itemIndex = Util.GetEnhanceRuneItemIndexByGrade(runeData._itemGrade);

                    runeData._mainStatus[0]._status = enhanceStatusIndex;

                    while (true)
                    {
                        if (listEnumer.Current.Value._enhanceNum == 0)
                            break;

                        if (listEnumer.Current.Value._enhanceNum > 5)
                        {
                            runeData._mainStatus[0]._level = 10;
                            listEnumer.Current.Value._enhanceNum -= 5;
                        }
                        else
                        {
                            runeData._mainStatus[0]._level = listEnumer.Current.Value._enhanceNum * 2;
                            listEnumer.Current.Value._enhanceNum = 0;
                        }

                        runeData._supportStatus[0]._level = 0;
                        runeData._supportStatus[0]._status = EnhanceStatusIndex.None;

                        EnhanceStatusIndex supportEnhanceStatusIndex = EnhanceStatusIndex.None;
                        int enhanceChance = 5;
                        bool isSuccessChance = Util.IsSuccessChance(enhanceChance);
                        if (isSuccessChance)
                        {
                            supportEnhanceStatusIndex = Util.GetRandomEnhanceStatus();
                            runeData._supportStatus[0]._status = supportEnhanceStatusIndex;
                            runeData._supportStatus[0]._level = 2;
                        }

                        // Every TurnSpeed rune goes to the inventory. No slot is equipped, and
                        // playerData.numEnhance is not changed because Equip is not called.
                        UserInfo.Instance.enhanceRuneData.AddEnhanceRune(runeData);
                    }
                }
            }

            runeData = null;
            enhanceList.Clear();
        }

        // Setting flag 2 as well marks the second conversion as done for profiles that ran this
        // one.
        SaveCompleteTransTurnSpeedEnhance();
        SaveCompleteTransTurnSpeedEnhance2();
    }

    /// <summary>
    /// For units that have a TurnSpeed enhance, converts every stat other than TurnSpeed into
    /// inventory runes, using script-based grading with no defence special case. Units without
    /// TurnSpeed are skipped entirely. Runs once, guarded by the second turn speed flag.
    /// </summary>
    public void CheckTransTurnSpeedEnhance2System()
    {
        if (LoadCompleteTransTurnSpeedEnhance2() == true)
            return;

        Dictionary<StatusIndex, EnhanceSkill> enhanceList = new Dictionary<StatusIndex, EnhanceSkill>();

        Dictionary<int, UnitSaveData>.Enumerator enumer = m_unitList.GetEnumerator();

        while (enumer.MoveNext())
        {
            UnitScript script = ScriptManager.Instance.GetUnitScript(enumer.Current.Key);
            UnitSaveData data = enumer.Current.Value;
            for (int i = 0; i < data.enhanceSkillList._enhanceList.Length; i++)
            {
                EnhanceSkill subData = data.enhanceSkillList._enhanceList[i];

                if (subData == null)
                    continue;

                if (enhanceList.ContainsKey(subData._index) == false)
                {
                    EnhanceSkill enhance = new EnhanceSkill();
                    enhanceList.Add(subData._index, enhance);
                }

                enhanceList[subData._index]._enhanceNum += subData._enhanceNum;
                enhanceList[subData._index]._value += subData._value;
            }

            // enhanceList must be cleared before continue, because the Clear at the end of the
            // loop body is skipped on this path.
            if (enhanceList.ContainsKey(StatusIndex.TurnSpeed) == false)
            {
                // turn speed가 없는 캐릭은 연성룬 변환이 없다.
                enhanceList.Clear();
                continue;
            }

            EnhanceRuneSaveData runeData = new EnhanceRuneSaveData();

            runeData._mainStatus[0] = new EnhanceRuneStatusData();
            runeData._supportStatus[0] = new EnhanceRuneStatusData();

            Dictionary<StatusIndex, EnhanceSkill>.Enumerator listEnumer = enhanceList.GetEnumerator();

            while (listEnumer.MoveNext())
            {
                // 기본 값을 먼저 초기화.
                runeData._mainStatus[0]._level = 0;
                runeData._mainStatus[0]._status = EnhanceStatusIndex.None;
                runeData._supportStatus[0]._level = 0;
                runeData._supportStatus[0]._status = EnhanceStatusIndex.None;

                EnhanceStatusIndex enhanceStatusIndex;
                enhanceStatusIndex = Util.ChangeEnhanceStatusIndexToStatusIndex(listEnumer.Current.Key);
                EnhanceSkillScript enhancaeScript = ScriptManager.Instance.GetEnhanceSkillScript(enhanceStatusIndex);

                float max = 0, min = 0;

                // TurnSpeed entries produce nothing in this pass, and their merged count is left
                // unconsumed.
                if (enhanceStatusIndex == EnhanceStatusIndex.TurnSpeed)
                {
                }
                else
                {
                    //계산 공식, 연성 수 * 2 * (연성 성공률/수) = 최소값에서 최대값을 결정, 출력된 값이 최소 ~ 최대 사이 어딘가.
                    max = enhancaeScript._max * 2 * listEnumer.Current.Value._enhanceNum;
                    min = enhancaeScript._min * 2 * listEnumer.Current.Value._enhanceNum;

                    if (listEnumer.Current.Value._value <= ((min) + (max - min) * 0.490f))
                    {
                        runeData._itemGrade = ItemGrade.Normal;
                    }
                    else if (listEnumer.Current.Value._value <= (min + (max - min) * 0.840f))
                    {
                        runeData._itemGrade = ItemGrade.High;
                    }
                    else
                    {
                        runeData._itemGrade = ItemGrade.Highest;
                    }

                    int maxEnhanceNum = 16;
                    if (script._maxGrade == 4)
                        maxEnhanceNum = 21;

                    if (data.enhanceSkillList._currNum < maxEnhanceNum)
                    {
                        if (listEnumer.Current.Value._enhanceNum < 5)
                            runeData._itemGrade = ItemGrade.Normal;
                    }
                    else
                    {
                        if (listEnumer.Current.Value._enhanceNum < 3)
                            runeData._itemGrade = ItemGrade.Normal;
                    }

                    runeData._itemIndex = Util.GetEnhanceRuneItemIndexByGrade(runeData._itemGrade);

                    runeData._mainStatus[0]._status = enhanceStatusIndex;

                    while (true)
                    {
                        if (listEnumer.Current.Value._enhanceNum == 0)
                            break;

                        if (listEnumer.Current.Value._enhanceNum > 5)
                        {
                            runeData._mainStatus[0]._level = 10;
                            listEnumer.Current.Value._enhanceNum -= 5;
                        }
                        else
                        {
                            runeData._mainStatus[0]._level = listEnumer.Current.Value._enhanceNum * 2;
                            listEnumer.Current.Value._enhanceNum = 0;
                        }

                        runeData._supportStatus[0]._level = 0;
                        runeData._supportStatus[0]._status = EnhanceStatusIndex.None;

                        EnhanceStatusIndex supportEnhanceStatusIndex = EnhanceStatusIndex.None;
                        int enhanceChance = 5;
                        bool isSuccessChance = Util.IsSuccessChance(enhanceChance);
                        if (isSuccessChance)
                        {
                            supportEnhanceStatusIndex = Util.GetRandomEnhanceStatus();
                            runeData._supportStatus[0]._status = supportEnhanceStatusIndex;
                            runeData._supportStatus[0]._level = 2;
                        }

                        // Runes go straight to the inventory; nothing is equipped.
                        UserInfo.Instance.enhanceRuneData.AddEnhanceRune(runeData);
                    }
                }
            }

            runeData = null;
            enhanceList.Clear();
        }

        // Only the second flag is set here; the first turn speed flag keeps whatever state it had.
        SaveCompleteTransTurnSpeedEnhance2();
    }
}
