using UnityEngine;

/// <summary>
/// On the persistent manager object: holds the music and sound switches and the current
/// background music. Clips are loaded from Sound/; the clips hold no audio to play.
/// </summary>
public class SoundManager : FFMonoBehaviour
{
	static SoundManager instance;
	public static SoundManager Instance
	{
		get { return instance; }
	}

	bool m_onMusic = true;
	bool m_onSound = true;

	// Kept while music is off, so switching it on goes on with the same piece.
	AudioClip m_bgm;
	AudioClip m_actionSound;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void MusicOnOff(bool on)
	{
		m_onMusic = on;
	}

	public void SoundOnOff(bool on)
	{
		m_onSound = on;
	}

	public void PlayActionSound(string soundName)
	{
		if (!m_onSound)
		{
			return;
		}

		m_actionSound = Resources.Load("Sound/Action/" + soundName, typeof(AudioClip)) as AudioClip;
	}

	public void PlayBattleBgm(string bgmName)
	{
		m_bgm = Resources.Load("Sound/Bgm/Battle/" + bgmName, typeof(AudioClip)) as AudioClip;
	}

	public void PlayBattleBgmRandom()
	{
		m_bgm = RandomClip("Sound/Bgm/Battle");
	}

	public void PlayTownBgmRandom()
	{
		m_bgm = RandomClip("Sound/Bgm/Town");
	}

	public void StopBattleBgm()
	{
		m_bgm = null;
	}

	AudioClip RandomClip(string folderName)
	{
		Object[] clipList = Resources.LoadAll(folderName, typeof(AudioClip));
		if (clipList.Length == 0)
		{
			return null;
		}

		return (AudioClip)clipList[Random.Range(0, clipList.Length)];
	}
}
