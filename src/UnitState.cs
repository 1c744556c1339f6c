using UnityEngine;

/// <summary>
/// NONE comes after MAX so it is left out of counts bounded by MAX.
/// </summary>
public enum UnitState
{
	IDLE, //아이들 상태
	MOVE, //이동중
	ATTACK, //공격중
    COUNTER, //카운터 중
	DEAD, //사망 &퇴장
    DAMAGE, //대미지를 입고있젱
    ACTION_END, //행동 종료
    CASTING, //캐스팅
	MAX,
	NONE, //없음

}
