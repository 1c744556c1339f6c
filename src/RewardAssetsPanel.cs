using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid of the items in a reward, one ItemIcon each.
/// </summary>
public class RewardAssetsPanel : MonoBehaviour
{
	public UIGrid m_rewardGrid;

	// The previous reward is removed first, so the same panel can show one reward after another.
	public void SetAssets(RewardAssets assets)
	{
		RemoveAssets();

		foreach (KeyValuePair<int, ItemAssets> pair in assets._itemList)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab("ItemIcon");
			go.GetComponent<ItemIcon>().SetIcon(pair.Key, pair.Value._num);
			Util.AddGridChild(go, m_rewardGrid);
		}

		m_rewardGrid.repositionNow = true;
	}

	public void RemoveAssets()
	{
		Util.RemoveGridChild(m_rewardGrid);
	}
}
