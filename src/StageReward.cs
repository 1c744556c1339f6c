using System.Collections.Generic;

/// <summary>
/// The rewards of one stage difficulty.
/// </summary>
public class StageReward
{
	public RewardAssets			_clearReward		= new RewardAssets();		//클리어 보상
	public RewardAssets			_firstClearReward	= new RewardAssets();		//첫 클리어 보상
	public DropAsset			_dropAssets			= new DropAsset();			//몬스터 드랍
	public List<ItemDropType>	_surelyDropItemList	= new List<ItemDropType>();	//반드시 드랍되는 아이템
}
