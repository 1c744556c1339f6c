/*
 * Callback signatures shared across UI code: clicks on icons, lists and units, exits from the
 * enhance, evolution, rebirth and skill screens, item removal, and selection of an item or quest
 * by name.
 */
using UnityEngine;

/// <summary>
/// Passes both the clicked icon and its position in the caller's array.
/// </summary>
public delegate void ClickEnhanceRuneIcon(EnhanceRuneIcon selectIcon, int arrayIndex);
public delegate void ClickItemIcon(int itemIndex);

public delegate void DelegateClickAchivementList(AchivementList clickList);
public delegate void DelegateClickQuestList(QuestList clickList);
public delegate void DelegateClickUnitIcon(UnitIcon unitIcon);
public delegate void DelegateEnhanceExit();
public delegate void DelegateEvolutionExit();
/// <summary>
/// The only delegate here that returns a value: it takes no arguments and gives a bool.
/// </summary>
public delegate bool DelegateIsPlayer();
public delegate void DelegateRebirthExit();
/// <summary>
/// The achievement, plain and quest item removal delegates share one signature of an item index and
/// a count; the drop variant takes an ItemDropType instead.
/// </summary>
public delegate void DelegateRemoveAchiveItemData(int intemIndex, int num);
public delegate void DelegateRemoveDropItemData(ItemDropType dropType);
public delegate void DelegateRemoveItemData(int intemIndex, int num);
public delegate void DelegateRemoveQuestItemData(int intemIndex, int num);
public delegate void DelegateSelectAchiveItem(string name);
public delegate void DelegateSelectAchiveQuest(string name);
public delegate void DelegateSelectItem(string name);
public delegate void DelegateSelectQuestItem(string name);
public delegate void DelegateShopToolSelectItem(string name);
public delegate void DelegateSkillExit();
public delegate void DelegateSkillLearn(SkillSaveData saveData);
public delegate void DelegateSkillStrengthen();
public delegate void DelegateUnitSelect(int unitIndex);
