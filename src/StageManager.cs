/*
 * Builds and reveals the stage map. Awake registers the singleton, scales the clip height by
 * screen ratio and loads the current stage. SettingStage rebuilds the grid by following
 * _nextStageIndex from "Stage1" and places each Stage in a zigzag; RefreshStage then shows stages
 * in order only while the stage before each one is complete. GetNextStage finds a built stage by
 * its index.
 */
using UnityEngine;

public class StageManager : FFMonoBehaviour {
	private static StageManager instance;

	public GameObject m_stageGrid;
	public UIPanel m_stagePanel;

	float m_gapX = 130.0f;
	float m_gapY = 130.0f;
	float m_addGapY = 30.0f;

	public static StageManager Instance
	{
		get {
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
		Vector4 range = m_stagePanel.clipRange;

		float heightPer = 1;
		if (!Util.IsOverResoultion())
		{
			float baseRatio = 1024 / 600.0f;
			float cur = (float)Screen.height / (float)Screen.width;    // NowHeight / NowWidth
			// The clip height is scaled by (height/width) over 1024/600 when Util.IsOverResoultion
			// is false. For example, a 1080x1920 portrait screen gives 1.778 / 1.707 ≈ 1.04, about
			// 4% taller.
			heightPer = cur / baseRatio;
		}
		range.w *= heightPer;
		m_stagePanel.clipRange = range;

		UserInfo.Instance.LoadCurrStage();
	}

	void Update () {
	}

	public void RefreshStage()
	{
		for (int i = 0; i < m_stageGrid.transform.childCount; ++i)
		{
			Stage stageSelect = m_stageGrid.transform.GetChild(i).GetComponent<Stage>();
			if (stageSelect == null)
				continue;

			// The first entry has no earlier grid stage, so it is gated on "BattleBasic5", the
			// stage SettingStage passes as its predecessor. Stages start hidden and the loop
			// breaks at the first locked one, so every later stage stays hidden.
			if (i == 0)
			{
				int stageIndex = Util.ChangeFromStageNameToStageIndex("BattleBasic5");
				if (!UserInfo.Instance.stageData.IsCompleteStage(stageIndex))
					break;
				
				stageSelect.gameObject.SetActive(true);
				stageSelect.RefreshInfo();
			}
			else
			{
				Stage beforeStage = m_stageGrid.transform.GetChild(i-1).GetComponent<Stage>();
				if (UserInfo.Instance.stageData.IsCompleteStage(beforeStage.GetDungeonInfo()._stageIndex))
				{
					stageSelect.gameObject.SetActive(true);
					stageSelect.RefreshInfo();
				}
				else
					break;
			}
		}
	}

	public void SettingStage()
	{
		// Children are destroyed immediately and in reverse order, so removing one does not shift
		// the indices still to visit.
		for (int i = m_stageGrid.transform.childCount-1; i >= 0; --i)
		{
			DestroyImmediate(m_stageGrid.transform.GetChild(i).gameObject);
		}
		m_stageGrid.transform.DetachChildren();

		int count = 0;

		StageScript currStageScript = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("Stage1"));
		StageScript prevStageSctipt = ScriptManager.Instance.GetStageScript(Util.ChangeFromStageNameToStageIndex("BattleBasic5"));

		while (true)
		{
			GameObject go = ResourceManager.Instance.ClonePrefab("Stage");
			go.transform.parent = m_stageGrid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			Stage stageSelect = go.GetComponent<Stage>();
			stageSelect.SetStage(prevStageSctipt, currStageScript);
			stageSelect.gameObject.SetActive(false);

			Vector3 localPos = new Vector3();
			// x cycles through -gap, 0 and +gap by count % 3 and is mirrored on odd counts; y is
			// 130 per full group of three plus 30 per stage. For example, count 4 gives x = 0 (4 %
			// 3 = 1) and y = 130*1 + 30*4 = 250.
			if (count % 2 == 0)
			{
				if (count % 3 == 0)
					localPos.x = -m_gapX;
				else if (count % 3 == 1)
					localPos.x = 0;
				else
					localPos.x = m_gapX;
			}
			else 
			{
				if (count % 3 == 0)
					localPos.x = m_gapX;
				else if (count % 3 == 1)
					localPos.x = 0;
				else
					localPos.x = -m_gapX;
			}

			int listC = count/3;
			localPos.y = m_gapY * listC + m_addGapY * count;

			go.transform.localPosition = localPos;

			++count;

			// A _nextStageIndex of 0 marks the last stage; the loop has no other exit.
			if (currStageScript._nextStageIndex == 0)
				break;

			prevStageSctipt = currStageScript;
			currStageScript = ScriptManager.Instance.GetStageScript(currStageScript._nextStageIndex);
		}
        RefreshStage();
	}

	public Stage GetNextStage(int nextStageIndex)
	{
		for (int i = 0; i < m_stageGrid.transform.childCount; ++i)
		{
			Stage stage = m_stageGrid.transform.GetChild(i).gameObject.GetComponent<Stage>();

			if (stage.GetDungeonInfo()._stageIndex == nextStageIndex)
				return stage;
		}
		return null;
	}
}
