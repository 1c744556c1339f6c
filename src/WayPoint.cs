/// <summary>
/// A patrol waypoint of the battle map: its number in the map file and its tile.
/// </summary>
public class WayPoint
{
	public int _index;
	public Tile _Tile;
}
