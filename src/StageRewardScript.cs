using System.Collections.Generic;

/// <summary>
/// A stage difficulty's rewards as StageScript loads them from the stage table.
/// </summary>
public class StageRewardScript : StageReward
{
	public void Reset()
	{
		_clearReward.Reset();
		_firstClearReward.Reset();
		_dropAssets.Reset();
		_surelyDropItemList.Clear();
	}

	//--------------------------------------------------------
	//복사 (리스트는 새로 만든다)
	public void CopyData(StageRewardScript data)
	{
		RewardAssets.Copy(_clearReward, data._clearReward);
		RewardAssets.Copy(_firstClearReward, data._firstClearReward);

		_dropAssets._gold = data._dropAssets._gold;
		_dropAssets._soul = data._dropAssets._soul;
		_dropAssets._chance = data._dropAssets._chance;
		_dropAssets._dropTable = new Dictionary<ItemDropType, float>(data._dropAssets._dropTable);

		_surelyDropItemList = new List<ItemDropType>(data._surelyDropItemList);
	}
}
