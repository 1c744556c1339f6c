/// <summary>
/// One unit spawn read from a Gen action of a stage flow.
/// </summary>
public class GenInfo
{
	public int _unitIndex;
	//하나라도 None 이 아니면 세 분류를 합친 목록에서 무작위 유닛
	public UnitCategory1 _unitcategory1;
	public UnitCategory1 _unitcategory2;
	public UnitCategory1 _unitcategory3;

	public TeamIndex _teamIndex;
	public AiType _aiKind;
	public bool _auto;
	public int _level = 1;
	public int _grade = 1;

	public int _startFrame;		//등장하는 턴
	public int _nextFrame;		//다시 등장하는 간격, 0 이면 한 번
	public int _genIndex = -1;	//-1 은 젠 타일을 차례로, 999 는 무작위
	public bool _throphy = true;	//전리품, 반복 등장부터는 없음
}
