/*
 * Lets the user pick an effect prefab and an attach point, then adds them to SDToolControllerPanel
 * as an effect direction. ShowPanel(true) clears both choices. EffectSelect fills the list grid
 * with one button per prefab from the Fx and BuffFx resource folders, and a button click stores
 * that name and clears the list. One of the Select methods then sets the attach point and calls
 * SetEffect, which commits the choice and hides the panel.
 */
using UnityEngine;

public class SDToolEffectPanel : FFMonoBehaviour {
	private EffectAttachIndex m_attachIndex;
	private string m_effectName;

	public UILabel m_selectLabel;

	public UIPanel m_effectListPanel;
	public UIGrid m_effectListGrid;

	public void ShowPanel(bool show)
	{
		gameObject.SetActive(show);

		if(show){
			m_effectName = string.Empty;
			m_attachIndex = EffectAttachIndex.None;

			RefreshLabel();
		}
	}
	public void EffectSelect()
	{
		m_effectListPanel.gameObject.SetActive(true);

		SetEffectButton();
	}
	public void SelectAttacker()
	{
		m_attachIndex = EffectAttachIndex.Attacker;
		SetEffect();
	}
	public void SelectDefender()
	{
		m_attachIndex = EffectAttachIndex.Defender;
		SetEffect();
	}
	public void SelectWeapon()
	{
		m_attachIndex = EffectAttachIndex.Weapon;
		SetEffect();
	}

	public void SelectAttackerAttach()
	{
		m_attachIndex = EffectAttachIndex.AttackerAttach;
		SetEffect();
	}
	public void SelectDefenderAttach()
	{
		m_attachIndex = EffectAttachIndex.DefenderAttach;
		SetEffect();
	}
	public void SelectWeaponAttach()
	{
		m_attachIndex = EffectAttachIndex.WeaponAttach;
		SetEffect();
	}

	public void SetEffect()
	{
		// Nothing is added unless both an attach point and an effect name were chosen; the panel
		// closes either way.
		if(m_attachIndex != EffectAttachIndex.None && m_effectName != string.Empty) {
			// The effect is added with a zero offset and the current value of the controller's
			// effect slider.
			SDToolControllerPanel.Instance.AddEffectDirection(m_attachIndex, m_effectName, Vector3.zero, SDToolControllerPanel.Instance.m_effectSlider.value);
		}
		CencelButton();
	}

	public void CencelButton()
	{
		ShowPanel(false);
	}

	void SetEffectButton()
	{
		Object[] effectList = Resources.LoadAll("Prefabs/BattlePrefab/Fx/");
		foreach(GameObject currEffect in effectList) {
			GameObject effectButton = ResourceManager.Instance.ClonePrefab("ToolButton");
			// The button is named after the prefab because EffectButtonClick reads the effect name
			// back from the clicked object's name.
			effectButton.name = currEffect.name;

			// Only the first child that has a UILabel gets the prefab name.
			for(int childIndex = 0; childIndex < effectButton.transform.childCount; ++childIndex){
				Transform child = effectButton.transform.GetChild(childIndex);
				if(child.GetComponent<UILabel>() != null) {
					UILabel label = child.GetComponent<UILabel>();
					label.text = currEffect.name;
					break;
				}
			}

			Util.AddGridChild(effectButton, m_effectListGrid);

			UIEventListener effectClick = UIEventListener.Get(effectButton);
			effectClick.onClick += EffectButtonClick;
		}

		Object[] buffEffectList = Resources.LoadAll("Prefabs/BattlePrefab/BuffFx/");
		foreach(GameObject currEffect in buffEffectList) {
			GameObject effectButton = ResourceManager.Instance.ClonePrefab("ToolButton");
			effectButton.name = currEffect.name;

			for(int childIndex = 0; childIndex < effectButton.transform.childCount; ++childIndex){
				Transform child = effectButton.transform.GetChild(childIndex);
				if(child.GetComponent<UILabel>() != null) {
					UILabel label = child.GetComponent<UILabel>();
					label.text = currEffect.name;
					break;
				}
			}

			Util.AddGridChild(effectButton, m_effectListGrid);

			UIEventListener effectClick = UIEventListener.Get(effectButton);
			effectClick.onClick += EffectButtonClick;
		}

		m_effectListGrid.repositionNow = true;
	}

	void EffectButtonClick(GameObject clickObject)
	{
		m_effectName = clickObject.name;
		RefreshLabel();

		// remove button
		for(int childIndex = 0; childIndex < m_effectListGrid.transform.childCount; ++childIndex){
			// Destroy is deferred to the end of the frame, so childCount stays fixed during the
			// loop; DetachChildren then empties the grid at once, so a later EffectSelect starts
			// from an empty list.
			GameObject.Destroy(m_effectListGrid.transform.GetChild(childIndex).gameObject);
		}
		m_effectListGrid.transform.DetachChildren();

		m_effectListPanel.gameObject.SetActive(false);
	}

	void RefreshLabel()
	{
		m_selectLabel.text = string.Format("SelectEffect : {0}", m_effectName);
	}
}
