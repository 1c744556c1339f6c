using UnityEngine;

// 버프 데이터 (스킬 레벨 데이터의 Buff 항목)
public class BuffData
{
	public int					_keepTurn;										// 유지 턴
	public BuffType				_buffType;										// 버프 종류
	public string				_effectName;									// 유지 중 표시할 이펙트
	public ActionEventMessage	_activeMessage;									// 버프를 거는 메시지
	public BuffTargetIndex		_targetIndex;									// 버프 대상

	public StatusIndex			_statIndex;										// 적용 능력치
	public float				_value;											// 적용 수치
	public float				_maxValue;										// 누적 최대 수치
	public float				_addValue;										// 추가 수치

	public TileSize				_checkTileSize;									// 주변 검사 범위
	public StatusIndex			_targetStatIndex;								// 참조 능력치
	public float				_targetValue;									// 참조 수치(%)
	public bool					_targetValueUp;									// 참조 수치 이상(true) / 이하
	public int					_targetNum;										// 조건 유닛 수
	public bool					_targetNumUp;									// 조건 유닛 수 이상(true) / 이하
	public ActionEventMessage	_message;										// 버프가 반응하는 메시지
	public bool					_checkOurTeam;									// 아군 검사(true) / 적군

	public int					_addBuffKeepTurn;								// 추가되는 버프의 유지 턴
	public bool					_addBuffGood;									// 추가되는 버프가 유리한지

	public void Reset()
	{
		_keepTurn			= 0;
		_buffType			= BuffType.None;
		_effectName			= string.Empty;
		_activeMessage		= ActionEventMessage.None;
		_targetIndex		= BuffTargetIndex.None;

		_statIndex			= StatusIndex.None;
		_value				= 0.0f;
		_maxValue			= 0.0f;
		_addValue			= 0.0f;

		_checkTileSize.Reset();
		_targetStatIndex	= StatusIndex.None;
		_targetValue		= 0.0f;
		_targetValueUp		= false;
		_targetNum			= 0;
		_targetNumUp		= false;
		_message			= ActionEventMessage.None;
		_checkOurTeam		= false;

		_addBuffKeepTurn	= 0;
		_addBuffGood		= false;
	}
}
