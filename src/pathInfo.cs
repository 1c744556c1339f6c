/// <summary>
/// One node of PathFinding's search: a tile, the node it was reached from, and its costs.
/// </summary>
public class pathInfo
{
	public Tile _currTile;
	public pathInfo _parentInfo;

	public float _destParent;	//출발점부터 여기까지의 거리(가중치 포함)
	public float _destTarget;	//여기서 목표까지의 직선 거리
	public float _totalDest;	//둘의 합, 열린 목록의 정렬 기준
	public int _deapth;			//걸음 수(가중치 포함), 이동력과 비교
}
