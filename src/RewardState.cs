using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pays what the battle earned and records the result, then leaves the battle: back to the town,
/// or straight into the same stage again while auto battle is set to spend every action point.
/// </summary>
public class RewardState : GameStateMachine
{
	public override void Enter()
	{
		BattleSpeedManager.Instance.EndBattle();
		StageData stageData = UserInfo.Instance.stageData;
		StageScript script = stageData.stageScript;
		bool victory = !stageData.lose;

		// Read before CompleteStage, which may grant the clear reward and lift the entry cap.
		List<int> unitList = StageInfoPanel.GetEntryUnitList(script);

		// Trophies are kept on a loss as well; on a win GameInfoPanel.SetEndBattle has added the
		// clear and first-clear rewards to them.
		UserInfo.Instance.invenData.AddItem(BattleScene.Instance.m_gameInfoPanel.GetThrophyAsset());

		UserInfo.Instance.playerData.numBattle++;
		for (int i = 0; i < unitList.Count; i++)
		{
			if (victory)
				UserInfo.Instance.teamData.AddVictory(unitList[i]);
			else
				UserInfo.Instance.teamData.AddLose(unitList[i]);
		}

		if (victory)
		{
			UserInfo.Instance.playerData.numVictory++;
			stageData.CompleteStage(script._stageIndex, ChanceManager.Instance.m_difficult, stageData.score, stageData.numStar, script._enableRandom);
			// 입장에 쓴 행동력만큼 플레이어 경험치
			UserInfo.Instance.teamData.AddPlayerExp(script._useActionPoint);
		}
		else
		{
			UserInfo.Instance.playerData.numLose++;
		}

		DungeonData dungeonData = UserInfo.Instance.dungeonData;

		if (stageData.endlessTraining)
		{
			UserInfo.Instance.playerData.numEndlessTraining++;
			if (victory)
				dungeonData.AddEndlessTrainingIndex();
			else
				UserInfo.Instance.teamData.LoseEndlessDungeon(stageData.LoadEntryList());
			dungeonData.EndEndlessDungeon();
		}

		if (stageData.mystStageArrayIndex != -1)
		{
			if (victory)
			{
				UserInfo.Instance.playerData.numCleanupMyst++;
				dungeonData.CompleteMystStage(stageData.mystStageArrayIndex);
			}
			dungeonData.EndMystDungeon();
		}

		if (stageData.eventDungeonIndex != -1)
		{
			UserInfo.Instance.playerData.numUseEventDungeon++;
			dungeonData.EndEventDungeon();
		}

		// 마수 던전은 한 번 들어가면 사라진다
		if (script._type == StageType.Masu)
		{
			dungeonData.RemoveMasuDungeon();
		}

		FFMonoBehaviourManager.Instance.SendEventActionMessage(victory ? ActionEventMessage.CompleteStage : ActionEventMessage.FailStage, script._stageIndex);

		if (victory && stageData.autoBattleSystem && stageData.allSpendActionPoint && StageInfoPanel.StartBattle(script))
		{
			return;
		}

		BattleScene.Instance.BattleExit();
	}
}
