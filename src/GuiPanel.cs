/*
 * Scales a UI panel in from zero on show and back to zero on close, using two tweens built in
 * Awake, and records when each tween finishes. ShowPanel activates the object and plays the appear
 * tween. ClosePanel plays the hide tween, and its finish callback EffectHideEnd deactivates the
 * object. With m_noBlockButton set, clicks stay blocked through UIControllManager from the start
 * of each tween until its finish callback.
 */
using UnityEngine;

public class GuiPanel : FFMonoBehaviour
{
	public bool m_backPanel;

	public bool m_noBlockButton = true;

	private TweenScale m_apperScale;

	private TweenScale m_hideScale;

	protected bool m_show;

	protected bool m_appearEffectComplete;

	protected bool m_hideEffectComplete;

	public override void Awake()
	{
		base.Awake();
		// The null check keeps Awake from adding a second pair of tweens. Both tweens start
		// disabled, so nothing plays until ShowPanel or ClosePanel enables one.
		if (this.m_apperScale == null)
		{
			this.m_apperScale = base.gameObject.AddComponent<TweenScale>();
			this.m_apperScale.from = Vector3.zero;
			this.m_apperScale.to = Vector3.one;
			this.m_apperScale.style = UITweener.Style.Once;
			this.m_apperScale.duration = 0.35f;
			this.m_apperScale.animationCurve.AddKey(0.514f, 1.22f);
			// The finish callbacks are where the completion flags are set and the click block is
			// released.
			EventDelegate.Add(this.m_apperScale.onFinished, new EventDelegate.Callback(this.EffectAppearEnd));
			this.m_apperScale.enabled = false;
			this.m_apperScale.ignoreTimeScale = false;

			this.m_hideScale = base.gameObject.AddComponent<TweenScale>();
			this.m_hideScale.from = Vector3.one;
			this.m_hideScale.to = Vector3.zero;
			this.m_hideScale.style = UITweener.Style.Once;
			this.m_hideScale.duration = 0.35f;
			this.m_hideScale.animationCurve.AddKey(0.263f, -0.12f);
			EventDelegate.Add(this.m_hideScale.onFinished, new EventDelegate.Callback(this.EffectHideEnd));
			this.m_hideScale.enabled = false;
			this.m_hideScale.ignoreTimeScale = false;
		}
	}

	public void ShowPanel()
	{
		this.SetActive(true);

		this.m_show = true;
		this.m_appearEffectComplete = false;
		this.m_hideEffectComplete = false;

		// Both tweens are rewound and only the appear tween is enabled. A hide tween still running
		// from an earlier close is therefore stopped and cannot later finish and deactivate a
		// panel that is being shown again.
		this.m_apperScale.ResetToBeginning();
		this.m_hideScale.ResetToBeginning();
		this.m_apperScale.enabled = true;
		this.m_hideScale.enabled = false;
		this.m_apperScale.PlayForward();

		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(true, string.Empty);
		}

		if (this.m_backPanel)
		{
			// Registration with FFMonoBehaviourManager happens on every show, while ClosePanel's
			// RemoveGuiPanel call passes nothing that names this panel.
			FFMonoBehaviourManager.Instance.AddGuiPanel(this);
		}
	}

	public virtual void ClosePanel()
	{
		// A panel that is not shown gets no hide tween and no RemoveGuiPanel, so it blocks no
		// clicks either: only the hide tween's end would free them.
		if (!this.m_show)
		{
			return;
		}

		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(true, string.Empty);
		}

		if (this.m_backPanel)
		{
			FFMonoBehaviourManager.Instance.RemoveGuiPanel();
		}
		this.m_appearEffectComplete = false;
		this.m_hideEffectComplete = false;
		this.m_hideScale.ResetToBeginning();
		this.m_apperScale.ResetToBeginning();
		this.m_apperScale.enabled = false;
		this.m_hideScale.enabled = true;
		this.m_hideScale.PlayForward();
	}

	public bool IsCompleteAppearEffect()
	{
		return this.m_appearEffectComplete;
	}

	public bool IsCompleteHideEffect()
	{
		return this.m_hideEffectComplete;
	}

	public virtual void EffectAppearEnd()
	{
		this.m_appearEffectComplete = true;
		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(false, string.Empty);
		}
	}

	public virtual void EffectHideEnd()
	{
		this.m_hideEffectComplete = true;
		// Appear is marked complete too, so after a hide both IsCompleteAppearEffect and
		// IsCompleteHideEffect return true.
		this.m_appearEffectComplete = true;
		this.m_show = false;
		SetActive(false);

		if (m_noBlockButton)
		{
			UIControllManager.Instance.BlockClick(false, string.Empty);
		}
	}

	public virtual void SetActive(bool show)
	{
		base.gameObject.SetActive(show);
	}

	public bool IsShow()
	{
		return this.m_show;
	}
}
