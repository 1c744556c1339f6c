// Stand-in for the UI toolkit: a tween run frame by frame from 0 to 1 over its duration through animationCurve; at the end it disables itself and calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
	}

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_factor;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		m_factor += (duration > 0f ? 1f / duration : 1000f) * delta;

		if (duration == 0f || m_factor > 1f)
		{
			m_factor = 1f;
			Sample(m_factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(m_factor, false);
		}
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		m_factor = 0f;
		Sample(m_factor, false);
	}
}
