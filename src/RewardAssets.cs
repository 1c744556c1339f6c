using System.Collections.Generic;

/// <summary>
/// A bundle of items keyed by item index. Gold and soul are kept as items under their own item
/// indices, the way the tools save them, so paying the bundle out pays them too.
/// </summary>
public class RewardAssets
{
	public Dictionary<int, ItemAssets> _itemList = new Dictionary<int, ItemAssets>();

	public int gold
	{
		get { return GetItemNum(Util.ChangeFromItemNameToItemIndex("Gold")); }
		set { AddItem(Util.ChangeFromItemNameToItemIndex("Gold"), value - gold); }
	}

	public int soul
	{
		get { return GetItemNum(Util.ChangeFromItemNameToItemIndex("Soul")); }
		set { AddItem(Util.ChangeFromItemNameToItemIndex("Soul"), value - soul); }
	}

	// 보상이 설정되어 있는지
	public bool setting
	{
		get { return _itemList.Count != 0; }
	}

	public void Reset()
	{
		_itemList.Clear();
	}

	//--------------------------------------------------------
	//같은 아이템은 개수를 더한다
	public void AddItem(int itemIndex, int num)
	{
		if (_itemList.ContainsKey(itemIndex))
		{
			_itemList[itemIndex]._num += num;
			return;
		}

		ItemAssets asset = new ItemAssets();
		asset._itemIndex = itemIndex;
		asset._num = num;
		_itemList.Add(itemIndex, asset);
	}

	public int GetItemNum(int itemIndex)
	{
		if (_itemList.ContainsKey(itemIndex) == false)
			return 0;

		return _itemList[itemIndex]._num;
	}

	//--------------------------------------------------------
	//골드, 소울을 뺀 아이템 개수 합
	public int ItemTotalNumExceptGoldSoul()
	{
		int goldIndex = Util.ChangeFromItemNameToItemIndex("Gold");
		int soulIndex = Util.ChangeFromItemNameToItemIndex("Soul");

		int total = 0;
		foreach (KeyValuePair<int, ItemAssets> pair in _itemList)
		{
			if (pair.Key == goldIndex || pair.Key == soulIndex)
				continue;

			total += pair.Value._num;
		}

		return total;
	}

	//--------------------------------------------------------
	//src 의 아이템을 rate 배 해서 dest 에 더한다 (소수점 버림)
	public static void Add(RewardAssets dest, RewardAssets src, float rate)
	{
		foreach (KeyValuePair<int, ItemAssets> pair in src._itemList)
		{
			dest.AddItem(pair.Key, (int)(pair.Value._num * rate));
		}
	}

	//--------------------------------------------------------
	//dest 를 src 와 같은 내용으로 (아이템은 새 객체)
	public static void Copy(RewardAssets dest, RewardAssets src)
	{
		dest.Reset();
		Add(dest, src, 1.0f);
	}
}
