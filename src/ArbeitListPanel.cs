/*
 * Lets the player put a unit into an arbeit slot. OpenPanel resets the labels and lists every team
 * unit not already working, sorted by name. Picking a unit, gold or soul, or a recruiting time
 * recomputes the projected rate and total through SetPersonalHystory, and Summit saves the slot
 * with those values. m_arrayIndex, m_gold, m_assetPerMinute and m_recrutingData carry state from
 * those handlers to Summit, so Summit saves whichever rate was computed last.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArbeitListPanel : GuiPanel
{
    public UnitIcon m_selectUnitIcon; 
    public UIGrid m_arbeitEnableUnitListGrid; 

    public CustomLabel m_nameLabel; 
    public CustomLabel m_jobLabel; 
    public CustomLabel m_levelLabel;
    public CustomLabel m_addAssetStatLabel;

    public CustomLabel m_totalNumLabel;
    public CustomLabel m_completeNumLabel;
    public CustomLabel m_giveupNumLabel;

    public CustomLabel m_carrerBonusLabel;

    public UIToggle m_goldToggle; 
    public UIToggle m_soulToggle; 

    public UIPopupList m_recrutTimeList; 

    public CustomLabel m_assetPerMinuteLabel; 
    public CustomLabel m_totalIncomeLabel;

    int m_arrayIndex = -1; 
    bool m_gold = true; 
    int m_assetPerMinute = 0; 

    DelegateClickUnitIcon m_clickUnitIcon = null; 
    private TimeData m_recrutingData = new TimeData();

    public void OpenPanel(int arrayIndex)
    {
        ShowPanel(); 

        // Created once and reused, so every icon built by SetEnableUnitList calls back into
        // ClickEnableUnit.
        if (m_clickUnitIcon == null)
        {
            m_clickUnitIcon = new DelegateClickUnitIcon(ClickEnableUnit);
        }

        m_arrayIndex = arrayIndex;
        m_goldToggle.value = true; 
        m_gold = true; 

        m_selectUnitIcon.Reset(); 
        m_nameLabel.SetTextScriptArgument(string.Empty); 
        m_jobLabel.SetTextScriptArgument(string.Empty); 
        m_levelLabel.SetTextScriptArgument(string.Empty);
        m_addAssetStatLabel.SetTextScriptArgument(0); 

        m_totalNumLabel.SetTextScriptArgument(0);
        m_completeNumLabel.SetTextScriptArgument(0);
        m_giveupNumLabel.SetTextScriptArgument(0);

        m_carrerBonusLabel.SetTextScriptArgument(0);
        
        m_assetPerMinuteLabel.SetTextScriptArgument(0);
        m_totalIncomeLabel.SetTextScriptArgument(0);

        SetEnableUnitList();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        m_arrayIndex = -1; 

        Util.RemoveGridChild(m_arbeitEnableUnitListGrid); 
    }

    public void Summit()
    {
        // OpenPanel never resets m_recrutingData, so the recruiting time chosen in an earlier
        // opening stays in effect until the list is changed again.
        UserInfo.Instance.arbeitData.SetArbeit(m_arrayIndex, string.Empty, m_selectUnitIcon.unitIndex, m_gold, m_assetPerMinute, m_recrutingData); 

        TownScene.Instance.m_arbeitPanel.Refresh(); 
        ClosePanel();
    }

    public void ClickEnableUnit(UnitIcon unitIcon)
    {
        // A null delegate keeps the selected-unit icon from reacting to clicks, because UnitClick
        // ignores a null callback.
        m_selectUnitIcon.SetTeammateInfo(null, unitIcon.unitIndex); 
        SetPersonalHystory(); 
    }

    public void ClickGold()
    {
        // The toggles are kept exclusive by hand here, and m_gold follows the choice so the rate
        // can be quartered for soul.
        m_soulToggle.value = false; 
        m_gold = true; 

        SetPersonalHystory(); 
    }

    public void ClickSoul()
    {
        m_goldToggle.value = false;
        m_gold = false;

        SetPersonalHystory();
    }

    public void ChangeRecrutingTime()
    {
        // The list entry is read as hours, so "3" becomes 10800 seconds. int.Parse throws if the
        // entry is not a whole number.
        m_recrutingData.totalSeconds = (int.Parse(m_recrutTimeList.value)) * 60 * 60; 
        SetPersonalHystory();
    }

    //캐릭터 관련 실적 set하는 함수
    public void SetPersonalHystory()
    {
        // With no unit chosen (index 0 after Reset), the labels keep their reset values and
        // m_assetPerMinute keeps its last value.
        if ((m_selectUnitIcon == null) || (m_selectUnitIcon.unitIndex == 0))
        {
            return; 
        }

        UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIcon.unitIndex); 

        UnitScript script = ScriptManager.Instance.GetUnitScript(unitSaveData.unitIndex); 

        m_nameLabel.SetTextScriptArgument(script._unitName);
        m_jobLabel.SetTextScriptArgument(ScriptManager.Instance.GetText(script._unitType.ToString(), false));
        m_levelLabel.SetTextScriptArgument(unitSaveData.level);

        UnitStatus status = Util.CalcStatus(null, TeamIndex.PLAYER, m_selectUnitIcon.unitIndex, unitSaveData.level, unitSaveData.grade);

        float addAssetStat = status.GetStatusValue(StatusIndex.GainAssets);
        m_addAssetStatLabel.SetTextScriptArgument(addAssetStat.ToString());

        int totalNum = unitSaveData._numCompleteArbeit + unitSaveData._numGiveupArbeit;
        m_totalNumLabel.SetTextScriptArgument(totalNum);
        m_completeNumLabel.SetTextScriptArgument(unitSaveData._numCompleteArbeit);
        m_giveupNumLabel.SetTextScriptArgument(unitSaveData._numGiveupArbeit);

        // Career bonus is 1% per completed arbeit minus 3% per give-up, clamped to 0.5–1.3. For
        // example, 10 completed and 2 given up give 1.04, which is shown as 4.
        float careerBonus = 1 + ((unitSaveData._numCompleteArbeit - (unitSaveData.numGiveupArbeit * 3)) * 0.01f);
        if (careerBonus > 1.3f)
        {
            careerBonus = 1.3f; 
        }        
        else if (careerBonus < 0.5f)
        {
            careerBonus = 0.5f; 
        }
        m_carrerBonusLabel.SetTextScriptArgument((careerBonus - 1) * 100);
        
        // Level bonus is level / 10 and recruiting bonus is 1% per whole hour. At level 20, career
        // 1.04 and 10 hours: 15 × 1.04 × 2 × 1.1 = 34.32, truncated to 34, plus 15 gives 49. For
        // soul that becomes 49 / 4 = 12.
        float levelBonus = unitSaveData.level / 10.0f;
        float recruitingBonus = 1 + (m_recrutingData.totalSeconds / 3600) * 0.01f;

        m_assetPerMinute = 15 + (int)(15.0f * careerBonus * levelBonus * recruitingBonus);

        if (m_gold == false)
        {
            m_assetPerMinute /= 4; 
        }
        m_assetPerMinuteLabel.SetTextScriptArgument(m_assetPerMinute.ToString());
        // The projected total applies the GainAssets percentage to rate × whole minutes. The saved
        // rate itself excludes it; ArbeitingList.RecieveAsset adds it at pay-out.
        m_totalIncomeLabel.SetTextScriptArgument(m_assetPerMinute * (m_recrutingData.totalSeconds / 60) * (1 + (addAssetStat * 0.01f)));
    }

    public void ArbeitExitPanel()
    {
        ClosePanel();
    }

    public void SetEnableUnitList()
    {
        Util.RemoveGridChild(m_arbeitEnableUnitListGrid); 

        // Keyed by unit name so the list comes out alphabetical. SortedDictionary.Add throws if
        // two units share a name.
        SortedDictionary<string, UnitSaveData> sortByNameTeamList = new SortedDictionary<string, UnitSaveData>(); 
        List<int> teamList = UserInfo.Instance.teamData.LoadUnitList();

        for (int i = 0; i < teamList.Count; i++)
        {
            UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(teamList[i]);
            UnitScript unitScript = ScriptManager.Instance.GetUnitScript(teamList[i]); 

            if (unitSaveData == null)
            {
                continue; 
            }

            sortByNameTeamList.Add(unitScript._unitName, unitSaveData); 
        }

        SortedDictionary<string, UnitSaveData>.Enumerator teamMateIter = sortByNameTeamList.GetEnumerator(); 
        while (teamMateIter.MoveNext() == true)
        {
            UnitSaveData saveData = teamMateIter.Current.Value; 

            // Units already on an arbeit are left out, so one unit cannot fill two slots from this
            // list.
            if (UserInfo.Instance.arbeitData.IsArbeit(saveData.unitIndex) == true)
            {
                continue; 
            }

            UnitIcon unitIcon = ResourceManager.Instance.ClonePrefab("UnitIcon").GetComponent<UnitIcon>();
            unitIcon.SetTeammateInfo(m_clickUnitIcon, saveData.unitIndex);

            Util.AddGridChild(unitIcon.gameObject, m_arbeitEnableUnitListGrid);
        }

        // Flags the grid to lay out the newly added icons.
        m_arbeitEnableUnitListGrid.repositionNow = true; 
    }
}
