/*
 * Runs a timed draw animation that picks a unit and a star grade, shakes the effect while a
 * progress slider fills to a grade-dependent threshold, then fades to white and shows the result
 * panel with a rotating-free 3D preview. GotchaStart sets the result and grade and raises
 * m_active, after which Update calls UpdateGotchaEffect each frame until it calls EndGotcha.
 * EndGotcha starts the fade, and Update calls EndFade once the alpha reaches 1, which opens the
 * result panel. SetUnit renders the unit's prefab through m_modelCamera into the texture made in
 * Start. ResetGotcha grants m_result to the team and tears everything down, destroying the
 * preview.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gotcha : FFMonoBehaviour
{
	/// <summary>
	/// Rotation range for the shake; starts at 3 and is only raised by UpdateGotchaEffect, so a
	/// later draw begins with the last value reached.
	/// </summary>
	private int m_shakePower = 3;
	
	private float m_effectTime = 0.5f;
	
	private bool m_active = false;
	
	private bool m_gotchaEffect = false;
	private bool m_fadeEffect = false;
	
	private int m_starGrade;
	
	private float m_currTime = 0f;
	
	private float m_fadeAlpha;
	
	List<int> m_gotchaUnitList = new List<int>();
	
	
	//영역1
	public GameObject m_effect;
	public UISprite m_effectSprite1;
	public UISprite m_effectSprite2;
	public UISprite m_effectSprite3;
	public UISlider m_slider;
	
	//영역2
	public UISprite m_fade;
	
	//영역3
	public UISprite m_background;
	public UIImageButton m_endButton;
	
	public float m_progressValue;

	private int m_result;

	//영역4
	public UIPanel m_gotchaGetPanel;
	public UITexture m_texture;
	private RenderTexture m_renderTexture;
	public GameObject m_model;
	public Camera m_modelCamera;
	public GameObject m_modelPos;
	public UILabel m_name;
	
	private GameObject m_previewModel;

	public void Start()
	{
		int width = m_texture.width;
		int height = m_texture.height;
		// The render texture matches the UITexture size and has a 24-bit depth buffer; SetUnit
		// points the model camera at it so the preview appears inside the UI.
		m_renderTexture = new RenderTexture(width, height, 24);
		m_texture.mainTexture = m_renderTexture;
	}

	void Update()
	{
		if(m_active == false)
		{
			return;
		}
		if(m_gotchaEffect == true)
		{
			UpdateGotchaEffect();
		}
		if(m_fadeEffect == true)
		{
			m_fade.color = new Color(1, 1, 1, m_fadeAlpha);
			// Alpha grows by 0.02 per frame rather than by elapsed time, so the fade lasts about
			// 50 frames at any frame rate.
			m_fadeAlpha += 0.02f;
			if(m_fadeAlpha >= 1f)
			{
				EndFade();
			}
		}
	}
	
	public void GotchaStart()
	{
		m_gotchaUnitList.Clear();
		foreach(KeyValuePair<int, UnitScript> unitScript in ScriptManager.Instance.GetUnitScriptList())
		{
			if(unitScript.Value._combination == false)
			{
				continue;
			}
			m_gotchaUnitList.Add(unitScript.Value._unitIndex);
		}
		
		m_active = true;
		m_progressValue = 0f;
		
		// Two separate rolls: grade 5 if the first succeeds, otherwise grade 4 if the second
		// succeeds, otherwise 3.
		if(Util.IsSuccessChance(10))
		{
			m_starGrade = 5;
		}
		else if(Util.IsSuccessChance(40))
		{
			m_starGrade = 4;
		}
		else
		{
			m_starGrade = 3;
		}
		m_gotchaEffect = true;
		m_fadeEffect = false;
		m_background.gameObject.SetActive(true);
		// Random.Range with ints excludes the upper bound, so rand is a valid list position when
		// the list has entries. With an empty list it returns 0, the guard fails and m_result is
		// set to 0.
		int rand = Random.Range(0, m_gotchaUnitList.Count);
		if(rand < m_gotchaUnitList.Count)
		{
			rand = m_gotchaUnitList[rand];
		}
		m_result = rand;
	}

	/// <summary>
	/// Takes the result unit index from the caller instead of drawing from the combination list;
	/// the grade roll and the effect start the same way as the other overload.
	/// </summary>
	public void GotchaStart(uint isn, int index)
	{
		m_active = true;
		m_progressValue = 0f;

		if(Util.IsSuccessChance(10))
		{
			m_starGrade = 5;
		}
		else if(Util.IsSuccessChance(40))
		{
			m_starGrade = 4;
		}
		else
		{
			m_starGrade = 3;
		}
		m_gotchaEffect = true;
		m_fadeEffect = false;
		m_background.gameObject.SetActive(true);
		m_result = index;
	}
	
	void EndGotcha()
	{
		transform.rotation = Quaternion.identity;
		m_effectSprite1.gameObject.SetActive(false);
		m_effectSprite2.gameObject.SetActive(false);
		m_effectSprite3.gameObject.SetActive(true);
		m_gotchaEffect = false;
		
		m_fadeEffect = true;
		m_fadeAlpha = 0f;
		m_fade.gameObject.SetActive(true);
	}
	
	private void EndFade()
	{
		m_fadeEffect = false;
		
		m_effectSprite1.gameObject.SetActive(true);
		m_effectSprite2.gameObject.SetActive(false);
		m_effectSprite3.gameObject.SetActive(false);
		m_fadeAlpha = 0f;
		m_fade.gameObject.SetActive(false);
		
		m_gotchaGetPanel.gameObject.SetActive(true);
		m_name.transform.localScale = new Vector3(2f, 2f, 2f);
		m_model.SetActive(true);
	}
	
	private void ResetGotcha()
	{
		// The unit is added before m_result is cleared below, so this call must stay first.
		UserInfo.Instance.teamData.AddTeamMate(m_result);
		gameObject.SetActive(false);
		m_gotchaGetPanel.gameObject.SetActive(false);
		m_model.SetActive(false);
		m_result = 0;
		m_active = false;
		m_background.gameObject.SetActive(false);
		
		m_slider.value = 0f;

		if(m_previewModel != null)
		{
			Destroy(m_previewModel);
			m_previewModel = null;
		}
	}
	
	void UpdateGotchaEffect()
	{
		m_currTime += Time.deltaTime;
		if(m_currTime >= m_effectTime)
		{
			m_currTime = 0f;
			// Blinks the second sprite once per m_effectTime (0.5 s) of accumulated frame time.
			m_effectSprite2.gameObject.SetActive(!m_effectSprite2.enabled);
		}
		if(m_progressValue >= 0.75f)
		{
			m_shakePower = 8;
		}
		else if(m_progressValue >= 0.5f)
		{
			m_shakePower = 5;
		}
		else if(m_progressValue >= 0.25f)
		{
			m_shakePower = 4;
		}
		// Range(0, power) minus power gives -power to -1; with power 4 the tilt is -4 to -1
		// degrees, so the effect only ever leans one way around z.
		int rand = Random.Range(0, m_shakePower);
		rand -= m_shakePower;
		m_effect.transform.localRotation = Quaternion.identity;
		m_effect.transform.Rotate(0f, 0f, rand);
		// At 0.003 per frame, progress reaches 0.3 after 100 frames, 0.6 after 200 and 1.0 after
		// about 334.
		m_progressValue += 0.003f;
		m_slider.value = m_progressValue;
		
		// The grade decides where the bar stops: grade 3 ends at 0.3, grade 4 at 0.6 and grade 5
		// at 1.0, so a higher grade plays longer and fills the slider further.
		if(m_starGrade <= 3 && m_progressValue >= 0.3f)
		{
			EndGotcha();
		}
		else if(m_starGrade <= 4 && m_progressValue >= 0.6f)
		{
			EndGotcha();
		}
		else if(m_starGrade <= 5 && m_progressValue >= 1f)
		{
			EndGotcha();
		}
	}
	
	//영역4
	//게차차 결과출력
	public void SetUnit(UnitSaveData data)
	{
		// With no script for the unit, it returns before the camera is set and no preview is made.
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(data.unitIndex);
		if(unitScript == null)
		{
			return;
		}
		//카메라 세팅
		m_modelCamera.targetTexture = m_renderTexture;
		m_modelCamera.depth = 1;
		
		//유닛 프리팹 생성
		m_previewModel = ResourceManager.Instance.ClonePrefab(unitScript._unitIndexName, Vector3.zero);
		
		m_previewModel.transform.parent = m_modelPos.transform;
		// The clone is parented under m_modelPos first, so this position and scale are relative to
		// that anchor.
		m_previewModel.transform.localPosition = new Vector3(0f, 0f, 1f);
		m_previewModel.transform.localScale = Vector3.one;
		m_previewModel.transform.rotation = Quaternion.identity;
		
		m_name.text = unitScript._unitName;
	}
}
