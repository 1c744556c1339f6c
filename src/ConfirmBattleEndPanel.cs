using UnityEngine;

/// <summary>
/// Asks before the player gives up the battle; giving up ends it as a loss.
/// </summary>
public class ConfirmBattleEndPanel : GuiPanel
{
	public void OpenPanel()
	{
		ShowPanel();
	}

	public void BattleEndOK()
	{
		ClosePanel();

		if (BattleScene.Instance.IsCurrState(GameState.Play))
		{
			BattleScene.Instance.EndBattle(false);
		}
	}
}
