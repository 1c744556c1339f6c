/*
 * Confirms deleting the enhancement in one equip slot of the unit being enhanced. It offers a
 * cancel-potion toggle only when the player holds a potion and the slot's item grade is Highest.
 * OKButton reports the slot and the potion choice to EnhancePanel. ClosePanel forgets the slot.
 */
using UnityEngine;

public class EnhanceDeleteConfirmPanel : GuiPanel
{
	public ItemIcon			m_itemIcon;
	public UIToggle 		m_useCancelPotionToggle;
	public CustomLabel 		m_usePotionLabel;
	public CustomLabel 		m_usePotionConfirmLabel;
	public CustomLabel 		m_explain1Label;
	public CustomLabel 		m_explain2Label;
	/// <summary>
	/// Equip slot chosen in OpenPanel; ClosePanel sets it to -1.
	/// </summary>
	int m_arrayIndex;

	public void OpenPanel(int arrayIndex)
	{
		ShowPanel();
		m_arrayIndex = arrayIndex;
		// The toggle starts off on every open, so an earlier choice never carries over.
		m_useCancelPotionToggle.value = false;

		int itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion");
		EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(EnhancePanel.Instance.m_enhanceUnitIndex);
		// Without a potion or a Highest-grade item, the icon shows a count of 0, is marked as
		// lacking, the toggle is hidden and the first explanation is shown.
		if(!UserInfo.Instance.invenData.IsHaveItem(Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion"), 1) || equipData._equipData[m_arrayIndex]._itemGrade != ItemGrade.Highest)
		{
			m_itemIcon.SetIcon(itemIndex, 0, null);
			m_itemIcon.LackAsset(true);
			m_useCancelPotionToggle.gameObject.SetActive(false);
			m_usePotionLabel.SetActive(false);
			m_explain1Label.SetActive(true);
			m_explain2Label.SetActive(false);
		}
		else
		{
			m_itemIcon.SetIcon(itemIndex, UserInfo.Instance.invenData.GetNumItem(itemIndex), null);
			m_itemIcon.LackAsset(false);
			m_useCancelPotionToggle.gameObject.SetActive(true);
			m_usePotionLabel.SetActive(true);
			m_explain1Label.SetActive(false);
			m_explain2Label.SetActive(true);
		}
		m_usePotionConfirmLabel.SetActive(false);
	}

	public void ClickToggle()
	{
		if(m_useCancelPotionToggle.value)
		{
			m_usePotionConfirmLabel.SetActive(true);
		}
		else
		{
			m_usePotionConfirmLabel.SetActive(false);
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_arrayIndex = -1;
	}

	public void OKButton()
	{
		EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(EnhancePanel.Instance.m_enhanceUnitIndex);
		// Highest grade passes the toggle state, which stays false when the toggle was hidden. Any
		// other grade always passes true.
		if(equipData._equipData[m_arrayIndex]._itemGrade == ItemGrade.Highest)
		{
			EnhancePanel.Instance.EnhanceDeleteConfirmOK(m_arrayIndex, m_useCancelPotionToggle.value);
		}
		else
		{
			EnhancePanel.Instance.EnhanceDeleteConfirmOK(m_arrayIndex, true);
		}
		ClosePanel();
	}

	public void CancelButton()
	{
		ClosePanel();
	}
}
