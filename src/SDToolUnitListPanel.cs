/*
 * Shows one button per unit script; a click swaps the scene's attacker for that unit and closes
 * the list.
 */
using UnityEngine;

public class SDToolUnitListPanel : GuiPanel {
	public UIGrid m_listGrid;

	public void OpenPanel()
	{
		ShowPanel();

		var etor = ScriptManager.Instance.GetUnitScriptList().GetEnumerator();
		while(etor.MoveNext()) {
			UnitScript currUnit = etor.Current.Value;
			GameObject prefab = ResourceManager.Instance.ClonePrefab("CustomButton");
			// The unit index is stored as the button name so ClickList can parse it back with
			// int.Parse and look up the script.
			prefab.name = string.Format("{0}", currUnit._unitIndex);
			CustomButton button = prefab.GetComponent<CustomButton>();
			button.m_text.SetTextArgument("{0}",currUnit._unitName);

			prefab.transform.parent = m_listGrid.transform;
			prefab.transform.localPosition = Vector3.zero;
			prefab.transform.localScale = Vector3.one;

			UIEventListener popupButton = UIEventListener.Get(prefab);
			popupButton.onClick += ClickList;
		}

		m_listGrid.repositionNow = true;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		for(int childIndex = 0; childIndex < m_listGrid.transform.childCount; ++childIndex ){
			// Destroy is deferred, so the loop sees a fixed childCount; DetachChildren empties the
			// grid before the next OpenPanel.
			GameObject.Destroy(m_listGrid.transform.GetChild(childIndex).gameObject);
		}
		m_listGrid.transform.DetachChildren();
	}

	public void ClickList(GameObject clickObject)
	{
		UnitScript unitData = ScriptManager.Instance.GetUnitScript(int.Parse(clickObject.name));
		SDToolScene.Instance.ChangeUnit(unitData._unitIndexName);
		ClosePanel();
	}
}
