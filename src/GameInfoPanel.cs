/*
 * Tracks the score and loot of the running stage. KillUnit and SetDamage add to killDeadScore and
 * attackDefenceScore on the stage data as events arrive, leaving out what auto-controlled units
 * contribute. ProcessTrophy rolls gold, soul and items into m_addAsset when a trophy-flagged enemy
 * dies. SetEndBattle turns the frame count into a turn penalty, sums the score and picks a star
 * rating. It then scales m_addAsset and adds the clear rewards to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInfoPanel : FFMonoBehaviour
{
    /// <summary>
    /// Counts the player-side deaths that are scored; SetEndBattle derives the stars from it.
    /// </summary>
    private int m_deadUnit;
    private RewardAssets m_addAsset = new RewardAssets();

    public CustomLabel m_totalTurnLabel;
    public CustomLabel m_difficultLabel;
    public CustomLabel m_addAssetLabel;

    /// <summary>
    /// Flat score per event: a kill +100, a one-kill flagged death +200, a player death -200, a hit
    /// dealt +20, a hit taken -5, and 3 off per battle frame.
    /// </summary>
    int m_killScore = 100;
    int m_oneKillScore = 200;
    int m_dieScore = -200;
    float m_attackScore = 20;
    float m_damageScore = -5;
    float m_turnScore = 3.0f;

    // Use this for initialization
    public void Start ()
    {
        m_totalTurnLabel.SetTextScriptArgument(new object[] { 0 });
        m_difficultLabel.SetTextScriptArgument(new object[] { ScriptManager.Instance.GetText(ChanceManager.Instance.m_difficult.ToString(), false) });
        m_addAssetLabel.SetTextScriptArgument(new object[] { 0, 0, 0 });
    }

    public void SetTotalTurn(int turn)
    {
        m_totalTurnLabel.SetTextScriptArgument(new object[] { turn });
    }

    public void KillUnit(Unit killUnit, Unit deadUnit)
    {
        if(Util.IsEnemyTeam(deadUnit.GetTeamIndex()))
        {
            // Auto 캐릭은 던젼 로스트 점수에 기여하지 않도록
            if (!deadUnit.IsGigantic() && killUnit != null && killUnit.unitStatus != null && killUnit.autoPlayer)
                return;

            ProcessTrophy(killUnit, deadUnit);
            if(deadUnit._statusSwitch._oneKill)
                UserInfo.Instance.stageData.killDeadScore += m_oneKillScore;
            else
                UserInfo.Instance.stageData.killDeadScore += m_killScore;
        }
        else
        {
            // An auto player killed by a unit with status is not counted, but one with no killer
            // still counts as a death.
            if (killUnit != null && killUnit.unitStatus != null && deadUnit.autoPlayer)
                return;

            m_deadUnit++;
            UserInfo.Instance.stageData.killDeadScore += m_dieScore;
        }
    }    

    void ProcessTrophy(Unit killUnit, Unit deadUnit)
    {
        if(deadUnit._statusSwitch._throphy == false)
            return;
        
        // Sum of GainAssets over the player units as a fraction, capped at 4.0. Two units at 50
        // give 1.0, so each gold and soul roll is roughly doubled.
        float trophyRate = 0;
        List<Unit> unitList = ObjectManager.Instance.GetUnitList();
        for (int i = 0; i < unitList.Count; ++i)
        {
            if (unitList[i].GetTeamIndex() != TeamIndex.PLAYER)
                continue;

            trophyRate += unitList[i].unitStatus.GetStatusValue(StatusIndex.GainAssets) * 0.01f;
        }
        if (trophyRate >= 4.0f)
            trophyRate = 4.0f;
                
        int genCount = 1;
        // A gigantic enemy rolls the drops 12 times instead of once.
        if (deadUnit.IsGigantic() )
            genCount = 12;

        // Drops use the killer's level when it has status, otherwise the dead unit's level; the
        // dead unit's level is always passed as well.
        int unitLevel = deadUnit.unitStatus._unitLevel;
        if (killUnit != null && killUnit.unitStatus != null)
            unitLevel = killUnit.unitStatus._unitLevel;

        for (int i = 0; i < genCount; ++i)
        {
            //Gold
            int gold = ChanceManager.Instance.GetBattleDropGold(
                ref UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets, unitLevel, deadUnit.unitStatus._unitLevel);
            //Soul
            int soul = ChanceManager.Instance.GetBattleDropSoul(
                ref UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets, unitLevel, deadUnit.unitStatus._unitLevel);

            gold += Util.Lower(gold*trophyRate);
            soul += Util.Lower(soul*trophyRate);

            m_addAsset.gold += gold;
            m_addAsset.soul += soul;
            // 아이템
            int itemIndex = ChanceManager.Instance.GetBattleDropItem(
                ref UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._dropAssets, unitLevel, deadUnit.unitStatus._unitLevel);

            // Item index 0 means no item dropped.
            if (itemIndex != 0)
                m_addAsset.AddItem(itemIndex, 1);
        }
        m_addAssetLabel.SetTextScriptArgument(new object[] { m_addAsset.gold, m_addAsset.soul, m_addAsset.ItemTotalNumExceptGoldSoul()  });
    }

    public void SetDamage(Unit attacker, Unit defender, int damage)
    {
        // Counterattack hits are not scored, and each hit scores the same whatever its damage.
        if (attacker.IsCurrState(UnitState.COUNTER) == true)
            return;

        if (Util.IsEnemyTeam(defender.GetTeamIndex()))
        {
            if (attacker.autoPlayer)
                return;

            UserInfo.Instance.stageData.attackDefenceScore += (int)(m_attackScore);
        }
        else
        {
            if (defender.autoPlayer)
                return;

            UserInfo.Instance.stageData.attackDefenceScore += (int)(m_damageScore);
        }
    }

    public void SetEndBattle()
    {
        // The turn penalty is 3 per frame, truncated to int; 40 frames give -120.
        UserInfo.Instance.stageData.turnScore = -(int)(BattleScene.Instance.m_turnListManager.totalFrame * m_turnScore);

        UserInfo.Instance.stageData.score = UserInfo.Instance.stageData.attackDefenceScore + 
            UserInfo.Instance.stageData.killDeadScore + UserInfo.Instance.stageData.turnScore;

        // 최적화 AI 가 이겼을 경우 최고 등급
        if (UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex,
            ChanceManager.Instance.m_difficult) || AutoTestManager.Instance != null)
            UserInfo.Instance.stageData.numStar = 3;
        else if (m_deadUnit == 0)
            UserInfo.Instance.stageData.numStar = 3;
        else if (m_deadUnit == 1)
            UserInfo.Instance.stageData.numStar = 2;
        else
            UserInfo.Instance.stageData.numStar = 1;

        if (UserInfo.Instance.stageData.lose == false)
        {
            // Trophy + Clear Reward
            float factor = 1 + (UserInfo.Instance.stageData.numStar - 1) * 0.5f;
            m_addAsset.gold = (int)(m_addAsset.gold*factor);
            m_addAsset.soul = (int)(m_addAsset.soul * factor);
            RewardAssets.Add(m_addAsset, UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._clearReward, 1.0f);

            // 확정 아이템 지급
            for (int i = 0; i < UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._surelyDropItemList.Count; ++i)
            {
                int itemIndex = ChanceManager.Instance.GetSurelyDropItem(UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._surelyDropItemList[i]);
                m_addAsset.AddItem(itemIndex, 1);
            }

            // The first-clear reward needs three stars and a clear reward not yet received for
            // this difficulty.
            if (UserInfo.Instance.stageData.numStar == 3 && 
                UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex,
                ChanceManager.Instance.m_difficult) == false)
            {
                // 쥬얼 추가
                RewardAssets.Add(m_addAsset, UserInfo.Instance.stageData.stageScript._stageReward[(int)ChanceManager.Instance.m_difficult]._firstClearReward, 1.0f);
            }
        }
        else
        {
            // Auto Optimize Test
            if (AutoTestManager.Instance != null)
            {
                // 영혼석 지급
                m_addAsset.AddItem(Util.ChangeFromItemNameToItemIndex("Soul"), 50000);
            }
        }
    }

    public RewardAssets GetThrophyAsset()
    {
        // Includes the clear rewards only once SetEndBattle has run.
        return m_addAsset;
    }
}
