using UnityEngine;

/// <summary>
/// The player's taps on the battle map while the battle is played: a tapped tile, or the tile of a
/// tapped unit, goes to the turn unit through BattleScene.Click.
/// </summary>
public class GameInputManager : MonoBehaviour
{
	void Update()
	{
		BattleScene battleScene = BattleScene.Instance;
		if (battleScene == null || battleScene.IsCurrState(GameState.Play) == false)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0) == false)
		{
			return;
		}

		if (battleScene.pauseGame || battleScene.isControllLimit || battleScene.IsProcessWaitByQuest())
		{
			return;
		}

		if (battleScene.turnUnit == null)
		{
			return;
		}

		// A tap on the UI is not a tap on the map.
		RaycastHit rayHit;
		if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out rayHit))
		{
			return;
		}

		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out rayHit) == false)
		{
			return;
		}

		Tile tile = rayHit.collider.GetComponent<Tile>();
		if (tile == null)
		{
			Unit unit = rayHit.collider.GetComponentInParent<Unit>();
			if (unit == null)
			{
				return;
			}
			tile = unit.GetCurrTile();
		}

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ClickTile);
		battleScene.Click(tile);
	}
}
