/*
 * Direction step that plays a named action sound when triggered. It marks itself ended on its
 * first ProcessPlay call, without waiting for the sound to finish.
 */
using UnityEngine;

public class SoundDirection : DirectionBasic 
{	
	public string m_soundName;
	
	public void SetSoundDirection(string soundName)
	{
		m_soundName = soundName;
	}
	
	public override void ShowInfo()
	{
		Debug.Log(string.Format("Sound Name : {0}", m_soundName));
	}
	
	public override void Play()
	{
		SoundManager.Instance.PlayActionSound(m_soundName);
	}
	
	public override void ProcessPlay(float value)
	{
		if(m_end)
			return;
		
		m_end = true;
	}
}
