/*
 * Ends the battle through BattleScene with argument true and completes at once.
 */
using UnityEngine;

public class EndBattleAction : QuestAction
{
	public override void StartAction()
	{
		BattleScene.Instance.EndBattle(true);
		CompleteAction();
	}
	
	public override string GetDetailExplain()
	{
		return string.Format(string.Format("전투가 종료 됩니다."));
	}
}
