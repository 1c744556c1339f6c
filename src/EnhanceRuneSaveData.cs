/// <summary>
/// A rune: a single rune has one main status, a composite one has two; at most one support status.
/// </summary>
[System.Serializable]
public class EnhanceRuneSaveData
{
	public int _itemIndex;
	public ItemGrade _itemGrade = ItemGrade.None;
	public EnhanceRuneStatusData[] _mainStatus = new EnhanceRuneStatusData[2];
	public EnhanceRuneStatusData[] _supportStatus = new EnhanceRuneStatusData[1];

	/// <summary>
	/// Copies the statuses as new objects, so the copy does not follow later changes of the original.
	/// </summary>
	public void Copy(EnhanceRuneSaveData runeData)
	{
		_itemIndex = runeData._itemIndex;
		_itemGrade = runeData._itemGrade;

		for (int i = 0; i < _mainStatus.Length; ++i)
		{
			_mainStatus[i] = null;
			if (runeData._mainStatus[i] == null)
				continue;

			_mainStatus[i] = new EnhanceRuneStatusData();
			_mainStatus[i]._status = runeData._mainStatus[i]._status;
			_mainStatus[i]._level = runeData._mainStatus[i]._level;
		}
		for (int i = 0; i < _supportStatus.Length; ++i)
		{
			_supportStatus[i] = null;
			if (runeData._supportStatus[i] == null)
				continue;

			_supportStatus[i] = new EnhanceRuneStatusData();
			_supportStatus[i]._status = runeData._supportStatus[i]._status;
			_supportStatus[i]._level = runeData._supportStatus[i]._level;
		}
	}

	public void Reset()
	{
		_itemIndex = 0;
		_itemGrade = ItemGrade.None;

		for (int i = 0; i < _mainStatus.Length; ++i)
			_mainStatus[i] = null;
		for (int i = 0; i < _supportStatus.Length; ++i)
			_supportStatus[i] = null;
	}

	// 두 룬을 합성하면 두 번째 메인 스탯이 생긴다.
	public bool IsComposite()
	{
		return _mainStatus[1] != null;
	}

	// 레벨은 메인 스탯 레벨의 합 (EnhanceRuneIcon 표시와 같다), 최대 10.
	public bool IsLevelZero()
	{
		return GetMainLevel() == 0;
	}

	public bool IsLevelTen()
	{
		return GetMainLevel() >= 10;
	}

	int GetMainLevel()
	{
		int level = 0;
		for (int i = 0; i < _mainStatus.Length; ++i)
		{
			if (_mainStatus[i] == null)
				continue;

			level += _mainStatus[i]._level;
		}
		return level;
	}
}
