/*
 * Maintains the battle's turn-order bar: entries pairing a unit with a button, sorted by each
 * unit's turn-speed countdown. After CheckNextTurn, UpdateFrame lowers every listed unit's
 * countdown by one every 0.1 seconds until the front unit reaches zero, then starts that unit's
 * turn on the battle scene. StartEndTurnEffect and SetDeadEffect start animations that shrink the
 * front or dead buttons and slide the rest into slots; after a turn they also grow the moved
 * button back. While an animation runs, UpdateFrame does nothing else and IsEndEffect returns
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurnListManager : FFMonoBehaviour
{
    /// <summary>
    /// Number of 0.1-second countdown ticks counted so far, shown as the total turn on the game
    /// info panel.
    /// </summary>
    private int m_totalFrame;
    public int totalFrame
    {
        get { return m_totalFrame; }
    }
    private bool m_deadEffect;
    private bool m_deadHideScaleEffect;
    private bool m_deadMoveEffect;

    /// <summary>
    /// True while any list animation runs; IsEndEffect reports its inverse.
    /// </summary>
    private bool m_activeEffect;

    private bool m_turnEndEffect;
    private bool m_showNextTurnEffect;
    private bool m_turnEndHideScaleEffect;
    private bool m_turnMoveEffect;
    /// <summary>
    /// Lerp progress from 0 to 1 for the slide animations, shared by the end-turn and death
    /// sequences.
    /// </summary>
    private float m_lerfTime;
    private bool m_turnEndAppearScaleEffect;
    /// <summary>
    /// Scale shared by the shrink and grow steps. It is one whenever no animation runs, which the
    /// shrink steps use as their starting size.
    /// </summary>
    private Vector3 m_currLocalScale = Vector3.one;
    private Unit m_turnUnit;
    public UIGrid m_listObject;
    private List<TurnListInfo> m_turnObjectList = new List<TurnListInfo>();
    /// <summary>
    /// Set by CheckNextTurn. While true, UpdateFrame counts down until a turn starts, then clears
    /// it.
    /// </summary>
    private bool m_selectNextUnit = false;
    /// <summary>
    /// Starts at 0.1, so the first countdown tick happens on the first frame that reaches it.
    /// </summary>
    private float m_turnRefreshTime = 0.1f;
    private List<TurnListInfo> m_sortList = new List<TurnListInfo>();
    private TurnListButton m_currTurnButton;
    /// <summary>
    /// Local slot positions, filled in Awake at 55-unit steps along x: slot 0 at 0, slot 3 at 165.
    /// There are 50 slots.
    /// </summary>
    private Vector3[] m_listPos = new Vector3[50];
    public override void Awake()
    {
        base.Awake();
        for (int tempIndex = 0; tempIndex < m_listPos.Length; tempIndex++)
        {
            int pos = 55 * tempIndex;
            m_listPos[tempIndex] = new Vector3(pos, 0, 0);
        }
    }
    public void UpdateFrame()
    {
        //사망 효과 중일때는 새로 처리하지 않게한다.
        if (ProcessDeadEffect() == true)
            return;

        if (ProcessEndTurnEffect() == true)
            return; 

        //턴 종료시 다음유닛을 처리.
        if (m_selectNextUnit == false)
            return;

        if (m_turnObjectList.Count == 0)
            return;

        // After sorting, the front entry has the lowest countdown, so only it is checked for zero.
        Unit availUnit = m_turnObjectList[0]._unit;
        if (availUnit.unitStatus._currTurnSpeed <= 0)
        {
            RefreshTurnLIst();

            m_turnUnit = availUnit;
            BattleScene.Instance.StartTurn(m_turnUnit);
            // Cleared so no further countdown runs until CheckNextTurn is called again.
            m_selectNextUnit = false;
            return;
        }

        // Every 0.1 s each listed unit loses one point. All entries drop by the same amount, so
        // the sorted order holds without re-sorting. Example: a front countdown of 3 reaches 0
        // after three ticks (about 0.3 s), and the turn starts on the following frame.
        m_turnRefreshTime += Time.deltaTime;
        if (m_turnRefreshTime >= 0.1f)
        {
            for (int index = 0; index < m_turnObjectList.Count; index++)
            {
                Unit checkUnit = m_turnObjectList[index]._unit;
                checkUnit.unitStatus._currTurnSpeed--;
            }
            m_totalFrame++;
            BattleScene.Instance.m_gameInfoPanel.SetTotalTurn(m_totalFrame);
            RefreshTurnLIst();
            m_turnRefreshTime = 0;
        }
    }

    /// <summary>
    /// Runs the end-turn animation as a chain of flags: wait for the front button's next-turn
    /// display, shrink it, slide the list, then grow the moved button. A stage that finishes can
    /// hand straight to the next in the same frame. Returns true for as long as m_turnEndEffect is
    /// set, which holds UpdateFrame.
    /// </summary>
    private bool ProcessEndTurnEffect()
    {
        if (m_turnEndEffect == false)
            return false;

        //한번만 처리되도록.(효과 플래그 변경)
        if (m_showNextTurnEffect == true && m_turnObjectList[0]._button.IsNextTurnEndEffect() == true)
        {
            // Waits until the front button reports its next-turn effect is done. The flag flips
            // once, so this check does not repeat.
            m_showNextTurnEffect = false;
            m_turnEndHideScaleEffect = true;
        }

        //리스트 맨위의 아이콘을 축소
        if (m_turnEndHideScaleEffect == true)
        {
            // Shrinks by 0.1 per frame times Time.timeScale, so it takes about ten frames at
            // timeScale 1 and about five at 2.
            m_currLocalScale.x -= 0.1f * Time.timeScale;
            m_currLocalScale.y -= 0.1f * Time.timeScale;

            TurnListButton removeButton = m_turnObjectList[0]._button;
            removeButton.transform.localScale = m_currLocalScale;

            if (m_currLocalScale.x <= 0)
            {
                removeButton.transform.localScale = Vector3.zero;
                m_turnEndHideScaleEffect = false;
                m_turnMoveEffect = true;
                m_lerfTime = 0;
                m_currTurnButton = removeButton;

                // The finished unit's entry moves to the back of the list, which is then re-sorted
                // by countdown before the slide.
                m_turnObjectList[0]._button.SetNextTurn(0);
                m_turnObjectList.Add(m_turnObjectList[0]);
                m_turnObjectList.RemoveAt(0);
                TurnListSort();
            }
        }
        //남은 리스트를 이동시킴.
        if (m_turnMoveEffect == true)
        {
            // Slides each button from its startPosition to the slot matching its index. Progress
            // grows by three per second of deltaTime, so a slide takes about a third of a second.
            m_lerfTime += Time.deltaTime * 3;

            for (int index = 0; index < m_turnObjectList.Count; index++)
            {
                TurnListButton button = m_turnObjectList[index]._button;
                Vector3 pos = m_listPos[index];
                button.transform.localPosition = Vector3.Lerp(button.startPosition, pos, m_lerfTime);
            }
            if (m_lerfTime >= 1)
            {
                // Snaps buttons to exact slots and stores them as new start positions, so the next
                // slide begins from there.
                for (int index = 0; index < m_turnObjectList.Count; index++)
                {
                    TurnListButton button = m_turnObjectList[index]._button;
                    button.transform.localPosition = m_listPos[index];
                    button.startPosition = m_listPos[index];
                }
                m_turnMoveEffect = false;
                m_turnEndAppearScaleEffect = true;
                // The grow step starts from zero scale for the button that was shrunk.
                m_currLocalScale = Vector3.zero;
                m_lerfTime = 0;
            }
        }

        // 마지막 위치에 생성된 버튼을 등장시킨다.
        if (m_turnEndAppearScaleEffect == true)
        {
            m_currLocalScale.x += 0.1f * Time.timeScale;
            m_currLocalScale.y += 0.1f * Time.timeScale;

            m_currTurnButton.transform.localScale = m_currLocalScale;

            if (m_currLocalScale.x >= 1)
            {
                m_currLocalScale = Vector3.one;
                m_currTurnButton.transform.localScale = m_currLocalScale;

                m_turnEndAppearScaleEffect = false;
                m_turnEndEffect = false;
                // Clearing both flags ends the sequence. From the next frame, UpdateFrame resumes
                // turn selection.
                m_activeEffect = false;
            }
        }

        return true;
    }

    /// <summary>
    /// Death animation: shrink the dead units' buttons, then destroy them and remove their entries,
    /// then slide the survivors into slots. Unlike the end-turn shrink, this step is not scaled by
    /// Time.timeScale.
    /// </summary>
    private bool ProcessDeadEffect()
    {
        if (m_deadEffect == false)
            return false;

        // The shared scale drops once per dead entry inside the loop. With two dead units it falls
        // 0.2 per frame, and the later button is drawn 0.1 smaller.
        if (m_deadHideScaleEffect == true)
        {
            for (int index = 0; index < m_turnObjectList.Count; index++)
            {
                TurnListInfo info = m_turnObjectList[index];
                if (info._unit.IsCurrState(UnitState.DEAD) == false && info._unit != null)
                    continue;
                m_currLocalScale.x -= 0.1f;
                m_currLocalScale.y -= 0.1f;
                info._button.transform.localScale = m_currLocalScale;
            }

            if (m_currLocalScale.x <= 0)
            {
                // Backward loop, so RemoveAt leaves the indices still to be visited valid while
                // every dead entry is removed.
                for (int index = m_turnObjectList.Count - 1; index >= 0; index--)
                {
                    TurnListInfo info = m_turnObjectList[index];
                    if (info._unit.IsCurrState(UnitState.DEAD) == false && info._unit != null)
                        continue;
                    Destroy(m_turnObjectList[index]._button.gameObject);
                    m_turnObjectList.RemoveAt(index);
                }
                m_deadHideScaleEffect = false;
                m_deadMoveEffect = true;
                m_lerfTime = 0;
            }
        }

        if (m_deadMoveEffect == true)
        {
            m_lerfTime += Time.deltaTime * 3;

            for (int index = 0; index < m_turnObjectList.Count; index++)
            {
                TurnListButton button = m_turnObjectList[index]._button;
                Vector3 pos = m_listPos[index];
                button.transform.localPosition = Vector3.Lerp(button.startPosition, pos, m_lerfTime);
            }

            if (m_lerfTime >= 1)
            {
                for (int index = 0; index < m_turnObjectList.Count; index++)
                {
                    TurnListButton button = m_turnObjectList[index]._button;
                    button.transform.localPosition = m_listPos[index];
                    button.startPosition = m_listPos[index];
                }

                m_deadMoveEffect = false;
                m_deadEffect = false;
                m_activeEffect = false;
                // Scale returns to one for the next shrink.
                m_currLocalScale = Vector3.one;
            }
        }
        return true;
    }

    public void RefreshTurnLIst()
    {
        for (int tempIndex = 0; tempIndex < m_turnObjectList.Count; tempIndex++)
        {
            TurnListButton button = m_turnObjectList[tempIndex]._button;
            button.Refresh();
        }
    }

    /// <summary>
    /// Only arms selection; the countdown and the turn start happen in later UpdateFrame calls.
    /// </summary>
    public void CheckNextTurn()
    {
        m_selectNextUnit = true;
    }


    //턴이 종료된 후의 효과 
    public void StartEndTurnEffect()
    {
        // Does nothing when BattleScene sets m_deadTurnUnit; in that case the turn speed is not
        // reset either.
        if (BattleScene.Instance.m_deadTurnUnit == true)
            return;

        // Resets the finished unit's countdown first, so the front button can show the new value
        // via SetNextTurn below.
        m_turnUnit.unitStatus.ResetTurnSpeed();

        for (int index = 0; index < m_turnObjectList.Count; index++)
        {
            TurnListButton button = m_turnObjectList[index]._button;
            // Current positions become the slide start points.
            button.startPosition = button.transform.localPosition;
        }

        m_activeEffect = true;
        m_turnEndEffect = true;
        m_showNextTurnEffect = true;
        m_turnObjectList[0]._button.SetNextTurn(m_turnUnit.unitStatus._currTurnSpeed);
        m_currLocalScale = Vector3.one;
    }
    /// <summary>
    /// False while any animation runs.
    /// </summary>
    public bool IsEndEffect()
    {
        return !m_activeEffect;
    }

    /// <summary>
    /// Nexus units, dummy units and units with sleeping AI get no entry. A new button is sorted in
    /// at once, and every entry snaps to its slot without animation.
    /// </summary>
    public void AddUnit(Unit addUnit)
    {
        if (addUnit.IsNexus() == true || addUnit.IsDummy() == true)
            return;
        if (addUnit._statusSwitch._sleepAI == true)
            return;

        TurnListInfo info = new TurnListInfo();

        info._unit = addUnit;
        m_turnObjectList.Add(info);
        GameObject changeButtonObject = ResourceManager.Instance.ClonePrefab("TurnListButton");
        TurnListButton button = changeButtonObject.GetComponent<TurnListButton>();
        button.SetUnit(addUnit);
        button.Refresh();

        // The button is attached to the entry just added, before AddGridChild parents it to the
        // grid.
        info._button = button;
        Util.AddGridChild(changeButtonObject, m_listObject);

        TurnListSort();

        for (int index = 0; index < m_turnObjectList.Count; index++)
        {
            TurnListButton addButton = m_turnObjectList[index]._button;
            if (addButton == null)
                continue;
            addButton.transform.localPosition = m_listPos[index];
        }
    }

    /// <summary>
    /// Matches by unit id and removes only the first match. Nexus units and units with sleeping AI
    /// return early, mirroring AddUnit.
    /// </summary>
    public void RemoveUnit(Unit removeUnit)
    {
        if (removeUnit.IsNexus() == true)
            return;
        if (removeUnit._statusSwitch._sleepAI == true)
            return;

        for (int index = 0; index < m_turnObjectList.Count; index++)
        {
            TurnListButton button = m_turnObjectList[index]._button;
            if (button.unit.id != removeUnit.id)
                continue;

            Destroy(m_turnObjectList[index]._button.gameObject);
            m_turnObjectList.RemoveAt(index);
            break;
        }

        // The remaining entries are re-sorted and snapped to their slots at once, without a slide.
        TurnListSort();
        for (int index = 0; index < m_turnObjectList.Count; index++)
        {
            TurnListButton button = m_turnObjectList[index]._button;
            button.transform.localPosition = m_listPos[index];
        }
    }

    /// <summary>
    /// Records current positions for the slide, then starts the death sequence only if at least one
    /// listed unit is DEAD; otherwise no flag changes.
    /// </summary>
    public void SetDeadEffect()
    {
        for (int index = 0; index < m_turnObjectList.Count; index++)
        {
            TurnListButton button = m_turnObjectList[index]._button;
            button.startPosition = button.transform.localPosition;
        }

        for (int index = 0; index < m_turnObjectList.Count; index++)
        {
            TurnListInfo info = m_turnObjectList[index];
            if (info._unit.IsCurrState(UnitState.DEAD) == false && info._unit != null)
                continue;
            m_activeEffect = true;
            m_deadEffect = true;
            m_deadHideScaleEffect = true;
        }
    }

    /// <summary>
    /// Selection sort. Each pass picks the lowest countdown from m_turnObjectList, moves it to
    /// m_sortList and repeats until the source is empty, then copies everything back. On a tie, a
    /// player unit beats a non-player one; otherwise the earlier entry stays ahead. Entries marked
    /// dead are never chosen over the current pick but still move once they are first in line.
    /// Example: enemy 5, player 5, enemy 2 sorts as enemy 2, player 5, enemy 5.
    /// </summary>
    public void TurnListSort()
    {
        m_sortList.Clear();
        while (true)
        {
            if (m_turnObjectList.Count == 0)
                break;
            TurnListInfo info = null;
            for (int index = 0; index < m_turnObjectList.Count; index++)
            {
                if (info == null)
                {
                    info = m_turnObjectList[index];
                    continue;
                }

                TurnListInfo cold = m_turnObjectList[index];
                if (cold.dead == true)      //죽은 유닛
                    continue;

                if (cold == null)
                    continue;

                if (cold._unit == null)
                    continue;

                if (cold._unit.unitStatus == null)
                    continue;

                if (info == null)
                    continue;
                if (info._unit == null)
                    continue;
                if (info._unit.unitStatus == null)
                    continue;

                if (info._unit.unitStatus._currTurnSpeed > cold._unit.unitStatus._currTurnSpeed)
                {
                    info = cold;
                }
                else if (info._unit.unitStatus._currTurnSpeed == cold._unit.unitStatus._currTurnSpeed) //턴이 같은 스피드라면 적이 우선으로 처리되도록 조정된다.
                {
                    if (info._unit.GetTeamIndex() != TeamIndex.PLAYER && cold._unit.GetTeamIndex() == TeamIndex.PLAYER)
                    {
                        info = cold;
                    }
                }
            }
            m_sortList.Add(info);
            m_turnObjectList.Remove(info);
        }

        for (int index = 0; index < m_sortList.Count; index++)
        {
            m_turnObjectList.Add(m_sortList[index]);
        }
        m_sortList.Clear();
    }
}
