/*
 * Serializable inventory entry pairing an item index with its count through plain properties.
 */
using System;

[Serializable]
public class InvenSaveData
{
	int    _num;         // 아이템의 개수
	int    _itemIndex;   // 아이템의 고유번호

	public int num
	{
		get { return _num; }
		set { _num = value; }
	}

	public int itemIndex
	{
		get { return _itemIndex; }
		set { _itemIndex = value; }
	}
}
