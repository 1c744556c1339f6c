using UnityEngine;

/// <summary>
/// The player places the party on the player spawn tiles. Stages whose flow brings its own player
/// units (BattleParty="false") skip the panel.
/// </summary>
public class DispositionState : GameStateMachine
{
	public override void Enter()
	{
		if (BattleScene.Instance.m_battleFlowManager.battleParty)
		{
			BattleScene.Instance.m_dispositionPanel.OpenPanel();
		}
	}

	public override void UpdateFrame()
	{
		// The panel closes itself once the placement is confirmed.
		if (BattleScene.Instance.m_battleFlowManager.battleParty && !BattleScene.Instance.m_dispositionPanel.IsCompleteHideEffect())
		{
			return;
		}

		BattleScene.Instance.SetState(GameState.Play);
	}
}
