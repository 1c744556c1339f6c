using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the chosen stage difficulty and rolls every random reward: battle drops, sweep monsters,
/// event shop offers and the alert range of alert AI. Lives on the persistent manager object, so
/// the difficulty picked in town is still set in battle.
/// </summary>
public class ChanceManager : FFMonoBehaviour
{
	static ChanceManager instance;
	public static ChanceManager Instance { get { return instance; } }

	public StageDifficult m_difficult = StageDifficult.Normal;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void SetDungeonDifficult(StageDifficult difficult)
	{
		m_difficult = difficult;
	}

	// 1 to maxAlertRange.
	public int GetAlertRange(int maxAlertRange)
	{
		return Util.GetRandomIntValue(1, maxAlertRange);
	}

	// The stage's gold per kill, between 80% and 120%, less when the killer outlevels the dead unit.
	public int GetBattleDropGold(ref DropAsset dropAsset, int level, int deadUnitLevel)
	{
		return Util.Lower(dropAsset._gold * Util.GetRandomFloatValue(0.8f, 1.2f) * GetLevelRate(level, deadUnitLevel));
	}

	public int GetBattleDropSoul(ref DropAsset dropAsset, int level, int deadUnitLevel)
	{
		return Util.Lower(dropAsset._soul * Util.GetRandomFloatValue(0.8f, 1.2f) * GetLevelRate(level, deadUnitLevel));
	}

	/// <summary>
	/// An item drops with the stage's item chance (percent, scaled like gold by the level gap). Its
	/// drop table is then picked by weight from _dropTable, and the item at random from that table.
	/// 0 means nothing dropped.
	/// </summary>
	public int GetBattleDropItem(ref DropAsset dropAsset, int level, int deadUnitLevel)
	{
		if (Util.IsSuccessChance(dropAsset._chance * GetLevelRate(level, deadUnitLevel)) == false)
			return 0;

		float total = 0;
		foreach (KeyValuePair<ItemDropType, float> pair in dropAsset._dropTable)
			total += pair.Value;

		float randomValue = Util.GetRandomFloatValue(0, total);
		foreach (KeyValuePair<ItemDropType, float> pair in dropAsset._dropTable)
		{
			if (randomValue < pair.Value)
				return GetSurelyDropItem(pair.Key);

			randomValue -= pair.Value;
		}

		return 0;
	}

	// One item of the drop table at random.
	public int GetSurelyDropItem(ItemDropType dropType)
	{
		List<ItemScript> itemList = ScriptManager.Instance.GetItemListByGrade(dropType);
		return itemList[Util.GetRandomIntValue(0, itemList.Count - 1)]._itemIndex;
	}

	// Monsters met by one sweep ticket.
	public int GetStageCleanupNumMonster()
	{
		return Util.GetRandomIntValue(3, 6);
	}

	// Seven offers in ten are full price; the rest are 5 to 30 percent off in steps of 5.
	public int GetShopDiscount()
	{
		if (Util.IsSuccessChance(30) == false)
			return 0;

		return Util.GetRandomIntValue(1, 6) * 5;
	}

	// Stock of one event shop offer.
	public int GetShopNum()
	{
		return Util.GetRandomIntValue(1, 5);
	}

	// A killer 5 or more levels above the dead unit gets 70%, 10 or more 40%.
	float GetLevelRate(int level, int deadUnitLevel)
	{
		int levelDistance = level - deadUnitLevel;
		if (levelDistance >= 10)
			return 0.4f;
		if (levelDistance >= 5)
			return 0.7f;
		return 1.0f;
	}
}
