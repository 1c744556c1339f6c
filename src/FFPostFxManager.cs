/*
 * Runs a radial blur on both the main camera and the UI camera and fades it out over a given time.
 * Start finds both FFRadialBlur components and turns them off, so it must run before either Set
 * method is called. The Set methods centre the blur on a world point turned into screen
 * coordinates and start the timer. Update then shrinks the blur width each frame until the timer
 * runs out and both blurs are turned off.
 */
using UnityEngine;

public class FFPostFxManager : MonoBehaviour
{
	static FFPostFxManager instance;
	public static FFPostFxManager Instance
	{
		get
		{
			return instance;
		}
	}

	public void Awake()
	{
		instance = this;
	}

	void Start()
	{
		m_mainRadialBlur = Camera.main.GetComponent<FFRadialBlur>();
		m_mainRadialBlur.enabled = false;

		m_uiRadialBlur = UICamera.mainCamera.GetComponent<FFRadialBlur>();
		m_uiRadialBlur.enabled = false;
	}

	void Update()
	{
		UpdateRaidal();
	}

	void Init()
	{
		m_mainRadialBlur.enabled = false;
	}

	void UpdateRaidal()
	{
		// A time of zero means no blur is running.
		if (m_radialTime == 0)
		{
			return;
		}

		m_radialTime -= Time.deltaTime;
		if (m_radialTime <= 0)
		{
			m_radialTime = 0;
			m_radialLifeTime = 0;
			m_mainRadialBlur.enabled = false;
			m_uiRadialBlur.enabled = false;
		}
		else
		{
			// ratio goes from 0 to 1 as time runs out. With a lifetime of 0.5 and 0.25 left, ratio
			// is 0.5. It is passed to Util.Linear together with the starting width and 0.
			float ratio = 1 - (m_radialTime / m_radialLifeTime);
			float curBlurWidth = Util.Linear(m_blurWidth, 0, ratio);

			m_mainRadialBlur.materials.SetFloat("_BlurWidth", curBlurWidth);
			m_uiRadialBlur.materials.SetFloat("_BlurWidth", curBlurWidth);
		}
	}

	public void SetActiveRadialBlur(Vector3 pos, float lifeTime)
	{
		m_mainRadialBlur.enabled = true;
		m_uiRadialBlur.enabled = true;

		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		// Dividing by the screen size gives 0 to 1 for points on screen; for example, x = 540 on a
		// 1080-wide screen gives 0.5.
		float posX = screenPos.x / Screen.width;
		float posY = screenPos.y / Screen.height;
		
		m_mainRadialBlur.materials.SetFloat("_CenterX", posX);
		m_mainRadialBlur.materials.SetFloat("_CenterY", posY);
		m_mainRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

		m_uiRadialBlur.materials.SetFloat("_CenterX", posX);
		m_uiRadialBlur.materials.SetFloat("_CenterY", posY);
		m_uiRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

		// With a lifeTime of 0 the blurs stay on, because UpdateRaidal only turns them off after
		// counting down from a non-zero time.
		m_radialLifeTime = m_radialTime = lifeTime;
	}

	/// <summary>
	/// Same as SetActiveRadialBlur, except the point is projected through the UI camera.
	/// </summary>
	public void SetUIRadialBlur(Vector3 pos, float lifeTime)
	{
		m_mainRadialBlur.enabled = true;
		m_uiRadialBlur.enabled = true;

		Vector3 screenPos = UICamera.mainCamera.WorldToScreenPoint(pos);
		float posX = screenPos.x / Screen.width;
		float posY = screenPos.y / Screen.height;

		m_mainRadialBlur.materials.SetFloat("_CenterX", posX);
		m_mainRadialBlur.materials.SetFloat("_CenterY", posY);
		m_mainRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

		m_uiRadialBlur.materials.SetFloat("_CenterX", posX);
		m_uiRadialBlur.materials.SetFloat("_CenterY", posY);
		m_uiRadialBlur.materials.SetFloat("_BlurWidth", m_blurWidth);

		m_radialLifeTime = m_radialTime = lifeTime;
	}

	FFRadialBlur m_mainRadialBlur;
	FFRadialBlur m_uiRadialBlur;
	
	float m_radialTime = 0;
	float m_radialLifeTime = 0;
	float m_blurWidth = -0.08f;
}
