/*
 * Always picks Battle and, for a non-null current skill, scores the best attack tile at 20 and the
 * move-tile check at 10 under the ManyTarget aggro index, while a null skill sets
 * m_checkScoreComplete and skips scoring.
 */
using UnityEngine;

public class KingScorpionAI : BaseAI
{
	public KingScorpionAI()
    {

    }

    public override void DicideAction(Tile bestSkillTile)
    {
        m_actionIndex = AIActionCheckIndex.Battle;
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
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.ManyTarget, true);

        AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
        AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
           
        AIManager.Instance.CheckEnd();
    }
}
