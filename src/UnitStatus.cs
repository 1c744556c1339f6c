/*
 * Tracks one battle unit's numbers: base stats, current HP, MP and shield, a turn-speed counter,
 * its skill slots and its active buffs. GetStatusValue works out every effective stat. It combines
 * three UnitStatusData layers: base values from level data, an enhancement layer (equipment runes,
 * difficulty adjustments, AddStatusPercent) and a buff layer written by buffs. It then clamps
 * selected stats. Setup runs in order: SetStatus clears everything and loads stats, then
 * SettingSkillInfo fills the skill slots and refills HP, MP and turn speed from those stats. Frame
 * and turn calls fan out to occupied skill slots and to every buff. Chance checks roll
 * Util.IsSuccessChance against an effective stat, and several play a popup, an effect and a sound
 * on success.
 */
using UnityEngine;
using System.Collections.Generic;


public class UnitStatus
{
    public int _unitEssence
    {
        get;
        set;
    }

    public int _unitLevel
    {
        get;
        set;
    }

    public int _unitGrade
    {
        get;
        set;
    }

	public int _shield
	{
		get;
		set;
	}

    /// <summary>
    /// Shield as a fraction of effective max HP; the int shield divides by the float stat, so 200
    /// shield against 1000 max HP gives 0.2.
    /// </summary>
    public float _shieldPercent
    {
        get
        {
            return (_shield / GetStatusValue(StatusIndex.MaxHealthPoint));
        }
    }

    //그 시점에서의 체력
    public float _currHp
    {
        get;
        set;
    }

    /// <summary>
    /// SetDamage keeps _currHp between 0 and effective max HP, so after damage or healing this
    /// reads 0 to 1.
    /// </summary>
    public float _currHpPercent
    {
        get
        {
            return (_currHp / GetStatusValue(StatusIndex.MaxHealthPoint));
        }
    }

    //그 시점에서의 마나
    public float _currMp
    {
        get;
        set;
    }

    public float _currMpPercent
    {
        get
        {
            return (_currMp / GetStatusValue(StatusIndex.MaxManaPoint));
        }
    }

    /// <summary>
    /// Running turn counter, set by ResetTurnSpeed and shifted by AddBuffStatus whenever a
    /// TurnSpeed buff is applied.
    /// </summary>
    public float _currTurnSpeed
    {
        get;
        set;
    }

    public UnitScript _unitScript
    {
        get;
        set;
    }

    public Unit _owner
    {
        get;
        set;
    }

    /// <summary>
    /// Base stats copied from level data in SetStatus; Reset clears this layer, as it does the two
    /// layers below.
    /// </summary>
    UnitStatusData m_stat = new UnitStatusData();
    /// <summary>
    /// Enhancement layer: rune bonuses, difficulty adjustments and AddStatusPercent values.
    /// GetStatusValue adds it to the buff layer before applying the sum.
    /// </summary>
    UnitStatusData m_enhanceBuff = new UnitStatusData();
    /// <summary>
    /// Buff layer, written only through AddBuffStatus, EndBuffStatus and SetBuffStatus.
    /// </summary>
    UnitStatusData m_buffValue = new UnitStatusData();

    public List<Buff> m_buffList = new List<Buff>();

	/// <summary>
	/// One entry per SkillSlotIndex below Max; a null entry is an empty slot, and every loop over
	/// it skips nulls.
	/// </summary>
	SkillInfo[] m_skillSlotList = new SkillInfo[(int)SkillSlotIndex.Max];
    public SkillSlotIndex _currSkillSlotIndex
    {
        get;
        set;
    }

    public UnitStatus()
    {
    }

