/*
 * Adds waypoint patrolling to the sight behaviour it inherits. StartTurn picks and advances
 * waypoints the same way as the alert patrol. ProcessThinking repeats the sight scan of tiles
 * within 3 and calls FindEnemy and the owner's StartTurn on contact. With no enemy near, it scores
 * the waypoint tile at 30 and staying put at 5, with three moves.
 */
using UnityEngine;

public class PatrolSightAI : SightAI
{
    public PatrolSightAI()
    {

    }

    public override void StartTurn()
    {
        base.StartTurn();

        // The nearest waypoint is looked up only while none is set; after that, only
        // FindNextWayPoint moves it on.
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

        m_serchEnemy.Clear();
        TileManager.Instance.pathFinding.CollectTileListByRange(m_serchEnemy, m_owner.GetCurrTile(), null, 3);
        for (int i = 0; i < m_serchEnemy.Count; i++)
        {
            Unit tempUnit = m_serchEnemy[i].GetUseUnit();
            if (tempUnit == null)
            {
                continue;
            }

            if (m_owner.IsSameTeam(tempUnit))
            {
                //자기팀이면 제외
                continue;
            }

            FindEnemy();
            m_owner.GetAi().StartTurn();

            return;
        }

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
