/*
 * Opening fade: Update waits m_firstElapsedTime seconds, then RealStart queues the CI texture and
 * enables its TweenAlpha. EndAlpha removes each finished texture, enables the next tween, and
 * calls LoginScene.EndFadeIn once the queue is empty. Update then lowers the panel alpha each
 * frame and hides the object at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeInManager : FFMonoBehaviour {
	public bool m_firstSetting = false;

	public UIPanel m_panel;
	public UITexture m_ciTexture;

	public LoginScene m_loginScene;

	List<UITexture> m_textureLIst = new List<UITexture>();

	public float m_firstElapsedTime = 1;

	float speed = 0.01f;

	public void Update()
	{
		if (m_firstElapsedTime > 0)
		{
			m_firstElapsedTime -= Time.deltaTime;
			return;
		}
		else if (!m_firstSetting)
		{
			RealStart();
			m_firstSetting = true;
			return;
		}
		else if (m_textureLIst.Count != 0)
		{
			return;
		}

		// The step is per frame and not scaled by time: starting from alpha 1 at 0.01 per frame,
		// the fade takes about 100 frames.
		m_panel.alpha -= speed;
		if (m_panel.alpha <= 0)
		{
			gameObject.SetActive(false);
		}
	}

	public void RealStart()
	{
		m_textureLIst.Add(m_ciTexture);
		for (int i = 0; i < m_textureLIst.Count; ++i)
		{
			TweenAlpha tween = m_textureLIst[i].GetComponent<TweenAlpha>();
			if (i == 0)
			{
				tween.enabled = true;
			}
			else
			{
				tween.enabled = false;
			}
		}
	}

	public void EndAlpha()
	{
		m_textureLIst.RemoveAt(0);
		if (m_textureLIst.Count != 0)
		{
			m_textureLIst[0].GetComponent<TweenAlpha>().enabled = true;
		}
		else
		{
			m_loginScene.EndFadeIn();
		}
	}
}
