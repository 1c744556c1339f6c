/*
 * Lists every skill direction file as a button sorted by skill name, and loads the clicked one
 * through SDToolScene. Each file name is mapped to a skill index and looked up in ScriptManager;
 * files with no script are logged and skipped. Hiding the panel removes the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class SDToolLoadFilePanel : FFMonoBehaviour {
	public UIGrid m_grid;

	private SortedDictionary<string, SkillScript> m_sortedSkillList = new SortedDictionary<string, SkillScript>();

	public void ShowPanel(bool show)
	{
		gameObject.SetActive(show);

		if(show) {
			m_sortedSkillList.Clear();

			Object[] loadedObject = Resources.LoadAll("GameData/Skill/SkillDirection/");

			foreach(TextAsset currText in loadedObject){

				SkillScript currSkillScript = ScriptManager.Instance.GetSkillScript(Util.ChangeFromSkillNameToSkillIndex(currText.name));
				if(currSkillScript == null) {
					Debug.Log(string.Format("No File! {0}", currText.name));
					continue;
				}

				// Keys are _skillName, which gives the alphabetical button order;
				// SortedDictionary.Add throws if two scripts share a name.
				m_sortedSkillList.Add(currSkillScript._skillName, currSkillScript);
			}

			SortedDictionary<string, SkillScript>.Enumerator etor = m_sortedSkillList.GetEnumerator();
			while(etor.MoveNext()) {

				GameObject listPrefab = ResourceManager.Instance.ClonePrefab("CustomButton");
				CustomButton button = listPrefab.GetComponent<CustomButton>();
				// The button carries _skillIndexName, which EffectButtonClick passes to
				// LoadDirection.
				listPrefab.name = etor.Current.Value._skillIndexName;
				button.m_text.SetText(etor.Current.Value._skillName); 

				Util.AddGridChild(listPrefab, m_grid);

				UIEventListener effectClick = UIEventListener.Get(listPrefab);
				effectClick.onClick += EffectButtonClick;
			}

			m_grid.repositionNow = true;

		} else {
			Util.RemoveGridChild(m_grid);
		}
	}
	
	void EffectButtonClick(GameObject clickObject)
	{
		SDToolScene.Instance.LoadDirection(clickObject.name);

		ShowPanel(false);
	}
}
