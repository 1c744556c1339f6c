/*
 * Chooses Rest, Move or Battle for the owning unit and adds tile checks for that choice between
 * AIManager's CheckStart and CheckEnd. Its Move case weighs low-HP friendly tiles and its Battle
 * case weighs friendly-near tiles, where the other role AIs use enemy tiles or danger. It also
 * stops early, with no checks added, for Attack-slot and Buff-type skills.
 */
using UnityEngine;

public class HealerAI : BaseAI
{
    public HealerAI()
    {

    }

    public override void DicideAction(Tile bestSkillTile)
    {
        // Health strictly below 0.2 means Rest. A value of 0.15 rests, while 0.2 goes on to the
        // tile check.
        if (m_owner.unitStatus._currHpPercent < 0.2f)
        {
            m_actionIndex = AIActionCheckIndex.Rest;
        }

        else if (bestSkillTile == null)
        {
            m_actionIndex = AIActionCheckIndex.Move;
        }

        else
        {
            m_actionIndex = AIActionCheckIndex.Battle;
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

        m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP);
        
        // Both early returns come after m_range and CheckStart are set, so those still change for
        // Attack-slot and Buff skills.
        if ((skillInfo.GetSlotIndex() == SkillSlotIndex.Attack))
        {
            //일반공격만 사용 별도처리
            return;
        }

        if (skillInfo.GetSkillScript()._skillActionType == SkillActionType.Buff)
        {
            //버프만 사용하는 치유사는 별도 코드를 통해 처리한다
            return;
        }

        switch (m_actionIndex)
        {
            case AIActionCheckIndex.Rest:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 3);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -5);
                    break;
                }

            case AIActionCheckIndex.Move:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -1);
                    // The 10 on low-HP friendly tiles is the largest weight in the Move case, set
                    // against -1 for danger.
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpFriendlyNearTile, 10);
                    break;
                }

            case AIActionCheckIndex.Battle:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FriendlyNearTile, 5);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
                }
        }

        AIManager.Instance.CheckEnd();
    }
}
