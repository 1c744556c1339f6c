using UnityEngine;

#region UnitStatusSwitch
// 유닛 상태 체크.
public class UnitStatusSwitch
{
	/// <summary>
	/// Reset does nothing, so every flag keeps its current value; clearing state means setting each
	/// property by hand.
	/// </summary>
	public bool				_throphy						{ get; set; }			// 트로피 상태 체크.
	public bool				_notAttack						{ get; set; }			// 공격 불가능.
	public bool				_notMove						{ get; set; }			// 이동 불가능.
	public bool				_oneKill						{ get; set; }			// 한방 사망.
	public int				_addAttack						{ get; set; }			// 추가 공격 가능 체크.
	public int				_reAction						{ get; set; }			// 재행동 가능.
	public bool				_rest							{ get; set; }			// 쉬기 상태.
	public bool				_sleepAI						{ get; set; }			// 수면에 의한 행동 정지.
	public bool				_duplicateAttack				{ get; set; }			// 공격력 중첩 가능.
	public bool				_duplicateDamage				{ get; set; }			// 대미지 중첩 가능.
	public bool				_duplicateKill					{ get; set; }			// 킬수 중첩 가능.
	public bool				_confusion						{ get; set; }			// 혼란 상태.
	public bool				_noDamage						{ get; set; }			// 무적 상태.
	public bool				_sleep							{ get; set; }			// 수면 상태.
	public float			_damageReflection				{ get; set; }			// 대미지 반사 수치.
	/// <summary>
	/// Holds a reference to another unit, not a copy; it can outlive that unit unless cleared.
	/// </summary>
	public Unit				_provocationTarget				{ get; set; }			// 트리거 표시.
	public bool				_immuneProvocation				{ get; set; }			// 도발 면역.
	public bool				_immuneStun						{ get; set; }			// 기절 면역.
	/// <summary>
	/// Counts turns until the link to the target ends, matching the per-level ConnectionTurn in
	/// skill data.
	/// </summary>
	public int				_connectionTurn					{ get; set; }			// 특정 객체에 연결되는 스킬일 경우 해당 턴이 넘어가면 연결이 해제된다.
	public bool				_immunePhysical					{ get; set; }			// 물리 공격 면역.
	public bool				_immuneMagical					{ get; set; }			// 마법 공격 면역.
	public bool				_pathFinding					{ get; set; }			// 유닛간 길찾기 유무.

	// 생성자.
	public UnitStatusSwitch()
	{
	}

	// 리셋.
	public void Reset()
	{
	}
}
#endregion
