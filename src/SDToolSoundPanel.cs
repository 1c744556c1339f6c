/*
 * Lets the user preview action sounds and pick one, then adds it to SDToolControllerPanel as a
 * sound direction when the panel is hidden. ShowSoundList lists every clip under Sound/Action as a
 * button. Clicking a button plays the clip and writes its name into m_selectLabel, and SelectSound
 * then takes that label text as the chosen name and clears the list.
 */
using UnityEngine;

public class SDToolSoundPanel : FFMonoBehaviour {
	private string m_soundName;

	public UILabel m_soundNameLabel;

	public UIPanel m_soundListPanel;
	public UIGrid m_soundListGrid;

	public UILabel m_selectLabel;

	public void ShowPanel(bool show)
	{
		gameObject.SetActive(show);

		if(show){
			m_soundName = string.Empty;

			RefreshLabel();
		} else {
			// Hiding always adds a sound direction with the current effect slider value, even when
			// m_soundName is still empty.
			SDToolControllerPanel.Instance.AddSoundDirection(m_soundName, SDToolControllerPanel.Instance.m_effectSlider.value);
		}
	}
		
	public void ShowSoundList()
	{
		m_soundListPanel.gameObject.SetActive(true);

		SetEffectButton();
	}

	public void SelectSound()
	{
		// The pending choice is held only in the text of m_selectLabel, so SelectSound commits
		// whatever the label shows.
		m_soundName = m_selectLabel.text;
		RefreshLabel();

		// remove button
		for(int childIndex = 0; childIndex < m_soundListGrid.transform.childCount; ++childIndex){
			GameObject.Destroy(m_soundListGrid.transform.GetChild(childIndex).gameObject);
		}
		m_soundListGrid.transform.DetachChildren();

		m_soundListPanel.gameObject.SetActive(false);
	}

	void SetEffectButton()
	{
		Object[] soundList = Resources.LoadAll("Sound/Action/");
		foreach(AudioClip currEffect in soundList) {
			GameObject effectButton = ResourceManager.Instance.ClonePrefab("CustomButton");
			// The clip name is also the button name, which SoundButtonClick plays and shows.
			effectButton.name = currEffect.name;

			for(int childIndex = 0; childIndex < effectButton.transform.childCount; ++childIndex){
				Transform child = effectButton.transform.GetChild(childIndex);
				if(child.GetComponent<UILabel>() != null) {
					UILabel label = child.GetComponent<UILabel>();
					label.text = currEffect.name;
					break;
				}
			}

			effectButton.transform.parent = m_soundListGrid.transform;
			effectButton.transform.localScale = Vector3.one;
			effectButton.transform.localPosition = Vector3.zero;
			effectButton.transform.localRotation = Quaternion.identity;

			UIEventListener effectClick = UIEventListener.Get(effectButton);
			effectClick.onClick += SoundButtonClick;
		}

		m_soundListGrid.repositionNow = true;
	}

	void SoundButtonClick(GameObject clickObject)
	{
		// play
		SoundManager.Instance.PlayActionSound(clickObject.name);

		m_selectLabel.text = clickObject.name;
	}

	void RefreshLabel()
	{
		m_soundNameLabel.text = string.Format("Sound Name : {0}", m_soundName);
	}
}
