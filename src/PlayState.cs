using UnityEngine;

/// <summary>
/// The battle itself. BattleScene's Update runs spawns, flows, units and the turn list while this
/// phase is current; EndBattle moves on to ResultReady.
/// </summary>
public class PlayState : GameStateMachine
{
	public override void Enter()
	{
		BattleScene.Instance.StartGame();
	}
}
