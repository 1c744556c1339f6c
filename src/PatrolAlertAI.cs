/*
 * Patrols between waypoints and raises an alert when an enemy comes near. StartTurn picks a
 * waypoint and advances it once the unit stands on it. ProcessThinking scans m_alertRange tiles
 * and broadcasts AlertStart with the owner's id when it finds a unit of another team. Otherwise it
 * scores the waypoint tile at 30 and staying put at 5, with three moves.
 */
using UnityEngine;

public class PatrolAlertAI : AlertAI
{
    public PatrolAlertAI()
    {

    }

    public override void SetOwner(Unit owner)
    {
        m_owner = owner;

        // Fixed alert radius of 3 tiles, used by the scan in ProcessThinking.
        m_alertRange = 3;

        m_alertEffect = m_owner.PlayEffect("BorderAlert");
        m_changeRange = false;
    }

    public override void StartTurn()
    {
        base.StartTurn();

        // When no waypoint is set yet, the one nearest the current tile is taken.
        if (m_nextWayPoint == null)
        {
            m_nextWayPoint = TileManager.Instance.FindNearWayPoint(m_owner.GetCurrTile());
        }

        //한번 돌았는데 또 현재 위치와 같다면 다음 포인트로 변경
        if (m_nextWayPoint._Tile == m_owner.GetCurrTile())
        {
            m_nextWayPoint = TileManager.Instance.FindNextWayPoint(m_nextWayPoint);
        }
    }

    public override void ProcessThinking()
    {
        SkillInfo skillInfo = GetSkillInfo();
        if (skillInfo == null)
        {
            m_checkScoreComplete = true;
            return;
        }

        TileManager.Instance.pathFinding.CollectTileListByRange(m_alertTileList, m_owner.GetCurrTile(), null, m_alertRange);
        for (int i = 0; i < m_alertTileList.Count; i++)
        {
            if (m_alertTileList[i].GetUseUnit() == null)
            {
                continue;
            }

            if (m_owner.IsSameTeam(m_alertTileList[i].GetUseUnit()))
            {
                //자기팀이면 제외
                continue;
            }

            FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AlertStart, m_owner.id);
            return;
        }
        // The list is reused across scans, so it is emptied here before the next one.
        m_alertTileList.Clear();

        //주변에 적이 없으면 경로를 찾는다
        m_move = 3;
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP, false);

        AIManager.Instance.AddTileCheck(AITileCheckIndex.TargetWayPoint, 30);
		AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 5);

        AIManager.Instance.CheckEnd();
    }

    public override bool IsPatrolAI()
    {
        return true;
    }
}
