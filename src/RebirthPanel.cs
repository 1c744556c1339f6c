/*
 * Singleton panel that lists the cost of raising a unit's max grade and performs the rebirth.
 * OpenPanel builds m_materialList and the gold cost, fills the grid with CombinationList rows, and
 * enables the do button only if the materials, gold and grade checks pass. RebirthDo opens the
 * confirm panel, whose OK calls RebirthOK to spend the costs, apply DoRebirth and call back
 * through the exit delegate. ClosePanel clears the list and the grid, so OpenPanel expects a close
 * before it runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RebirthPanel : GuiPanel {

	private static RebirthPanel instance;

	/// <summary>
	/// Gold cost set in OpenPanel and deducted in RebirthOK.
	/// </summary>
	private int m_gold = 0;

	private int m_rebirthUnitIndex = 0;

	public CustomLabel m_requireGoldLabel = null;


	public CustomLabel m_lackAssetsLabel = null;

	public UIGrid m_materialGrid = null;
	public CustomButton m_rebirthDoButton = null;

	private DelegateRebirthExit m_rebirthExit = null;
	private List<MaterialData> m_materialList = new List<MaterialData>();
	public RebirthConfirmPanel m_confirmPanel = null;

	public RebirthPanel()
    {
    }
	public static RebirthPanel Instance { get { return instance; } }

    public override void Awake()
    {
        base.Awake();

		// Only the first instance registers as the singleton.
		if (instance != null) {
			return;
		}

		instance = this;
    }



	public void OpenPanel(DelegateRebirthExit breakLimitationExit, int unitIndex, int grade) {

		ShowPanel();

		m_rebirthExit = breakLimitationExit;
		m_rebirthUnitIndex = unitIndex;

		bool satisfyCondition = true;


		UnitSaveData unitInfo = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
        UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);



		int rebirthItemIndex = 0;

      

        // Player units use a shared "Player_" item name, and other units use their own index name.
        // The suffix is maxGrade + 1, so a unit at maxGrade 3 needs the item ending in "_4".
        if (script._unitIndexName.IndexOf("Player") != -1)
        {
            rebirthItemIndex = Util.ChangeFromItemNameToItemIndex(string.Format("Player_{0}", unitInfo.maxGrade + 1));
        }
        else
        {
            rebirthItemIndex = Util.ChangeFromItemNameToItemIndex(string.Format("{0}_{1}", script._unitIndexName, unitInfo.maxGrade+1));
        }
		

		// Grade 4 costs 3,000,000 gold. Every other grade costs 1,500,000.
		if (grade == 4

			) {
			m_gold = 3000000;
		}
		else {
			m_gold = 1500000;
		}

		// The first material is always 10 of the grade item. Three more entries follow, chosen by
		// grade.
		MaterialData materialData = new MaterialData();

		materialData._itemIndex = rebirthItemIndex;
		materialData._num = 10;

		m_materialList.Add(materialData);


		// Grade 4 uses the set that ends in HighRebirthStone. Every other grade uses RedRune,
		// GreenRune and RebirthStone.
		if (grade == 4

			) {

			materialData = new MaterialData();

			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("GoldRune");
			materialData._num = 10;

			m_materialList.Add(materialData);
			materialData = new MaterialData();

			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
			materialData._num = 10;

			m_materialList.Add(materialData);

			materialData = new MaterialData();

			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("HighRebirthStone");
			materialData._num = 5;

			m_materialList.Add(materialData);
		}
		else {
			materialData = new MaterialData();

			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
			materialData._num = 10;

			m_materialList.Add(materialData);

			materialData = new MaterialData();

			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
			materialData._num = 10;
		
			m_materialList.Add(materialData);

			materialData = new MaterialData();

			materialData._itemIndex = Util.ChangeFromItemNameToItemIndex("RebirthStone");
			materialData._num = 5;

			m_materialList.Add(materialData);
		}

		for (int i = 0 ; i < m_materialList.Count; i ++) {

			GameObject go = ResourceManager.Instance.ClonePrefab("CombinationList");
			CombinationList cl = go.GetComponent<CombinationList>();



			InvenSaveData isd = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(m_materialList[i]._itemIndex);


			// A false return from SetIcon marks the conditions as unmet. Rows are added either
			// way, so every cost stays visible.
			if (!cl.SetIcon(m_materialList[i]._itemIndex , m_materialList[i]._num, isd)) {
				satisfyCondition = false;
			}

			Util.AddGridChild(go, m_materialGrid);
		}

		m_materialGrid.repositionNow = true;

		m_requireGoldLabel.SetTextScriptArgument(m_gold);

		if (UserInfo.Instance.invenData.gold < m_gold) {
			satisfyCondition = false;
		}

		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);

		// A unit whose grade already reaches the script's potential grade cannot rebirth.
		if (unitSaveData.grade >= script._potentialGrade) {
			satisfyCondition = false;
		}

		if (!satisfyCondition) {
			m_lackAssetsLabel.SetActive(true);
			m_rebirthDoButton.SetEnable(false);
		}
		else {
			m_rebirthDoButton.SetEnable(true);
			m_lackAssetsLabel.SetActive(false);
		}
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the children are also detached to
	/// empty the grid right away for the next open.
	/// </summary>
	public override void ClosePanel ()
	{
		base.ClosePanel ();

		m_rebirthExit = null;
		m_rebirthUnitIndex = 0;
		m_materialList.Clear();

		for (int i = 0 ; i < m_materialGrid.transform.childCount; i ++) {
			GameObject.Destroy(m_materialGrid.transform.GetChild(i).gameObject);
		}

		m_materialGrid.transform.DetachChildren();
	}

	public void RebirthDo() {

		m_confirmPanel.OpenPanel(m_rebirthUnitIndex);
	}

	/// <summary>
	/// Deducts the gold and every material before DoRebirth. It then refreshes the info panel's
	/// character and plays the evolution effect before calling the exit delegate.
	/// </summary>
	public void RebirthOK() {
		//재료를 계산 

		UserInfo.Instance.invenData.ChangeGold(-m_gold);

		for (int i =0 ; i < m_materialList.Count; i ++) {
			UserInfo.Instance.invenData.UseItem(m_materialList[i]._itemIndex , m_materialList[i]._num);
		}

		UserInfo.Instance.teamData.DoRebirth(m_rebirthUnitIndex);

		TownScene.Instance.m_infoPanel.SetCharacter(m_rebirthUnitIndex);

		TownScene.Instance.m_infoPanel.m_cardInfo.StartEvolutionEffect();

		 RebirthExit();
	}




	/// <summary>
	/// Invokes the delegate given to OpenPanel. After ClosePanel that delegate is null.
	/// </summary>
	public void RebirthExit() {

		m_rebirthExit();
	}

	/// <summary>
	/// One cost row: an item index and the amount needed.
	/// </summary>
	class MaterialData {
		public int _itemIndex = 0;
		public int _num = 0;
	}
}
