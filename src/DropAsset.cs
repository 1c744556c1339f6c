using System.Collections.Generic;

/// <summary>
/// What a stage's monsters drop: gold and soul amounts, the chance of an item, and the chance of
/// each drop type once an item drops.
/// </summary>
public class DropAsset
{
	public float _gold;
	public float _soul;
	public float _chance;
	public Dictionary<ItemDropType, float> _dropTable = new Dictionary<ItemDropType, float>();

	public void Reset()
	{
		_gold = 0.0f;
		_soul = 0.0f;
		_chance = 0.0f;
		_dropTable.Clear();
	}
}
