/// <summary>
/// Terrain kinds, None (0) through Water01 (5), with Max at 6.
/// </summary>
public enum MapTerrain
{
	None,

	Brick01,
	Brick02,
	Grass01,
	Soil01,
    Water01,

    Max
}
