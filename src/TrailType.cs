/// <summary>
/// Pieces of a drawn move trail. The values are the arrow indexes that Tile.VisualMoveTrail
/// turns into textures.
/// </summary>
public enum TrailType
{
	Bottom = 0,	//ArrowStart: 출발 타일
	Curve = 1,	//ArrowOblic: 꺾이는 타일
	Line = 2,	//ArrowLine: 직선 타일
	Top = 5,	//ArrowEnd: 도착 타일
}
