/*
 * Tracks every live battle unit, hands out pooled Unit and Nexus objects, assigns recycled integer
 * ids, and keeps per-team head counts that decide when a side has been wiped out. AddUnit takes an
 * instance from a pool, initialises it, gives it an id, registers it with the turn list and
 * broadcasts a Gen event. RemoveObject undoes this: it frees the tile, returns the id and puts the
 * object back into its pool. CreateUnitPool pre-fills the pools under the scene's unit container,
 * while objects cloned on demand when a pool runs dry are not reparented.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : FFMonoBehaviour {

    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken.
    /// </summary>
    static ObjectManager instance;

    List<Unit>			m_unitList				=	new List<Unit>();

    /// <summary>
    /// Awake issues ids 1 through m_maxId - 1, which is 499 ids, and id 0 is never handed out.
    /// </summary>
    int					m_maxId					=	500;						//	최대 500개 이상으로는 하지 말자
    /// <summary>
    /// Free-id queue: ids are taken from the front and returned ids are appended to the back, so a
    /// freed id is reused only after every id ahead of it.
    /// </summary>
    List<int>			m_idList				=	new List<int>();			//	오브젝트 고유 ID,


    /// <summary>
    /// Scratch list used only inside AddUnit(GenInfo) and cleared after each pick, so it is empty
    /// between calls.
    /// </summary>
    List<UnitScript>	m_randomGenList			=	new List<UnitScript>();

    List<Unit>			m_unitPool				=	new List<Unit>();
    /// <summary>
    /// Every instance currently handed out from either pool, so ReturnUnitInstance can reject
    /// objects it never issued.
    /// </summary>
    List<Unit>			m_useUnitPool			=	new List<Unit>();
    List<Unit>			m_nexusPool				=	new List<Unit>();

    /// <summary>
    /// Not raised by AddUnit; it grows only through AddNumPlayerTeam or a direct write, while the
    /// NPC and enemy counts are raised in AddUnit.
    /// </summary>
    public int m_numPlayerTeam;
    public int m_numNpcTeam;
    public int m_numEnemyTeam;

    public static ObjectManager Instance { get { return instance; }}
    
    public override void Awake()
    {
        base.Awake();

        ObjectManager.instance = this;

        for(int i = 1; i < m_maxId; i++)
        {
            m_idList.Add(i);	
        }
    }

    public void UpdateFrame()
    {

        for(int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].UpdateFrame();
        }
    }

    public void AfterUpdateFrame()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].AfterUpdateFrame();
        }
    }


    /// <summary>
    /// When any of the three categories is non-zero, the scripts of all three are concatenated and
    /// one is picked uniformly, so a script listed in two categories is twice as likely. Example:
    /// category1 gives 3 scripts, category2 gives 2, category3 gives null, so the list has 5
    /// entries and Random.Range(0, 5) yields 0 to 4.
    /// </summary>
    public Unit AddUnit(GenInfo info, Tile genTile)
    {
        int unitIndex = info._unitIndex;
        if( (info._unitcategory1 != 0) ||
            (info._unitcategory2 != 0) ||
            (info._unitcategory3 != 0))
        {
            List<UnitScript> tempList = ScriptManager.Instance.GetUnitScriptListByCategory(info._unitcategory1);
            if(tempList != null)
            {
                for(int i = 0; i < tempList.Count; i++)
                {
                    m_randomGenList.Add(tempList[i]);
                }            
            }

            tempList = ScriptManager.Instance.GetUnitScriptListByCategory(info._unitcategory2);
            if(tempList != null)
            {
                for(int i = 0; i < tempList.Count; i++)
                {
                    m_randomGenList.Add(tempList[i]);
                }            
            }

            tempList = ScriptManager.Instance.GetUnitScriptListByCategory(info._unitcategory3);
            if(tempList != null)
            {
                for(int i = 0; i < tempList.Count; i++)
                {
                    m_randomGenList.Add(tempList[i]);
                }            
            }


            // The int overload of Random.Range excludes its maximum. With an empty list it returns
            // 0, the guard below then sets -1, and the indexer throws ArgumentOutOfRangeException.
            int randomVal = Random.Range(0, m_randomGenList.Count);
            if(randomVal >= m_randomGenList.Count)
            {
                Debug.Log("Random이 이상하다. 반드시 확인 필요!!");
                randomVal = m_randomGenList.Count - 1;
            }

            unitIndex = m_randomGenList[randomVal]._unitIndex;
            m_randomGenList.Clear();
        }

        // Only in the random case does the picked index replace info._unitIndex.
        Unit unit = this.AddUnit(unitIndex, genTile, info._grade, info._level, info._teamIndex, info._aiKind);
        unit.autoPlayer = info._auto;
        unit._statusSwitch._throphy = info._throphy;

        return unit;
    }

    /// <summary>
    /// Scripts of type Structure draw from the nexus pool and all others from the unit pool. Init
    /// runs before the id is assigned and before ChangeAI. AiType.None leaves the AI that Init set
    /// up.
    /// </summary>
    public Unit AddUnit (int unitIndex, Tile genTile, int grade, int level, TeamIndex teamIndex, AiType changeAiType)
    {
        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
        Unit addUnit = null;

        if(unitScript._unitType == UnitType.Structure)
        {
            addUnit = GetNexusInstance();
        }
        else
        {
            addUnit = GetUnitInstance();
        }
        
        addUnit.Init(unitIndex,genTile, grade, level, teamIndex);
        // Each read of idGenerate consumes the front id, and once all 499 are in use m_idList[0]
        // throws.
        addUnit.id = ObjectManager.Instance.idGenerate;
        m_unitList.Add(addUnit);

        if(changeAiType != AiType.None)
            addUnit.ChangeAI(changeAiType);

        BattleScene.Instance.m_turnListManager.AddUnit(addUnit);
        // Gen listeners receive {id, teamIndex, unitIndex} in this order.
        object[] param = new object[3]{addUnit.id, teamIndex, unitIndex};
        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.Gen,param);

        // PLAYER units are not counted here, and every team other than PLAYER and NPC is added to
        // the enemy count.
        if(addUnit.GetTeamIndex() != TeamIndex.PLAYER)
        {
            if(addUnit.GetTeamIndex() == TeamIndex.NPC)
                m_numNpcTeam++;
            else
                m_numEnemyTeam++;
        }
        
        return addUnit;
    }
    
    /// <summary>
    /// Order: free the tile, Release, return the id, deactivate, repool, and finally drop from
    /// m_unitList. Team counts are not touched here; they change only on the DeadEnd message.
    /// </summary>
    public void RemoveObject (Unit unit)
    {
        if(unit.GetCurrTile())
            unit.GetCurrTile().UseTile(null, false);

        unit.Release();

        idReturn = unit.id;
        unit.gameObject.SetActive(false);

        ReturnUnitInstance(unit);

        m_unitList.Remove(unit);
    }

    /// <summary>
    /// Returns the live list itself, so callers that modify it change the manager's state.
    /// </summary>
    public List<Unit> GetUnitList ()
    {
        return m_unitList;
    }


    public void EndBattle ()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].EndBattle();
        }
    }

    /// <summary>
    /// Appends every unit, including dead ones, that IsSameTeam rejects, without clearing list
    /// first.
    /// </summary>
    public void CollectTargetList(Unit owner, List<Unit> list)
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(owner.IsSameTeam(m_unitList[i]))
                continue;

            list.Add(m_unitList[i]);
        }
    }

    public int idGenerate {
        get {
            int id = m_idList[0];
            m_idList.RemoveAt(0);
                
            return id;
        }
    }

    /// <summary>
    /// Set-only; a duplicate id is logged and ignored, so no id can appear twice in the free queue.
    /// </summary>
    public int idReturn {
        set {
            if(m_idList.Contains(value))
            {
                Debug.Log("이미 있는 아이디를 반납합니다. 확인 필요!!");
                return;
            }

            m_idList.Add(value);
        }
    }

    /// <summary>
    /// Deals 99999 damage, credited to the current turn unit, to every unit that Util.IsPlayerTeam
    /// rejects.
    /// </summary>
    public void AllKill()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(Util.IsPlayerTeam(m_unitList[i].GetTeamIndex()))
                continue;

            m_unitList[i].SetDamage(99999, BattleScene.Instance.turnUnit, false);
        }
    }

    /// <summary>
    /// Sets DEAD directly, bypassing damage, on every unit that Util.IsEnemyTeam rejects.
    /// </summary>
    public void AllDead()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(Util.IsEnemyTeam(m_unitList[i].GetTeamIndex()))
                continue;

            m_unitList[i].SetState(UnitState.DEAD);
        }
    }

    /// <summary>
    /// True only if every unit is in ACTION_END or CASTING; an empty list yields true.
    /// </summary>
    public bool CheckAllUnitActionEnd ()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if( m_unitList[i].IsCurrState(UnitState.ACTION_END) == false &&
                m_unitList[i].IsCurrState(UnitState.CASTING) == false)
            {
                return false;
            }
        }

        return true;
    }

    public void EndTurn ()
    {
    }

    /// <summary>
    /// Units with autoPlayer keep their setting, and the others copy the scene's auto flag. If this
    /// turns auto on for the unit whose turn it is, its AI starts the turn at once.
    /// </summary>
    public void SetAutoBattle()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(m_unitList[i].autoPlayer == true)
                continue;

            m_unitList[i].autoBattle = BattleScene.Instance.IsAutoBattle();

            if(BattleScene.Instance.turnUnit == null)
                continue;

            if(m_unitList[i].autoBattle == false)
                continue;

            if(m_unitList[i].id != BattleScene.Instance.turnUnit.id)
                continue;

            m_unitList[i].GetAi().StartTurn();
        }
    }

    /// <summary>
    /// Counts units not in DEAD whose script index equals index.
    /// </summary>
    public int GetNumUnit (int index)
    {
        int num = 0;
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(m_unitList[i].IsCurrState(UnitState.DEAD))
                continue;

            if(m_unitList[i].unitStatus._unitScript._unitIndex != index)
                continue;

            ++num;
        }

        return num;
    }

    public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
    {
        // CheckDead runs first so the counts are already decremented when CheckUnit tests them.
        CheckDead(msg, paramList);
        CheckUnit(msg, paramList);
    }

    void CheckDead(ActionEventMessage msg, params object[] paramList)
    {
        if(msg != ActionEventMessage.DeadEnd)
            return;

        //현재 뻗은 유닛이 어떤 팀이냐
        TeamIndex team = (TeamIndex)paramList[1];
        // The dead unit's team comes from paramList[1]. ENEMY and ENEMYNPC both lower the enemy
        // count, and any other team changes no count.
        if(team == TeamIndex.PLAYER)
            m_numPlayerTeam--;

        if(team == TeamIndex.NPC)
        {
            m_numNpcTeam--;
        }
        else if( team == TeamIndex.ENEMY ||
            (team == TeamIndex.ENEMYNPC))
        {
            m_numEnemyTeam--;

        }
    }

    void CheckUnit(ActionEventMessage msg, params object[] paramList)
    {
        if(msg != ActionEventMessage.DeadEnd)
            return;

        // The player side counts as lost when player plus NPC reaches zero or below. It is tested
        // before the enemy side, so if both reach zero on one death only AllPlayerTeamDead is
        // sent.
        if(m_numPlayerTeam + m_numNpcTeam <= 0)
        {
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AllPlayerTeamDead);
            return;
        }

        if(m_numEnemyTeam <= 0)
        {
            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AllEnemyTeamDead);
            return;
        }
    }


    public void CreateUnitPool()
    {
        int numGen = GenManager.Instance.GetNumGen();
        // At least 30 unit objects are prebuilt even if GenManager reports fewer, and three nexus
        // objects are always prebuilt.
        if(numGen <= 30)
            numGen = 30;

        for(int i = 0; i < numGen; i++)
        {
            GameObject unitObj = ResourceManager.Instance.ClonePrefab("Unit");
            unitObj.transform.parent = BattleScene.Instance.m_unitObjectArray.transform;
            m_unitPool.Add(unitObj.GetComponent<Unit>());
            unitObj.SetActive(false);
        }

        for(int i = 0; i < 3; i++)
        {
            GameObject unitObj = ResourceManager.Instance.ClonePrefab("Nexus");
            unitObj.transform.parent = BattleScene.Instance.m_unitObjectArray.transform;
            m_nexusPool.Add(unitObj.GetComponent<Unit>());
            unitObj.SetActive(false);
        }
    }

    public Unit GetUnitInstance ()
    {
        // An empty pool is refilled with one fresh clone, which is not parented under
        // m_unitObjectArray.
        if(m_unitPool.Count == 0)
        {
            GameObject unitObj = ResourceManager.Instance.ClonePrefab("Unit");
            m_unitPool.Add(unitObj.GetComponent<Unit>());
        }

        Unit unit = m_unitPool[0];
        m_useUnitPool.Add(unit);
        m_unitPool.RemoveAt(0);

        unit.gameObject.SetActive(true);
        return unit;
    }

    public Unit GetNexusInstance ()
    {
        if(m_nexusPool.Count == 0)
        {
            GameObject unitObj = ResourceManager.Instance.ClonePrefab("Nexus");
            m_nexusPool.Add(unitObj.GetComponent<Unit>());
        }

        Unit unit = m_nexusPool[0];
        m_useUnitPool.Add(unit);
        m_nexusPool.RemoveAt(0);

        unit.gameObject.SetActive(true);
        return unit;
    }

    /// <summary>
    /// The destination pool is chosen by IsNexus, not by the pool the object came from.
    /// </summary>
    public void ReturnUnitInstance (Unit returnUnit)
    {
        if(m_useUnitPool.Contains(returnUnit) == false)
        {
            Debug.LogError(string.Format("사용하지 않은 유닛을 반납한다. {0}", returnUnit.name));
            return;
        }

        m_useUnitPool.Remove(returnUnit);

        if(returnUnit.IsNexus())
        {
            m_nexusPool.Add(returnUnit);
        }
        else
        {
            m_unitPool.Add(returnUnit);
        }
    }

    /// <summary>
    /// Alert is allowed only if every living non-PLAYER unit already has alert or march AI; with no
    /// such units it returns true.
    /// </summary>
    public bool IsEnableAlertAI ()
    {
        //경계가 발동 가능한 조건을 확인해서 참 거짓을 
        //일단 플레이어 팀이 아닌 유닛 중 경계/행군 타입이 아닌 놈이 있으면 불가능
        int nonAlertNum = 0;
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(m_unitList[i].IsCurrState(UnitState.DEAD))
                continue;

            if(m_unitList[i].GetTeamIndex() == TeamIndex.PLAYER)
                continue;

            if(m_unitList[i].GetAi().IsAlertAI())
                continue;

            if(m_unitList[i].GetAi().IsMarchAI())
                continue;

            ++nonAlertNum;
        }

        if(nonAlertNum > 0)
            return false;

        return true;
    }

    /// <summary>
    /// Same scan as IsEnableAlertAI, but alert, sight and patrol AI are the accepted kinds.
    /// </summary>
    public bool IsEnableSightAI ()
    {
        int nonSightNum = 0;
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(m_unitList[i].IsCurrState(UnitState.DEAD))
                continue;

            if(m_unitList[i].GetTeamIndex() == TeamIndex.PLAYER)
                continue;

            if(m_unitList[i].GetAi().IsAlertAI())
                continue;

            if(m_unitList[i].GetAi().IsSightAI())
                continue;

            if(m_unitList[i].GetAi().IsPatrolAI())
                continue;

            ++nonSightNum;
        }

        if(nonSightNum > 0)
            return false;

        return true;
    }

    /// <summary>
    /// Widest of the three scans: alert, sight, patrol and sleep AI are all accepted.
    /// </summary>
    public bool IsEnableSleepAI ()
    {
        int nonSeepNum = 0;
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(m_unitList[i].IsCurrState(UnitState.DEAD))
                continue;

            if(m_unitList[i].GetTeamIndex() == TeamIndex.PLAYER)
                continue;

            if(m_unitList[i].GetAi().IsAlertAI())
                continue;

            if(m_unitList[i].GetAi().IsSightAI())
                continue;

            if(m_unitList[i].GetAi().IsPatrolAI())
                continue;

            if(m_unitList[i].GetAi().IsSleepAI())
                continue;

            ++nonSeepNum;
        }

        if(nonSeepNum > 0)
            return false;

        return true;
    }
    /// <summary>
    /// True as soon as one living unit not on team ENEMY is unrestrained. ENEMYNPC units are still
    /// checked.
    /// </summary>
    public bool IsEnableRestraint ()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            if(m_unitList[i].IsCurrState(UnitState.DEAD))
                continue;

            if(m_unitList[i].GetTeamIndex() == TeamIndex.ENEMY)
                continue;

            if(m_unitList[i].IsRestraint())
                continue;

            return true;
        }

        return false;
    }

    public void StartGame()
    {
        for(int i = 0; i < m_unitList.Count; i++)
        {
            m_unitList[i].m_statusBar.Refresh();
        }
    }

    public void AddNumPlayerTeam(int num)
    {
        this.m_numPlayerTeam += num;
    }

    /// <summary>
    /// Includes NPCs, matching the defeat test in CheckUnit.
    /// </summary>
    public int GetNumPlayerTeam()
    {
        return m_numPlayerTeam + m_numNpcTeam;
    }

    public int GetNumEvemyTeam()
    {
        return m_numEnemyTeam;
    }
}
