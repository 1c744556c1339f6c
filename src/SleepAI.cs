/*
 * Keeps the owning unit asleep, doing nothing on its turns, until it is damaged or an AlertStart
 * message arrives. SetOwner raises the owner's _sleepAI switch and plays the sleep effect. AwakeAI
 * undoes both, sets the current turn speed from half the TurnSpeed status, and adds the unit to
 * the turn list. Damage also wakes same-team sight AIs within 3 tiles, but not other sleepers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SleepAI : BaseAI
{
    private GameObject m_sleepEffect;

    public SleepAI()
    {

    }

    public override void SetOwner(Unit owner)
    {
        m_owner = owner;
        m_owner._statusSwitch._sleepAI = true;

        m_sleepEffect = m_owner.PlayEffect("Sleep");
    }

    public override void ProcessThinking()
    {
        // 수면상태에서는 행동을 하지 않는다.
        m_checkScoreComplete = true;
    }

    public override void SetDamage(int damage, Unit attacker)
    {
        //이 유닛이 데미지를 받았을 경우
        AwakeAI();

        // A new local list is built on each call, unlike the reused field in the sight AI.
        List<Tile> m_serchEnemy = new List<Tile>();
        TileManager.Instance.pathFinding.CollectTileListByRange(m_serchEnemy, m_owner.GetCurrTile(), null, 3);
        for (int i = 0; i < m_serchEnemy.Count; i++)
        {
            Unit tempUnit = m_serchEnemy[i].GetUseUnit();
            if (tempUnit == null)
            {
                continue;
            }

            if (tempUnit.GetAi() == null)
            {
                continue;
            }

            if (!m_owner.IsSameTeam(tempUnit))
            {
                continue;
            }

            if (tempUnit.GetAi().IsSightAI())
            {
                SightAI tempAI = (SightAI)tempUnit.GetAi();
                tempAI.FindEnemy();
            }
        }
    }


    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        switch (msg)
        {
            case ActionEventMessage.AlertStart:
                {
                    AwakeAI();
                    break;
                }
        }
    }

    public void AwakeAI()
    {
        m_owner.ResetAI();

        GameObject.Destroy(m_sleepEffect);

        if (m_owner == null)
        {
            Debug.Log("SleepAI!!AwakeAI!! m_owner is null!!");
            return;

        }
        if (m_owner.unitStatus == null)
        {
            Debug.Log("SleepAI!!AwakeAI!! unitStatus is null!!");
            return;
        }

        m_owner._statusSwitch._sleepAI = false;
        
		// For example, a TurnSpeed of 7 gives 3.5 before Util.Upper is applied.
		m_owner.unitStatus._currTurnSpeed = Util.Upper(m_owner.unitStatus.GetStatusValue(StatusIndex.TurnSpeed) / 2.0f);

		// The unit rejoins the turn order only on waking, with the speed set just above.
		BattleScene.Instance.m_turnListManager.AddUnit(m_owner);
    }

    public override bool IsSleepAI()
    {
        return true;
    }
}
