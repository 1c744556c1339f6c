/// <summary>
/// Map tool menu for a selected prop, spawn or waypoint; placed like the tile menu, with the
/// tool's object commands on its buttons. RotateObject turns a prop a quarter turn.
/// </summary>
public class ObjectPopUpMenu : TilePopUpMenu
{
	void RotateObject()
	{
		BattleMapToolBasicObject clickObject = BattleMapTool.Instance.GetClickbject();
		if (clickObject.IsMapObject())
		{
			((BattleMapToolObject)clickObject).RotateObject(90);
		}
	}
}
