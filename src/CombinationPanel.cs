/*
 * Panel for combining a unit from materials. OpenPanel looks up the recipe by the selected unit's
 * index name and fills the grid with one CombinationList per material. It enables the action
 * button only when every material's SetIcon succeeds and the gold is enough. CombinationDo spends
 * the gold and materials, adds the unit to the team, refreshes the town and teammate views, and
 * closes the panel, which destroys the material entries.
 */
using UnityEngine;

public class CombinationPanel : GuiPanel {
	private static CombinationPanel instance;

	int m_selectUnitIndex = 0;

	public CustomLabel m_requireGoldLabel;
	public CustomLabel m_lackAssetsLabel;

	public UIGrid m_materialGrid;

	public CustomButton m_combinationDoButton;

	CombinationScript m_combinationScript;

	public static CombinationPanel Instance
	{
		get {
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The first instance stays as Instance; later copies still run base.Awake but are not
		// registered.
		if (instance != null)
		{
			return;
		}
		instance = this;
	}

	public void OpenPanel(int selectUnitIndex)
	{
		ShowPanel();
		m_selectUnitIndex = selectUnitIndex;

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(m_selectUnitIndex);
		m_combinationScript = ScriptManager.Instance.GetCombinationScript(unitScript._unitIndexName);
		bool isUsableCombination = true;
		// Every material is added even after one fails, so the grid always lists the whole recipe.
		for (int i = 0; i < m_combinationScript._materialList.Count; ++i)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab("CombinationList");
			CombinationList materialItem = go.GetComponent<CombinationList>();
			InvenSaveData inven = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(m_combinationScript._materialList[i]._itemIndex);
			if (!materialItem.SetIcon(m_combinationScript._materialList[i]._itemIndex, m_combinationScript._materialList[i]._num, inven))
			{
				isUsableCombination = false;
			}
			go.transform.parent = m_materialGrid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		m_materialGrid.repositionNow = true;

		m_requireGoldLabel.SetTextScriptArgument(m_combinationScript._gold);
		if (UserInfo.Instance.invenData.gold < m_combinationScript._gold)
			isUsableCombination = false;

		if (!isUsableCombination)
		{
			m_lackAssetsLabel.SetActive(true);
			m_combinationDoButton.SetEnable(false);
		}
		else
		{
			m_combinationDoButton.SetEnable(true);
			m_lackAssetsLabel.SetActive(false);
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_selectUnitIndex = 0;
		for (int i = 0; i < m_materialGrid.transform.childCount; ++i)
		{
			Destroy(m_materialGrid.transform.GetChild(i).gameObject);
		}
		// Destroy only takes effect at the end of the frame, so detaching empties the grid at once
		// and the next OpenPanel finds no stale entries among its children.
		m_materialGrid.transform.DetachChildren();
	}

	public void CombinationDo()
	{
		UserInfo.Instance.invenData.ChangeGold(-m_combinationScript._gold);
		for (int i = 0; i < m_combinationScript._materialList.Count; ++i)
		{
			UserInfo.Instance.invenData.UseItem(m_combinationScript._materialList[i]._itemIndex, m_combinationScript._materialList[i]._num);
		}
		UserInfo.Instance.teamData.AddTeamMate(m_selectUnitIndex, false);

		TownScene.Instance.m_infoPanel.SetCharacter(m_selectUnitIndex);
		TeammatePanel.Instance.m_teamListPanel.TeammateSort();

		TownScene.Instance.m_infoPanel.m_cardInfo.StartEvolutionEffect();

		// ClosePanel resets m_selectUnitIndex to 0, so every use of the index comes before this
		// call.
		ClosePanel();

		TeammatePanel.Instance.OpenPanel();

        UserInfo.Instance.playerData.numCombination++;
	}
}
