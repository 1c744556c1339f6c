using UnityEngine;
using System.Collections.Generic;

// 스킬 레벨 데이터
public class SkillLevelData
{
	public int				_coolTime;													// 재사용 대기시간
	public int				_useMana;													// 소모되는 MP
	public int				_pAtkPercent;												// 물리 공격력 반영 비율
	public int				_mAtkPercent;												// 마법 공격력 반영 비율

	public bool				_attackerStatus;											// 스킬 사용자의 능력치 적용
	public StatusIndex		_applyStatus;												// 적용될 능력치 인덱스			스킬 내부용
	public float			_applyStatusValue;											// 적용될 능력치 수치			스킬 내부용
	public int				_connectionTurn;											// 특정 객체에 연결되는 스킬일 경우 해당 턴이 넘어가면 연결이 해제된다.

	public bool				_useEssence;												// 에센스를 사용한 공격인지
	public UseEssenceIndex	_useEssenceIndex;											// 에센스의 종류

	public float			_skillValue1;												// 스킬 사용시 적용되는 수치1
	public float			_skillValue2;												// 스킬 사용시 적용되는 수치2
	public float			_skillValue3;												// 스킬 사용시 적용되는 수치3
	public float			_skillValue4;												// 스킬 사용시 적용되는 수치4

	public List<BuffData>	_buffList			= new List<BuffData>();					// 버프 리스트

	/// <summary>
	/// TileSize is assigned by value in CopyData, so it is expected to be a struct; a copied range
	/// can be changed without touching the source.
	/// </summary>
	public TileSize			_rangeSize;													// 대미지 범위
	public TileSize			_radiusSize;												// 영향 범위
	public int				_cameraZoom;												// 카메라 줌 거리
	public int				_cameraShakingPower;										// 카메라 흔들기 강도
	public int				_cameraShakingTime;											// 카메라 흔들기 시간
	public ActionEventMessage _activeSkillMessage;										// 스킬 사용시 트리거 메시지

	public string			_explain;

	// 생성자.
	public SkillLevelData()
	{
	}

	// 리셋.
	public void Reset()
	{
		_coolTime			= 0;
		_useMana			= 0;
		_pAtkPercent		= 0;
		_mAtkPercent		= 0;
		_attackerStatus		= false;
		_applyStatus		= StatusIndex.None;
		_applyStatusValue	= 0.0f;
		_connectionTurn		= 0;

		_useEssence			= false;
		_useEssenceIndex	= UseEssenceIndex.None;
		_skillValue1		= 0.0f;
		_skillValue2		= 0.0f;
		_skillValue3		= 0.0f;
		_skillValue4		= 0.0f;

		_rangeSize.Reset();
		// Both areas default to the rhomboidal shape unless the XML gives a size index.
		_rangeSize.sizeIndex = TileSizeIndex.Rhomboidal;
		_radiusSize.Reset();
		_radiusSize.sizeIndex = TileSizeIndex.Rhomboidal;
		_cameraZoom			= 0;
		_cameraShakingPower	= 0;
		_cameraShakingTime	= 0;
		_activeSkillMessage	= ActionEventMessage.None;

		// Clearing keeps the same list object, so anything holding this list sees it empty.
		_buffList.Clear();

		_explain			= string.Empty;
	}
	
	// Data 카피.
	public void CopyData(SkillLevelData data)
	{
		_coolTime			= data._coolTime;
		_useMana			= data._useMana;
		_pAtkPercent		= data._pAtkPercent;
		_mAtkPercent		= data._mAtkPercent;
		_attackerStatus		= data._attackerStatus;
		_applyStatus		= data._applyStatus;
		_applyStatusValue	= data._applyStatusValue;
		_connectionTurn		= data._connectionTurn;
		_useEssence			= data._useEssence;
		_useEssenceIndex	= data._useEssenceIndex;
		_skillValue1		= data._skillValue1;
		_skillValue2		= data._skillValue2;
		_skillValue3		= data._skillValue3;
		_skillValue4		= data._skillValue4;
		_rangeSize			= data._rangeSize;
		_radiusSize			= data._radiusSize;
		_cameraZoom			= data._cameraZoom;
		_cameraShakingPower	= data._cameraShakingPower;
		_cameraShakingTime	= data._cameraShakingTime;
		_activeSkillMessage	= data._activeSkillMessage;

		_explain			= data._explain;

		// Buffs are appended, not replacing the list, so copying into a level that already has
		// buffs yields both sets.
		for (int i = 0; i < data._buffList.Count; ++i)
		{
			BuffData bf = new BuffData();
			bf.Reset();
			// The new BuffData is thrown away; the list gets the source's element itself, so if
			// BuffData is a class the buffs are shared between both levels and changing one
			// changes the other.
			bf = data._buffList[i];

			_buffList.Add(bf);
		}
	}
}
