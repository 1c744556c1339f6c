/*
 * Chooses Move when no skill tile was found and Battle otherwise. ProcessThinking then scores
 * tiles under the HighHP aggro index. Move weighs tiles near low-HP enemies, while Battle weighs
 * staying put, the best attack tile and the FindBestMoveTileNumTarget check.
 */
using UnityEngine;

public class Kentauros_bAI : BaseAI
{
    public Kentauros_bAI()
    {

    }

    public override void DicideAction(Tile bestSkillTile)
    {
        if (bestSkillTile == null)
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
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.HighHP);

        // DicideAction here never sets Rest, so only these two cases follow from it; any other
        // value adds no checks before CheckEnd.
        switch (m_actionIndex)
        {
            case AIActionCheckIndex.Move:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpEnemyNearTile, 5);
                    break;
                }

            case AIActionCheckIndex.Battle:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 5);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
                }
        }

        AIManager.Instance.CheckEnd();
    }
}
