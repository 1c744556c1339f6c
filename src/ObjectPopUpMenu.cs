/// <summary>
/// Map tool menu for a selected prop, spawn or waypoint; placed like the tile menu, with the
/// tool's object commands on its buttons.
/// </summary>
public class ObjectPopUpMenu : TilePopUpMenu
{
}
