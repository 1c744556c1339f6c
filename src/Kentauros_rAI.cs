/*
 * Chooses Move when no skill tile was found and Battle otherwise, then scores tiles under the
 * HighMana aggro index. While moving, it weighs tiles near any enemy rather than only low-HP ones.
 * In battle it scores only the attack tile and the move-tile check.
 */
using UnityEngine;

public class Kentauros_rAI : BaseAI
{
    public Kentauros_rAI()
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
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.HighMana);

        switch (m_actionIndex)
        {
            case AIActionCheckIndex.Move:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.EnemyNearTile, 5);
                    break;
                }

            // Weights are 20 and 10 here, and unlike the HighHP variant there is no
            // stay-current-tile check.
            case AIActionCheckIndex.Battle:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
                }
        }

        AIManager.Instance.CheckEnd();
    }
}