    /// <summary>
    /// Releases each buff before clearing the list; skill slots and stat layers are left as they
    /// are.
    /// </summary>
    public void Release()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            m_buffList[i].Release();
        }
        m_buffList.Clear();
    }

    /// <summary>
    /// Skill slots tick first, then buffs; a buff whose UpdateFrame returns true is dropped from
    /// the list.
    /// </summary>
    public void UpdateFrame()
    {
        for (int i = 0; i < m_skillSlotList.Length; i++)
        {
            if (m_skillSlotList[i] == null)
                continue;

            m_skillSlotList[i].UpdateFrame();
        }

        // Walks backwards so RemoveAt does not shift an unvisited buff into the index just
        // checked.
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            if (m_buffList[i].UpdateFrame())
            {
                m_buffList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Forwards turn start to every occupied skill slot and then to every buff; nothing is removed
    /// here.
    /// </summary>
    public void StartTurn()
    {
        for (int i = 0; i < m_skillSlotList.Length; i++)
        {
            if (m_skillSlotList[i] == null)
                continue;

            m_skillSlotList[i].StartTurn();
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_buffList[i].StartTurn();
        }
    }

    public void EndTurn()
    {
        for (int i = 0; i < m_skillSlotList.Length; i++)
        {
            if (m_skillSlotList[i] == null)
                continue;
            m_skillSlotList[i].EndTurn();
        }
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_buffList[i].EndTurn();
        }
    }

    //버프에 의해 행동 불가능함
    public bool IsEnableAction()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (!m_buffList[i].IsEnableAction())
            {
                return false;
            }
        }
        return true;
    }

    //버프에 의해 조종 불가능
    public bool IsEnableControll()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (!m_buffList[i].IsEnableControll())
            {
                return false;
            }
        }
        return true;
    }

    //버프에 의해 행동 구속 상태
    public bool IsRestraint()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (m_buffList[i].IsRestraint())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any buff reports fixed damage.
    /// </summary>
    public bool IsFixDamage()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (m_buffList[i].IsFixDamage())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any buff matches the given type; KillInstance checks use this to avoid stacking a
    /// second KillInstanceBuff.
    /// </summary>
    public bool IsAlreadyBuff(BuffType type)
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (m_buffList[i].IsAlreadyBuff(type))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsAlreadyDeBuff()
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            if (m_buffList[i].IsAlreadyDeBuff())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only slot 0 is checked: the unit can counter whenever that slot holds a skill, whatever its
    /// cooldown or mana.
    /// </summary>
    public bool IsEnableCounter()
    {
        if (m_skillSlotList[0] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies a skill's buff bundle with no resist roll. If the skill is flagged _noDuplicate and
    /// a buff from the same skill index exists, that buff gets SetDuplicate and nothing new is
    /// added. Failing that, an _overlap skill with a matching buff gets SetOverlap instead.
    /// Otherwise a new Buff holds every BuffData under the skill's name, starts, and is appended.
    /// </summary>
    public void AddBuff(Unit caster, List<BuffData> buffList, int castSkillIndex)
    {
        SkillScript skill = ScriptManager.Instance.GetSkillScript(castSkillIndex);

        if (skill._noDuplicate)//스킬 설정에서 중첩되지 않는다고 설정되어 있으면 다른 스킬과 중첩되지 않는다.
        {
            Buff duplicateBuff = null;
            // Searches from the end, so the most recently added buff from this skill is the one
            // reused.
            for (int i = m_buffList.Count - 1; i >= 0; i--)
            {
                if (m_buffList[i].IsDuplicateBuff(castSkillIndex))
                {
                    duplicateBuff = m_buffList[i];
                    break;
                }
            }
            if (duplicateBuff != null)
            {
                duplicateBuff.SetDuplicate(caster);
                return;
            }
        }

        // Reached for a _noDuplicate skill only when no matching buff was found, so the same
        // search here also finds nothing and falls through.
        if (skill._overlap)//스킬 설정에서 중첩 가능 하다로 되어 있으면 
        {
            Buff duplicateBuff = null;
            for (int i = m_buffList.Count - 1; i >= 0; i--)
            {
                if (m_buffList[i].IsDuplicateBuff(castSkillIndex))
                {
                    duplicateBuff = m_buffList[i];
                    break;
                }
            }
            if (duplicateBuff != null)
            {
                duplicateBuff.SetOverlap(caster);
                return;
            }
        }

        Buff newBuff = new Buff();
        newBuff.Init(_owner, this, caster, castSkillIndex, skill._goodBuff, skill._noPurification);
        for (int i = 0; i < buffList.Count; i++)
        {
            newBuff.AddBuff(buffList[i], skill._skillName);
        }
        // The buff is started before it joins m_buffList.
        newBuff.StartBuff();
        m_buffList.Add(newBuff);
        if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
        {
            BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", new object[] { caster.GetName(), skill._skillName });
        }
    }

    /// <summary>
    /// Adds a single BuffData as its own Buff, with no duplicate or overlap merging and
    /// purification never blocked. A debuff (goodBuff false) first rolls the owner's RegistEffect
    /// chance; if that succeeds, resist feedback plays and nothing is added.
    /// </summary>
    public void AddBuff(BuffData buffData, Unit caster, bool goodBuff, int castSkillIndex, string skillName, bool showLog = true)
    {
        if (!goodBuff && IsEnableRegistEffect())
        {
            return;//저지 확률에 의해 디버프 체크
        }

        // The start popup is shown before the buff is built, and showLog lets callers suppress it.
        if (showLog && BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
        {
            BattlePopupInfo.Instance.SetTextIndexArgument("BattleBuffStart", new object[] { caster.GetName(), skillName });
        }

        Buff newBuff = new Buff();
        newBuff.Init(_owner, this, caster, castSkillIndex, goodBuff, false);
        newBuff.AddBuff(buffData, skillName);
        newBuff.StartBuff();
        m_buffList.Add(newBuff);
    }

    /// <summary>
    /// Each buff handles purification itself; this method neither removes buffs nor changes the
    /// list.
    /// </summary>
    public void Purification()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            m_buffList[i].Purification();
        }
    }

    /// <summary>
    /// True as soon as any buff reports it can be purified; empty list gives false.
    /// </summary>
    public bool IsEnablePurification()
    {
        for (int i = m_buffList.Count - 1; i >= 0; i--)
        {
            if (!m_buffList[i].IsEnablePurification())
                continue;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Forwards unit action events to occupied skill slots and then to every buff.
    /// </summary>
    public void OccurEventActionMessage(ActionEventMessage msg, params object [] paramList)
    {
		//유닛 행동 메시지(ActionEnd ~ Stun)만 본다.
		if (msg > ActionEventMessage.Stun)
			return;
		
		// The filter above relies on enum order: only values up to and including Stun are passed
		// on.
		for (int i = 0; i < m_skillSlotList.Length; i++)
		{
            if (m_skillSlotList[i] == null)
                continue;
			m_skillSlotList[i].OccurEventActionMessage(msg, paramList);
		}

        for (int i = 0; i < m_buffList.Count; i++)
        {
            m_buffList[i].OccurEventActionMessage(msg, paramList);
        }
    }

    /// <summary>
    /// Fills the skill slots along one of three paths. A player unit with save data loads skills
    /// and levels from the save. A player unit without it uses the unit script's skill for each
    /// slot and grade, with a level taken from unit level. An enemy uses the same script skills,
    /// levelled by difficulty on Masu stages and by unit level elsewhere. Stats must already be
    /// loaded by SetStatus, because the closing calls refill HP, MP and turn speed from them.
    /// </summary>
    public void SettingSkillInfo(TeamIndex teamIndex)
    {
        if (teamIndex == TeamIndex.PLAYER)
        {
            SkillSaveData[] saveSkillList = null;
            UnitSaveData saveUnitInfo = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(_unitScript._unitIndex);
            if (saveUnitInfo != null)
            {
                saveSkillList = saveUnitInfo.skillListInfo;
            }

            if (saveSkillList != null)
            {
                // The saved skill array is indexed by slot, so it needs at least
                // SkillSlotIndex.Max entries; null entries and level 0 entries leave the slot
                // empty.
                for (SkillSlotIndex i = SkillSlotIndex.Start; i < SkillSlotIndex.Max; i++)
                {
                    SkillSaveData saveSkillData = saveSkillList[(int)i];
                    if (saveSkillData == null)
                        continue;
                    if (saveSkillData._level == 0)
                        continue;

                    SkillInfo newSkillInfo = new SkillInfo();
                    newSkillInfo.Init(_owner, this, ScriptManager.Instance.GetSkillScript(saveSkillData._skillIndex), saveSkillData._level, i);
                    m_skillSlotList[(int)i] = newSkillInfo;
                }
            }
            else
            {
                for (SkillSlotIndex i = SkillSlotIndex.Start; i < SkillSlotIndex.Max; i++)
                {
                    // A skill index of 0 means this grade has no skill in the slot.
                    int skillIndex = _unitScript.GetSkillIndex(i, _unitGrade, true);
                    if (skillIndex == 0)
                        continue;

                    // Level bands: unit level 20 gives skill level 1, 21 to 35 give 2, 36 to 50
                    // give 3, 51 to 60 give 4, and 61 or more give 5.
                    int skillLevel = 1;
                    //레벨대에 따른 스킬 레벨
                    if (_unitLevel < 21)
                    {
                        skillLevel = 1;
                    }
                    else if (_unitLevel < 36)
                    {
                        skillLevel = 2;
                    }
                    else if (_unitLevel < 51)
                    {
                        skillLevel = 3;
                    }
                    else if (_unitLevel < 61)
                    {
                        skillLevel = 4;
                    }
                    else
                    {
                        skillLevel = 5;
                    }

                    SkillInfo newSkillInfo = new SkillInfo();
                    newSkillInfo.Init(_owner, this, ScriptManager.Instance.GetSkillScript(skillIndex), skillLevel, i);
                    m_skillSlotList[(int)i] = newSkillInfo;
                }
            }
        }
        else
        {
            for (SkillSlotIndex i = SkillSlotIndex.Start; i < SkillSlotIndex.Max; i++)
            {
                int skillIndex = _unitScript.GetSkillIndex(i, _unitGrade, true);
                if (skillIndex == 0)
                    continue;

                int skillLevel = 1;

                // On Masu stages difficulty replaces the level bands (Normal 1 through OhMyGod 5).
                // A difficulty not listed in the switch keeps level 1.
                if(UserInfo.Instance.stageData.stageScript != null && UserInfo.Instance.stageData.stageScript._type == StageType.Masu)
                {
                    switch (ChanceManager.Instance.m_difficult)
                    {
                    case StageDifficult.Normal :
                        skillLevel = 1;
                        break;
                    case StageDifficult.Hard :
                        skillLevel = 2;
                        break;
                    case StageDifficult.Hell :
                        skillLevel = 3;
                        break;
                    case StageDifficult.Impossible :
                        skillLevel = 4;
                        break;
                    case StageDifficult.OhMyGod :
                        skillLevel = 5;
                        break;
                    }
                }
                else
                {
                    //레벨대에 따른 스킬 레벨
                    if (_unitLevel < 21)
                    {
                        skillLevel = 1;
                    }
                    else if (_unitLevel < 36)
                    {
                        skillLevel = 2;
                    }
                    else if (_unitLevel < 51)
                    {
                        skillLevel = 3;
                    }
                    else if (_unitLevel < 61)
                    {
                        skillLevel = 4;
                    }
                    else
                    {
                        skillLevel = 5;
                    }
                }

                SkillInfo newSkillInfo = new SkillInfo();
                newSkillInfo.Init(_owner, this, ScriptManager.Instance.GetSkillScript(skillIndex), skillLevel, i);
                m_skillSlotList[(int)i] = newSkillInfo;
            }
        }

        // Runs after every slot is filled: start-of-game skill setup, then HP and MP refill, then
        // the turn counter, which reads effective TurnSpeed.
        SettingStartGameSkill();

        SetCurrHp();

        ResetTurnSpeed();
    }

    /// <summary>
    /// No range or null check; an empty slot returns null, which the callers below test for.
    /// </summary>
    public SkillInfo GetSkillInfoBySlotIndex(SkillSlotIndex slotIndex)
    {
        return m_skillSlotList[(int)slotIndex];
    }

    public SkillScript GetSkillScriptBySlotIndex(SkillSlotIndex slotIndex)
    {
        SkillInfo skillInfo = GetSkillInfoBySlotIndex(slotIndex);
        if (skillInfo == null)
        {
            return null;
        }

        return skillInfo.GetSkillScript();
    }

    public SkillInfo GetSkillInfoByCurrUse()
    {
        return GetSkillInfoBySlotIndex(_currSkillSlotIndex);
    }

    /// <summary>
    /// Checks in order: occupied slot, cooldown, enough current MP, and for essence skills a
    /// non-zero essence count. The essence amount itself is not compared.
    /// </summary>
    public bool IsEnableSkillBySlotIndex(SkillSlotIndex slotIndex)
    {
        SkillInfo skillInfo = m_skillSlotList[(int)slotIndex];
        if (skillInfo == null)
        {
            return false;
        }

        //쿨타임 체크
        if (!skillInfo.IsEnableSkillCoolTime())
            return false;

        //마나 체크
        if (!IsEnoughMana(skillInfo.GetSkillLevelData()._useMana))
            return false;

        //스킬에 필요한 에센스 체크
        if (skillInfo.GetSkillLevelData()._useEssence)
        {
            if (_unitEssence == 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the current slot without a null check, so _currSkillSlotIndex must point at an occupied
    /// slot.
    /// </summary>
    public void UseSkill()
    {
        SkillInfo skillInfo = m_skillSlotList[(int)_currSkillSlotIndex];
        skillInfo.UseSkill();
		if (_owner._statusSwitch._addAttack == 0)
		{
			//소울 블레이드가 발동 중인 상태면 소모되는 마나는 없다.
			UseMana(skillInfo.GetSkillLevelData()._useMana);
		}
    }
	

    /// <summary>
    /// Sets _owner before anything else because Reset and the difficulty block read it. Reset wipes
    /// skill slots and buffs, so SettingSkillInfo has to run afterwards. Rune main and support
    /// stats are mapped to their enhancement stat index and summed into m_enhanceBuff. Level data
    /// becomes the base layer, and a difficulty adjustment is then added for the owner's team.
    /// </summary>
    public void SetStatus(Unit unitOwner, UnitScript script, int level, UnitStatusData levelData, EquipData equipData, int grade)
    {
        _owner = unitOwner;
        Reset();

        _unitLevel = level;
        _unitGrade = grade;
        _unitScript = script;

        if (equipData != null)
        {
            //강화석 정보
            m_enhanceBuff.Reset();
            for (int i = 0; i < equipData._equipData.Length; i++)
            {
                EnhanceRuneSaveData itemInfo = equipData._equipData[i];
                if (itemInfo == null)
                    continue;

                for (int j = 0; j < itemInfo._mainStatus.Length; j++)
                {
                    if (itemInfo._mainStatus[j] == null)
                        continue;

                    // Each rune stat is converted to its enhancement stat index before its
                    // computed value is added.
                    StatusIndex statIndex = Util.ChangeStatusIndexToEnhanceStatusIndex(itemInfo._mainStatus[j]._status);
                    m_enhanceBuff.AddStatValue(statIndex, Util.CalcEnhanceValue(itemInfo._itemGrade, itemInfo._mainStatus[j]._status, itemInfo._mainStatus[j]._level));
                }
                for (int j = 0; j < itemInfo._supportStatus.Length; j++)
                {
                    if (itemInfo._supportStatus[j] == null)
                        continue;

                    StatusIndex statIndex = Util.ChangeStatusIndexToEnhanceStatusIndex(itemInfo._supportStatus[j]._status);
                    m_enhanceBuff.AddStatValue(statIndex, Util.CalcEnhanceValue(itemInfo._itemGrade, itemInfo._supportStatus[j]._status, itemInfo._supportStatus[j]._level));
                }
            }
        }

        // Base layer replaced wholesale from the level data, after the enhancement layer is built.
        m_stat.CopyData(levelData);

        //난이도에 따른 스탯 보정
        if (_owner != null)
        {
            if (_owner.GetTeamIndex() == TeamIndex.PLAYER)
            {
                // Player bonus by difficulty: Normal 20, Hard 10, Hell 5, otherwise 0. Both
                // AddDamage and ReduceDamage are additive stats, so the points add flat before the
                // 80 cap in GetStatusValue.
                int damagePercent = 0;
                switch (ChanceManager.Instance.m_difficult)
                {
                    case StageDifficult.Normal:
                        damagePercent = 20;
                        break;
                    case StageDifficult.Hard:
                        damagePercent = 10;
                        break;
                    case StageDifficult.Hell:
                        damagePercent = 5;
                        break;
                    case StageDifficult.Impossible:
                        damagePercent = 0;
                        break;
                    case StageDifficult.OhMyGod:
                        damagePercent = 0;
                        break;
                }
                m_enhanceBuff.AddStatValue(StatusIndex.AddDamage, damagePercent);
                m_enhanceBuff.AddStatValue(StatusIndex.ReduceDamage, damagePercent);
            }
            else if (_owner.GetTeamIndex() == TeamIndex.ENEMY)
            {
                // Enemy adjustment by difficulty. Max HP and MP are percentage stats: on Normal,
                // 1000 base HP becomes 1000 × (1 − 0.20) = 800, and on OhMyGod it becomes 1200.
                // RegistEffect is additive, so OhMyGod adds 30 points of resist chance.
                int pointPercent = 0;
                int registPercent = 0;
                switch (ChanceManager.Instance.m_difficult)
                {
                    case StageDifficult.Normal:
                        pointPercent = -20;
                        registPercent = 0;
                        break;
                    case StageDifficult.Hard:
                        pointPercent = -10;
                        registPercent = 0;
                        break;
                    case StageDifficult.Hell:
                        pointPercent = 0;
                        registPercent = 5;
                        break;
                    case StageDifficult.Impossible:
                        pointPercent = 10;
                        registPercent = 10;
                        break;
                    case StageDifficult.OhMyGod:
                        pointPercent = 20;
                        registPercent = 30;
                        break;
                }
                m_enhanceBuff.AddStatValue(StatusIndex.MaxHealthPoint, pointPercent);
                m_enhanceBuff.AddStatValue(StatusIndex.MaxManaPoint, pointPercent);
                m_enhanceBuff.AddStatValue(StatusIndex.RegistEffect, registPercent);
            }
        } 
    }

    //체력 리셋
    public void SetCurrHp()
    {
        _currHp = GetStatusValue(StatusIndex.MaxHealthPoint);
        _currMp = GetStatusValue(StatusIndex.MaxManaPoint);

        if (BattleScene.Instance != null && UserInfo.Instance.stageData.endlessTraining)
		{
            //전투 신이고 무한의 괴탑인 경우
            if (_owner.GetTeamIndex() == TeamIndex.PLAYER)
			{
				UnitSaveData teamMate = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(_unitScript._unitIndex);
				if (UserInfo.Instance.teamData.IsPlayerUnit(teamMate.unitIndex) == false)
				
				{
                    //플레이어가 아닐때만 체력 이어 받기
                    //플레이어 일 경우에는 portrait마다 hp가 공유되도록 처리 했었다.
                    _currHp = teamMate.currHp;
                }
            }
        }
	}

    public int GetLevel()
    {
        return _unitLevel;
    }

    /// <summary>
    /// The buff and enhancement layers are summed into one value. HP, MP, both attacks, TurnSpeed
    /// and Move scale by it as a percentage; every other stat adds it flat. Example: attack 200
    /// with +25 buff and +10 enhancement gives 200 × 1.35 = 270, while Evade 10 with +5 gives 15.
    /// </summary>
    public float GetStatusValue(StatusIndex statIndex)
    {
        float value = m_stat.GetStatValue(statIndex);
        float buffValue = m_buffValue.GetStatValue(statIndex);
        float enhanceBuffValue = m_enhanceBuff.GetStatValue(statIndex);
        float percent = buffValue + enhanceBuffValue;

        switch (statIndex)
        {
            // TurnSpeed cannot lose more than 60 percent. Base 100 with −80 is clamped to −60 and
            // yields 40.
            case StatusIndex.TurnSpeed :
                {
                    if (percent < -60.0f)
                    {
                        percent = -60.0f;
                    }
                }
                break;
        }

        //퍼센트 계산에 들어가는건 따로 넣는다.
        switch (statIndex)
        {
            case StatusIndex.MaxHealthPoint:
            case StatusIndex.MaxManaPoint:

            case StatusIndex.PhysicalAttack:
            case StatusIndex.MagicalAttack:
                //체력, 마나, 물리공격, 마법공격
            case StatusIndex.TurnSpeed:
            case StatusIndex.Move:
                //턴속도, 이동력
                value = value * (1.0f + percent * 0.01f);
                break;
            default:
                value += percent; 
                break;
        }

        // Caps apply only when there is an owner that is not a Masu monster. Damage bonus and
        // reduction stop at 80, Evade, EvadeDeath and KillInstance stop at 60, and defences are
        // floored at 0.
        if (_owner && !_owner.IsMasuMonster())
        {
            if (statIndex == StatusIndex.ReduceDamage)
            {
                if (value > 80.0f)
                {
                    value = 80.0f;
                }
            }
            else if (statIndex == StatusIndex.AddDamage)
            {
                if (value > 80.0f)
                {
                    value = 80.0f;
                }
            }
            else if ((statIndex == StatusIndex.Evade) ||
                (statIndex == StatusIndex.EvadeDeath) ||
                (statIndex == StatusIndex.KillInstance))
            {
                if (value > 60.0f)
                {
                    value = 60.0f;
                }
            }
            else if ((statIndex == StatusIndex.PhysicalDefence) ||
                (statIndex == StatusIndex.MagicalDefence))
            {
                if (value < 0)
                {
                    value = 0;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Writes to the enhancement layer rather than the buff layer, so EndBuffStatus and
    /// SetBuffStatus never touch it.
    /// </summary>
    public void AddStatusPercent(StatusIndex statIndex, float percent)
    {
        //강화석 효과는 바로 적용
        m_enhanceBuff.AddStatValue(statIndex, percent);

        if (BattleScene.Instance)
        {
            BattleInfoPanel.Instance.updateBattleInfo = true;
        }
    }

    /// <summary>
    /// Applying a TurnSpeed buff also shifts the running counter by that percent of the current
    /// effective TurnSpeed, measured before the buff is added. Example: effective 100 and value −20
    /// move the counter by Util.Lower(−20), floored at 0.
    /// </summary>
    public void AddBuffStatus(StatusIndex buffStatIndex, float value)
    {
        if (buffStatIndex == StatusIndex.TurnSpeed)
        {
            //턴속도 수치의 경우 턴속도 퍼센트만큼 턴을 증가 또는 감소 시켜줘야 한다.
            float amount = GetStatusValue(StatusIndex.TurnSpeed) * (value * 0.01f);
            _currTurnSpeed += Util.Lower(amount);
            if (_currTurnSpeed < 0)
            {
                _currTurnSpeed = 0;
            }
        }
        m_buffValue.AddStatValue(buffStatIndex, value);

        if (BattleScene.Instance)
        {
            BattleInfoPanel.Instance.updateBattleInfo = true;
        }
    }

    /// <summary>
    /// Adds into the buff layer like AddBuffStatus but never touches _currTurnSpeed; whether it
    /// reverses an earlier modifier depends on the value the caller passes.
    /// </summary>
    public void EndBuffStatus(StatusIndex buffStatIndex, float value)
    {
        m_buffValue.AddStatValue(buffStatIndex, value);

        if (BattleScene.Instance)
        {
            BattleInfoPanel.Instance.updateBattleInfo = true;
        }
    }

    /// <summary>
    /// Overwrites rather than accumulates, replacing every earlier contribution to that stat in the
    /// buff layer.
    /// </summary>
    public void SetBuffStatus(StatusIndex buffStatIndex, float value)
    {
        m_buffValue.SetStatValue(buffStatIndex, value);

        if (BattleScene.Instance)
        {
            BattleInfoPanel.Instance.updateBattleInfo = true;
        }
    }

    /// <summary>
    /// Returns only the buff-layer modifier, not the effective stat.
    /// </summary>
    public float GetBuffStatus(StatusIndex buffStatIndex)
    {
        return m_buffValue.GetStatValue(buffStatIndex);
    }

    //마나 사용 가능한가
    public bool IsEnoughMana(int mana)
    {
        if (_currMp < mana)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Positive damage is absorbed by the shield first: with 30 shield, 100 damage empties the
    /// shield and takes 70 HP, and with 150 shield the shield drops to 50 and HP is untouched.
    /// Negative damage skips the shield and heals. HP is clamped to 0 through effective max. The
    /// damage panel shows the original damage, not what reached HP.
    /// </summary>
    public void SetDamage(int damage)
    {
        {
			int realDamage = damage;
			if (realDamage > 0 &&
				_shield > 0)
			{
				//실드 있으면 데미지 계산이 달라짐.
				if (_shield < realDamage)
				{
					realDamage -= _shield;
					_shield = 0;
				}
				else
				{
					_shield -= realDamage;
					realDamage = 0;
				}
			}

            if (realDamage != 0)
            {
                _currHp -= realDamage;

                //최대 체력의 이상(10% 힐)
                if (_currHp >= GetStatusValue(StatusIndex.MaxHealthPoint))
                {
                    _currHp = GetStatusValue(StatusIndex.MaxHealthPoint);
                }

                if (_currHp <= 0)
                {
                    _currHp = 0;
                }
            }

            if (BattleScene.Instance)
            {
                BattleInfoPanel.Instance.updateBattleInfo = true;
            }

            // During endless training, player-team HP is written back to team data after every
            // hit, which is where SetCurrHp later reads it.
            if (UserInfo.Instance.stageData.endlessTraining && _owner.GetTeamIndex() == TeamIndex.PLAYER)
            {
                UserInfo.Instance.teamData.SetCurrHp(_unitScript._unitIndex, (int)_currHp);
            }
            // A zero-damage hit still spawns a panel when the owner's damage type is Evade.
            if (damage != 0 || _owner._damageType == DamageType.Evade)
            {
                GameObject damagePanelObject = ResourceManager.Instance.ClonePrefab("DamagePanel");

                DamagePanel damagePanel = damagePanelObject.GetComponent<DamagePanel>();

                damagePanel.Damage(_owner, damage);
            }
        }
    }

    /// <summary>
    /// Positive mana spends and negative mana restores; the result is clamped to 0 through
    /// effective max MP. A non-zero change broadcasts ChangeMP with the owner id before the value
    /// changes, and the battle panel is refreshed afterwards.
    /// </summary>
    public void UseMana(int mana)
    {
        if (mana != 0)
        {
            object[] paramList = new object[1];
            paramList[0] = _owner.id;
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChangeMP, paramList);
        }

        _currMp -= mana;

        //최대 체력의 이상(10% 힐)
        if (_currMp >= GetStatusValue(StatusIndex.MaxManaPoint))
        {
            _currMp = GetStatusValue(StatusIndex.MaxManaPoint);
        }

        if (_currMp <= 0)
        {
            _currMp = 0;
        }

        if (BattleScene.Instance)
        {
            BattleInfoPanel.Instance.updateBattleInfo = true;
            BattleInfoPanel.Instance.RefreshEnabelSkill();
        }
    }
    public void AddMp(float addMp)
    {
        // The amount is cast to int before negation, so 12.7 restores 12.
        UseMana(-(int)addMp);
    }
    public void AddMpPercent(float percent)
    {
        // A percent of effective max MP: 10 percent of 250 restores 25.
        float mp = GetStatusValue(StatusIndex.MaxManaPoint) * percent * 0.01f;
        UseMana(-(int)mp);
    }

    /// <summary>
    /// A unit that cannot act never reacts. The ReAction chance halves once per reaction already
    /// made, so 40 with numReaction 2 rolls at 10.
    /// </summary>
    public bool IsEnableReaction(int numReaction)
    {
        if (!IsEnableAction())
            return false;

        float per = GetStatusValue(StatusIndex.ReAction);
        for (int i = 0; i < numReaction; i++)
        {
            per /= 2.0f;
        }

        bool reaction = Util.IsSuccessChance(per);
        if (reaction)
        {
            if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
            {
                BattlePopupInfo.Instance.SetTextIndexArgument("BattleReaction", new object[] { _owner.GetName() });
            }
            _owner.PlayEffect("BuffReaction");
            SoundManager.Instance.PlayActionSound("Reaction");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The current skill must allow additional attacks, and that slot must be occupied. The
    /// AdditionalAttack chance halves per earlier extra attack, exactly like reactions.
    /// </summary>
    public bool IsEnableAdditionalAttack(int numAddAttack)
    {
        SkillInfo skill = GetSkillInfoByCurrUse();
        if (!skill.IsEnableAdditionalAttack())
        {
            return false;
        }

        //추가 공격이 가능한 스킬인지를 확인하고 아닌경우는 추가 공격 하지 않도록 한다.
        float per = GetStatusValue(StatusIndex.AdditionalAttack);
        for (int i = 0; i < numAddAttack; i++)
        {
            per /= 2.0f;
        }

        bool additionalAttack = Util.IsSuccessChance(per);
        if (additionalAttack)
        {
            if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
            {
                BattlePopupInfo.Instance.SetTextIndexArgument("BattleAdditionalAttack", new object[] { _owner.GetName() });
            }
            _owner.PlayEffect("AddAttack");
            SoundManager.Instance.PlayActionSound("AddAttack");
            return true;
        }
        return false;
    }

    //킬인스턴스
    public bool CheckEnableKillInstance(Unit target, int castSkillIndex)
    {
        // Only rolls while the owner is in the ATTACK state, and never stacks on a target already
        // carrying KillInstanceBuff.
        if (!_owner.IsCurrState(UnitState.ATTACK))
            return false;

        if (target.unitStatus.IsAlreadyBuff(BuffType.KillInstanceBuff))
            return false;

        bool killInstance = Util.IsSuccessChance(GetStatusValue(StatusIndex.KillInstance));
        if (killInstance)
        {
            SoundManager.Instance.PlayActionSound("KillInstance");
            BuffData newBuff;
            newBuff = new BuffData();
            newBuff.Reset();
            newBuff._buffType = BuffType.KillInstanceBuff;
            newBuff._effectName = "KillInstance";
            newBuff._keepTurn = 2;
            // Goes through the single-BuffData AddBuff as a debuff, so the target may resist it.
            // The true result reports the roll, not whether the two-turn buff landed.
            target.unitStatus.AddBuff(newBuff, _owner, false, castSkillIndex, ScriptManager.Instance.GetText("KillInstance", false));
            if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
            {
                BattlePopupInfo.Instance.SetTextIndexArgument("BattleKillInstance", new object[] { _owner.GetName() });
            }
            return true;
        }
        return false;
    }

    //스턴
    public bool CheckEnableStun(Unit target, int castSkillIndex)
    {
		// No stun rolls during a counter, and never against a teammate.
		if( _owner.IsCurrState(UnitState.COUNTER))
		{
			return false;
		}

        if( target.IsSameTeam(_owner) == true)
		{
			//대상 팀이 같은 편인 경우는 스턴 되지 않게 한다.
			return false;
		}


        bool stun = Util.IsSuccessChance(GetStatusValue(StatusIndex.Stun));
        if (stun)
        {
            // An immune target cancels a successful roll: resist feedback plays on the attacker
            // and the result is false.
            if (target._statusSwitch._immuneStun)
            {
                _owner.PlayEffect("RegistEffect");
                SoundManager.Instance.PlayActionSound("RegistEffect");
				return false;
            }

            if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
            {
                BattlePopupInfo.Instance.SetTextIndexArgument("BattleStun", new object[] { _owner.GetName() });
            }
            // The stun is a DontActionBuff with no _keepTurn set, so its duration is whatever
            // BuffData.Reset leaves. It still passes through the target's resist roll.
            BuffData newBuff;
            newBuff = new BuffData();
            newBuff.Reset();
            newBuff._buffType = BuffType.DontActionBuff;
            newBuff._effectName = "Stun";
            target.unitStatus.AddBuff(newBuff, _owner, false, castSkillIndex, ScriptManager.Instance.GetText("Stun", false));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rolls the EvadeDeath chance, capped at 60 for non-Masu units; success shows a popup and
    /// plays the effect and sound.
    /// </summary>
    public bool IsEnableEvadeDeath()
    {
        bool evadeDeath = Util.IsSuccessChance(GetStatusValue(StatusIndex.EvadeDeath));
        if (evadeDeath)
        {
            if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
            {
                BattlePopupInfo.Instance.SetTextIndexArgument("BattleEvadeDeath", new object[] { _owner.GetName() });
            }
            _owner.PlayEffect("EvadeDeath");
            SoundManager.Instance.PlayActionSound("EvadeDeath");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The evade, evade counter and critical checks below are bare rolls against the stat, with no
    /// popup or effect.
    /// </summary>
    public bool IsEnableEvade()
    {
        bool evade = Util.IsSuccessChance(GetStatusValue(StatusIndex.Evade));
        if (evade)
        {
            return true;
        }
        return false;
    }

    public bool IsEnableEvadeCounter()
    {
        bool evadeCounter = Util.IsSuccessChance(GetStatusValue(StatusIndex.EvadeCounter));
        
		return 	evadeCounter;
    }

    public bool IsEnableCritical()
    {
        bool critical = Util.IsSuccessChance(GetStatusValue(StatusIndex.Critical));
        if (critical)
        {
            return true;
        }
        return false;
    }

    //방패 막기
    public bool IsEnableBlock()
    {
        if (!IsEnableAction())
            return false;

        bool block = Util.IsSuccessChance(GetStatusValue(StatusIndex.Block));
        if (block)
        {
            return true;
        }
        return false;
    }

    //저주, 기절 방어
    public bool IsEnableRegistEffect()
    {
        bool regist = Util.IsSuccessChance(GetStatusValue(StatusIndex.RegistEffect));
        if (regist)
        {
            if (BattleScene.Instance && BattleScene.Instance.IsCurrState(GameState.Play))
            {
                BattlePopupInfo.Instance.SetTextIndexArgument("BattleRegist", new object[] { _owner.GetName() });
            }
            _owner.PlayEffect("RegistEffect");
            SoundManager.Instance.PlayActionSound("RegistEffect");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Move is truncated to int and floored at 0, so 2.9 moves 2 tiles.
    /// </summary>
    public int GetMoveSize()
    {
        int move = (int)GetStatusValue(StatusIndex.Move);
        if (move < 0)
        {
            move = 0;
        }
        return move;
    }

    public TileSize GetRangeSize()
    {
        return GetRangeSize(_currSkillSlotIndex);
    }

    /// <summary>
    /// An empty slot logs and returns a default TileSize; otherwise the skill level's range is
    /// returned with negative x and z raised to 0.
    /// </summary>
    public TileSize GetRangeSize(SkillSlotIndex slotIndex)
    {
        SkillInfo skill = GetSkillInfoBySlotIndex(slotIndex);
        if (skill == null)
        {
            Debug.Log("AAAA");
            return new TileSize();
        }

        //해당 스킬 정보에서 필요한 사거리를 구해와서 수치로 표현하도록 한다.
        TileSize rangeSize = new TileSize();

        rangeSize = skill.GetSkillLevelData()._rangeSize;

        if (rangeSize.x < 0)
            rangeSize.x = 0;

        if (rangeSize.z < 0)
            rangeSize.z = 0;

        return rangeSize;
    }

    /// <summary>
    /// Clears level, HP, MP, unit script, all three stat layers, buffs and skill slots. Grade,
    /// shield, essence, the turn counter and the current slot index are left unchanged.
    /// </summary>
    void Reset()
    {
        _unitLevel = 1;
        _currHp = 0;
        _currMp = 0;
        _unitScript = null;

        m_stat.Reset();
        m_enhanceBuff.Reset();
        m_buffValue.Reset();
        m_buffList.Clear();

        for (int i = 0; i < m_skillSlotList.Length; i++)
        {
            m_skillSlotList[i] = null;
        }
    }

    /// <summary>
    /// With no owner the counter is effective TurnSpeed rounded via Util.Upper. Otherwise a
    /// non-zero _connectionTurn is used as is. A _notMove owner gets half, and a _notAttack owner
    /// gets 70 percent: 100 becomes 50 or 70. A patrol AI then overrides every case with 15.
    /// </summary>
    public void ResetTurnSpeed()
    {
        if (_owner == null)
        {
            _currTurnSpeed = Util.Upper(GetStatusValue(StatusIndex.TurnSpeed));
            return;
        }
        if (_owner._statusSwitch._connectionTurn != 0)
        { 
            //이으기 턴수 이면
            _currTurnSpeed = _owner._statusSwitch._connectionTurn;
        }
        else if (_owner._statusSwitch._notMove)
            _currTurnSpeed = Util.Upper(GetStatusValue(StatusIndex.TurnSpeed)*0.5f);
        else if (_owner._statusSwitch._notAttack)
            _currTurnSpeed = Util.Upper(GetStatusValue(StatusIndex.TurnSpeed) * 0.7f);
        else
            _currTurnSpeed = Util.Upper(GetStatusValue(StatusIndex.TurnSpeed));

		BaseAI ai = _owner.GetAi ();
		if (ai != null && ai.IsPatrolAI ())
		{
			// 만약 경계 상태인 경우는 최대한 빨리 돌 수 있도록 턴속도 값을 낮춘다.
			_currTurnSpeed = 15;
		}
    }



    /// <summary>
    /// Returns the live list, so callers that add or remove entries change this unit's buffs.
    /// </summary>
    public List<Buff> GetBuffList()
    { 
        return m_buffList;
    }

	/// <summary>
	/// Forwards start-of-game setup to each occupied skill slot; SettingSkillInfo calls it once all
	/// slots are filled.
	/// </summary>
	public void SettingStartGameSkill()
	{
		for (int i = 0; i < m_skillSlotList.Length; i++)
		{
            if (m_skillSlotList[i] == null)
                continue;

			m_skillSlotList[i].SettingStartGameSkill();
		}
	}


}
