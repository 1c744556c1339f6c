/*
 * Scrollable list of team entries plus the action menu for the selected unit. TeammateSort
 * rebuilds the list from owned units and from met units that can be combined. It then clears the
 * grid and re-adds owned entries in the chosen lineup order, followed by unowned entries in name
 * order. TeamSelect highlights one entry, shows the menu buttons that fit that unit's save data
 * and informs TeammatePanel. AddNaby and RemoveNaby swap the whole list for a single quest entry
 * and back, and m_isQuest blocks resorting in between.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamListPanel : GuiPanel 
{
    public UIPanel m_dragPanel = null;
    TeamList m_selectTeamMateButton = null;
    /// <summary>
    /// Entries keyed by unit index; each unit has at most one TeamList and GameObject here.
    /// </summary>
    Dictionary<int, TeamList> m_teamList = new Dictionary<int, TeamList>();
    public UIGrid m_teamListGrid = null;
    public CustomButton m_strengthenButton = null;
    public CustomButton m_skillButton = null;
    public CustomButton m_enhanceButton = null;
    public CustomButton m_combinationButton = null;
    public CustomButton m_evolutionButton = null;
    public CustomButton m_rebirthButton = null;
    public UIGrid m_menuButtonList = null;
    /// <summary>
    /// Current sort order, loaded from team data in Start and saved whenever a Lineup method
    /// changes it.
    /// </summary>
    TeamLineupIndex m_lineupIndex;
    /// <summary>
    /// True while AddNaby's single quest entry is shown; TeammateSort returns immediately while it
    /// is set.
    /// </summary>
    bool m_isQuest = false;

    /// <summary>
    /// Loads the saved lineup before the first sort so the list opens in the last chosen order.
    /// </summary>
    public void Start()
    {
        m_lineupIndex = UserInfo.Instance.teamData.LoadTeamListLineup();
        TeammateSort();
    }

    public void OpenPanel()
    {
        ShowPanel();
        Util.ResetDragPanelPosition(m_dragPanel);
        Refresh();

        // Reselecting brings back the menu buttons that Refresh has just hidden.
        if (m_selectTeamMateButton != null)
        {
            TeamSelect(m_selectTeamMateButton.unitScript._unitIndex);
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        if (m_selectTeamMateButton != null)
        {
            m_selectTeamMateButton.ShowSelect(false);
            m_selectTeamMateButton = null;
        }
    }

    /// <summary>
    /// Hides every menu button while a sub-panel is open. The matching exit calls Refresh, so the
    /// buttons stay hidden until another TeamSelect.
    /// </summary>
    public void LockPanel()
    {
        m_strengthenButton.SetActive(false);
        m_skillButton.SetActive(false);
        m_enhanceButton.SetActive(false);
        m_combinationButton.SetActive(false);
        m_evolutionButton.SetActive(false);
        m_rebirthButton.SetActive(false);
    }

    /// <summary>
    /// Hides all menu buttons and redraws every entry from current save data; only TeamSelect shows
    /// the buttons again.
    /// </summary>
    public void Refresh()
    {
        // 팀메이트 버튼 리스트
        m_strengthenButton.SetActive(false);
        m_skillButton.SetActive(false);
        m_enhanceButton.SetActive(false);
        m_combinationButton.SetActive(false);
        m_evolutionButton.SetActive(false);
        m_rebirthButton.SetActive(false);

        Dictionary<int, TeamList>.Enumerator iter = m_teamList.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.RefreshInfo();
        }
    }

    // 캐릭터 선택
    public void TeamSelect(int unitIndex)
    {
        // An unknown unit index is ignored and leaves the current selection untouched.
        TeamList teamMate = GetTeamButton(unitIndex);
        if (teamMate == null)
        {
            return;
        }

        if (m_selectTeamMateButton != null)
        {
            m_selectTeamMateButton.ShowSelect(false);
        }

        m_selectTeamMateButton = teamMate;
        m_selectTeamMateButton.ShowSelect(true);
        // Refresh runs before the menu setup below because it hides all six buttons.
        Refresh();

        // 현재 캐릭터
        UnitSaveData unit = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        UnitScript exterminationTeamMate = ScriptManager.Instance.GetUnitScript(unitIndex);
        int level = 1;
        int grade = 1;

        if (unit != null)
        {
            level = unit.level;
            grade = unit.grade;
        }

        m_strengthenButton.SetActive(true);
        m_skillButton.SetActive(true);
        m_enhanceButton.SetActive(true);
        m_combinationButton.SetActive(true);
        m_evolutionButton.SetActive(true);
        m_rebirthButton.SetActive(true);

        // For an owned unit, Rebirth needs grade at or above maxGrade, level at the max level and
        // grade below the unit's potential grade. Evolution needs grade below maxGrade, so the two
        // never show together. Example: with maxGrade 3 and potential 5, a grade 3 unit at max
        // level shows Rebirth only; a grade 2 unit shows Evolution only. A unit without save data
        // gets only Combination.
        if (unit != null)
        {
            // 각성
            if (grade >= unit.maxGrade && level >= Util.GetMaxLevel(unit) && grade < exterminationTeamMate._potentialGrade)
            {
                m_rebirthButton.SetActive(true);
            }
            else
            {
                m_rebirthButton.SetActive(false);
            }

            // 진화
            if (grade < unit.maxGrade)
            {
                m_evolutionButton.SetActive(true);
            }
            else
            {
                m_evolutionButton.SetActive(false);
            }

            m_combinationButton.SetActive(false);

            // 레벨업
            if (Util.GetMaxLevel(unit) <= level)
            {
                // At max level Strengthen stays visible but is disabled rather than hidden.
                m_strengthenButton.SetEnable(false);
            }
            else
            {
                m_strengthenButton.SetEnable(true);
            }

            // 스킬강화, 특성강화
            m_enhanceButton.SetEnable(true);
            m_skillButton.SetEnable(true);
        }
        else
        {
            m_combinationButton.SetActive(true);

            m_strengthenButton.SetActive(false);
            m_enhanceButton.SetActive(false);
            m_skillButton.SetActive(false);
            m_evolutionButton.SetActive(false);
            m_rebirthButton.SetActive(false);
        }

        // Makes the grid re-lay out the menu now that buttons were shown or hidden.
        m_menuButtonList.repositionNow = true;
        TeammatePanel.Instance.TeamSelect(unitIndex);
    }

    /// <summary>
    /// Returns null for a unit index with no entry.
    /// </summary>
    public TeamList GetTeamButton(int unitIndex)
    {
        if (m_teamList.ContainsKey(unitIndex) == false)
        {
            return null;
        }

        return m_teamList[unitIndex];
    }

    /// <summary>
    /// Hides every existing entry and adds one owned entry for the unit named Naby to both the
    /// dictionary and the grid. Dictionary.Add throws if Naby already has an entry.
    /// </summary>
    public void AddNaby()
    {
        m_isQuest = true;

        Dictionary<int, TeamList>.Enumerator iter = m_teamList.GetEnumerator(); 
        while(iter.MoveNext())
        {
            iter.Current.Value.gameObject.SetActive(false);
        }

        UnitScript script = ScriptManager.Instance.GetUnitScript(Util.ChangeFromUnitNameToUnitIndex("Naby"));

        GameObject exterminationUnit = ResourceManager.Instance.ClonePrefab("TeamList");
        TeamList button = exterminationUnit.GetComponent<TeamList>();
        button.SetTeammateInfo(script);
        button.SetGain(true);
        m_teamList.Add(script._unitIndex, button);

        Util.AddGridChild(button.gameObject, m_teamListGrid);
    }

    /// <summary>
    /// Destroys and removes the Naby entry, then shows the remaining entries again. The loop breaks
    /// right after Remove, so the enumerator is never advanced over the changed dictionary.
    /// </summary>
    public void RemoveNaby()
    {
        m_isQuest = false;

        Dictionary<int, TeamList>.Enumerator iter = m_teamList.GetEnumerator();
        while (iter.MoveNext())
        {
            UnitScript script = iter.Current.Value.unitScript;

            if (script._unitIndexName != "Naby")
            {
                continue ;
            }

            Destroy(m_teamList[script._unitIndex].gameObject);
            m_teamList.Remove(script._unitIndex);
            break;
        }

        // A fresh enumerator is needed because the first one is spent or invalidated by the
        // removal.
        iter = m_teamList.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Brings the dictionary up to date without touching the grid. Listed owned units are marked
    /// owned when they have save data, and missing ones get a new owned entry. Met units not yet
    /// listed get an unowned entry only when their UnitScript allows combination. TeammateSort
    /// places the new entries afterwards.
    /// </summary>
    private void CheckTeammate()
    {
        List<int> acl = UserInfo.Instance.teamData.LoadUnitList();
        for (int i = 0; i < acl.Count; ++i)
        {
            if (m_teamList.ContainsKey(acl[i]))
            {
                UnitSaveData teammateData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(acl[i]);
                if (teammateData != null)
                {
                    m_teamList[acl[i]].SetGain(true);
                }
            }
            else
            {
                UnitScript script = ScriptManager.Instance.GetUnitScript(acl[i]);
                GameObject exterminationUnit = ResourceManager.Instance.ClonePrefab("TeamList");
                TeamList button = exterminationUnit.GetComponent<TeamList>();
                button.SetTeammateInfo(script);
                button.SetGain(true);
                m_teamList.Add(script._unitIndex, button);
            }
        }

        acl = UserInfo.Instance.teamData.LoadMeetUnitList();
        for (int i = 0; i < acl.Count; ++i)
        {
            if (m_teamList.ContainsKey(acl[i]))
            {
                continue;
            }

            UnitScript script = ScriptManager.Instance.GetUnitScript(acl[i]);
            // Met units that cannot be combined are left out of the list entirely.
            if (script._combination == false)
            {
                continue;
            }

            GameObject exterminationUnit = ResourceManager.Instance.ClonePrefab("TeamList");
            TeamList button = exterminationUnit.GetComponent<TeamList>();
            button.SetTeammateInfo(script);
            button.SetGain(false);
            m_teamList.Add(script._unitIndex, button);
        }
    }

    public void TeammateSort()
    {
        if (m_isQuest == true)
        {
            return;
        }

        CheckTeammate();

        // Detaching every child empties the grid so entries can be re-added in the new order.
        m_teamListGrid.transform.DetachChildren();

        // Keyed by display name, so each group iterates in name order. SortedDictionary.Add throws
        // if two units share a name.
        SortedDictionary<string, UnitScript> gainUnitDictionary = new SortedDictionary<string, UnitScript>();
        SortedDictionary<string, UnitScript> notGainUnitDictionary = new SortedDictionary<string, UnitScript>();
        
        Dictionary<int, TeamList>.Enumerator iter = m_teamList.GetEnumerator();
        while (iter.MoveNext())
        {
            UnitScript script = iter.Current.Value.unitScript;

            if (iter.Current.Value.unitGain == true)
            {
                gainUnitDictionary.Add(script._unitName, script);
            }
            else
            {
                notGainUnitDictionary.Add(script._unitName, script);
            }
        }

        // Owned entries are laid out first by the chosen lineup; unowned entries always follow in
        // name order.
        switch (m_lineupIndex)
        {
            case TeamLineupIndex.Name:
                ProcessLineupName(gainUnitDictionary);
                break;
            case TeamLineupIndex.Level:
                ProcessLineupLevel(gainUnitDictionary);
                break;
            case TeamLineupIndex.Type:
                ProcessLineupType(gainUnitDictionary);
                break;
        }

        SortedDictionary<string, UnitScript>.Enumerator notGainIter = notGainUnitDictionary.GetEnumerator();
        while (notGainIter.MoveNext())
        {
            UnitScript script = notGainIter.Current.Value;
            TeamList teammateListButton = m_teamList[script._unitIndex];
            // Calling SetGain(false) again re-checks the lock against the current inventory.
            teammateListButton.SetGain(false);

            Util.AddGridChild(teammateListButton.gameObject, m_teamListGrid);
        }

        m_teamListGrid.repositionNow = true;

        gainUnitDictionary = null;
        notGainUnitDictionary = null;
    }

    /// <summary>
    /// Each Lineup method returns if its order is already active; otherwise it saves the choice and
    /// resorts.
    /// </summary>
    public void LineupName()
    {
        if (m_lineupIndex == TeamLineupIndex.Name)
        {
            return;
        }

        m_lineupIndex = TeamLineupIndex.Name;

        UserInfo.Instance.teamData.SaveTeamListLineup(m_lineupIndex);

        TeammateSort();
    }

    /// <summary>
    /// Adds owned entries in the name order of the sorted dictionary.
    /// </summary>
    private void ProcessLineupName(SortedDictionary<string, UnitScript> gainDictionary)
    {
        SortedDictionary<string, UnitScript>.Enumerator gainIter = gainDictionary.GetEnumerator();
        while (gainIter.MoveNext())
        {
            TeamList teammateListButton = m_teamList[gainIter.Current.Value._unitIndex];

            Util.AddGridChild(teammateListButton.gameObject, m_teamListGrid);
        }
    }

    public void LineupLevel()
    {
        if (m_lineupIndex == TeamLineupIndex.Level)
        {
            return;
        }

        m_lineupIndex = TeamLineupIndex.Level;

        UserInfo.Instance.teamData.SaveTeamListLineup(m_lineupIndex);

        TeammateSort();
    }

    /// <summary>
    /// Insertion sort by level, highest first. Each entry goes before the first entry with a lower
    /// level, so equal levels keep name order. With levels A 5, B 3, C 5 in name order, A is added,
    /// B is appended, then C goes before B, giving A, C, B. Every entry here needs save data.
    /// </summary>
    private void ProcessLineupLevel(SortedDictionary<string, UnitScript> gainDictionary)
    {
        List<TeamList> gainTeammateList = new List<TeamList>();
        
        SortedDictionary<string, UnitScript>.Enumerator gainIter = gainDictionary.GetEnumerator();
        while(gainIter.MoveNext())
        {
            UnitScript script = gainIter.Current.Value;
            UnitSaveData teammate = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(script._unitIndex);
            TeamList teammateListButton = m_teamList[teammate.unitIndex];

            if (gainTeammateList.Count == 0)
            {
                gainTeammateList.Add(teammateListButton);
            }
            else
            {
                bool isInsert = false;
                for (int i = 0; i < gainTeammateList.Count; ++i)
                {
                    UnitSaveData compareTeamMember = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(gainTeammateList[i].unitScript._unitIndex);
                    if (compareTeamMember.level >= teammate.level)
                    {
                        continue;
                    }


                    gainTeammateList.Insert(i, teammateListButton);
                    isInsert = true;
                    break;
                }

                if (isInsert == false)
                {
                    gainTeammateList.Add(teammateListButton);
                }
            }
        }

        for (int i = 0; i < gainTeammateList.Count; ++i)
        {
            Util.AddGridChild(gainTeammateList[i].gameObject, m_teamListGrid);
        }

        gainTeammateList = null;
    }

    public void LineupType()
    {
        if (m_lineupIndex == TeamLineupIndex.Type)
        {
            return;
        }

        m_lineupIndex = TeamLineupIndex.Type;

        UserInfo.Instance.teamData.SaveTeamListLineup(m_lineupIndex);

        TeammateSort();
    }

    /// <summary>
    /// Insertion sort by unit type value, lowest first, with Dog counted as Attacker. Each entry
    /// goes before the first entry with a greater type value, so equal types keep name order.
    /// </summary>
    private void ProcessLineupType(SortedDictionary<string, UnitScript> gainDictionary)
    {
        List<TeamList> gainTeammateList = new List<TeamList>();

        SortedDictionary<string, UnitScript>.Enumerator gainIter = gainDictionary.GetEnumerator();
        while (gainIter.MoveNext())
        {
            UnitScript unitScript = gainIter.Current.Value;
            TeamList teammateListButton = m_teamList[unitScript._unitIndex];
            UnitType unitTYpe = unitScript._unitType;
            if (unitTYpe == UnitType.Dog)
            {
                unitTYpe = UnitType.Attacker;
            }

            if (gainTeammateList.Count == 0)
            {
                gainTeammateList.Add(teammateListButton);
            }
            else
            {
                bool isInsert = false;
                for (int i = 0; i < gainTeammateList.Count; ++i)
                {
                    UnitType compareUnitType = gainTeammateList[i].unitScript._unitType;
                    if (compareUnitType == UnitType.Dog)
                    {
                        compareUnitType = UnitType.Attacker;
                    }

                    if ((int)compareUnitType <= (int)unitTYpe)
                    {
                        continue;
                    }


                    gainTeammateList.Insert(i, teammateListButton);
                    isInsert = true;
                    break;
                }

                if (isInsert == false)
                {
                    gainTeammateList.Add(teammateListButton);
                }
            }
        }

        for (int i = 0; i < gainTeammateList.Count; ++i)
        {
            Util.AddGridChild(gainTeammateList[i].gameObject, m_teamListGrid);
        }

        gainTeammateList = null;
    }
}
