using UnityEngine;
using System.Collections.Generic;

// ===========================================================================
// 특정 대상(Self or Enemy or Ally or ALL UNIT)들을 중심으로 원형범위에
// 줬냐없냐 조건이 충족되면 특정 버프 추가.
public class AddBuffAroundUnitByMessageBuff : BuffEffectBase
{
	// ===========================================================================
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// 이벤트 메세지가 일치할경우.
		if (msg != m_buffData._message)
			return;

		// The first parameter must be a unit id; only events about the owner trigger the check.
		int userID = (int)paramList[0];

		if (m_owner.id != userID)
			return;

		// 범위를 읽어온다.
		List<Tile> tileList = new List<Tile>();
		// Collects tiles within _checkTileSize around the owner's current tile.
		TileManager.Instance.pathFinding.CollectTileListByRange(tileList, m_owner.GetCurrTile(), null, m_buffData._checkTileSize);

		int count = 0;

		for (int i = 0; i < tileList.Count; ++i)
		{
			// Scales current/max HP or MP to a percentage, e.g. 300 of 1200 HP gives 25.
			const float ratio = 100;

			var target = tileList[i].GetUseUnit();
			if (target == null)
				continue;

			// 해당 타일이 턴 넘어온 유닛 타일이라면 조건 체크 안하고 무조건 통과.
			// 내 턴이 돌아 왔는데 멀리 있다가 가까워져서 조건이 충족해서 closeSkill이 발동하는 경우 방지.
			if (tileList[i].IsTurnUnitTile() == true)
				continue;

			// 아군 or 적군 유무 검사해서
			// 자신과 같은 팀/적군인지 검사.
			if (m_buffData._checkOurTeam == true)
			{
				// With _checkOurTeam only allies are counted, otherwise only units of the other
				// team.
				if (m_owner.IsSameTeam(tileList[i].GetUseUnit()) == false)
					continue;
			}
			else
			{
				if (m_owner.IsSameTeam(tileList[i].GetUseUnit()) == true)
					continue;
			}

			// 조건 수치 확인(HP, MP)
			if (m_buffData._targetStatIndex != 0)
			{
				// HP와 MP의 경우 퍼센테이지 값으로 비교한다.
				float value = 0.0f;

				// 최대 HP 기준
				if (m_buffData._targetStatIndex == StatusIndex.MaxHealthPoint)
					value = (target.unitStatus._currHp / target.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint) * ratio);
				else if (m_buffData._targetStatIndex == StatusIndex.MaxManaPoint)
					value = (target.unitStatus._currMp / target.unitStatus.GetStatusValue(StatusIndex.MaxManaPoint) * ratio);

				else
				{
					// Only MaxHealthPoint and MaxManaPoint are supported; any other index makes
					// the unit not count.
					Debug.Log("진정 이것을 쓸것이냐...????...");
					continue;
				}

				if (m_buffData._targetValueUp)
				{
					// In the "up" mode a zero threshold accepts every unit; otherwise the unit
					// must be strictly above it.
					if (m_buffData._targetValue != 0.0f && value <= m_buffData._targetValue)
						continue;
				}
				else
				{
					if (value > m_buffData._targetValue)
						continue;
				}
			}

			// 해당 수에 추가함.
			count++;
		}
		// 조건 수치 확인(갯수)
		// 설정된 범위 내에 조건(HFP, MFP 변환 검사)에 해당하는 유닛이 규정된 숫자 이상 / 이하 조건 확인.
		if (m_buffData._targetNumUp)
		{
			// A zero _targetNum in "up" mode always passes; in the other mode the count must not
			// exceed _targetNum.
			if (m_buffData._targetNum != 0 && count < m_buffData._targetNum)
				return;
		}
		else
		{
			if (count > m_buffData._targetNum)
				return;
		}

		AddBuff();
	}
}
