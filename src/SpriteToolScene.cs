/*
 * Renders a model's animations into one sprite-sheet PNG. Update watches the children of
 * m_modelPos, takes the first child as the preview model, and collects its idle, attack01, run and
 * die clips. ScreenShotStart allocates the output texture and plays the first clip. After that,
 * FixedUpdate copies the camera's render texture into the next grid cell every m_frame steps,
 * moves to the next clip when one finishes, and after the last clip writes "<model name>.png" to
 * the working directory.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class SpriteToolScene : MonoBehaviour {
	
	private int m_currFrame;
	private int m_numShot;
	private bool m_startScreenshot;
	private int m_currAniIndex;
	public int m_frame = 1;
	
	private int m_sizeX;
	private int m_sizeY;
	public int m_outputTextureX = 2048;
	public int m_outputTextureY = 2048;
	private int m_numX;
	private int m_numY;
	
	RenderTexture m_renderTexture;
	Texture2D m_screenShot;
	
	public Camera m_modelCamera;
	public GameObject m_modelPos;
	public UITexture m_texture;
	
	int m_childCount;
	GameObject m_previewModel;
	List<AnimationState> m_aniList = new List<AnimationState>();
	
	// Use this for initialization
	public void Start () {
		
		m_sizeX = m_texture.width;
		m_sizeY = m_texture.height;
		// The number of cells per axis is truncated: a 2048-pixel output with a 300-pixel preview
		// gives 6 cells (1800 pixels), and the remaining 248 pixels stay unused.
		m_numX = (int)((float)m_outputTextureX / (float)m_sizeX);
		m_numY = (int)((float)m_outputTextureY / (float)m_sizeY);
		
		m_renderTexture = new RenderTexture(m_sizeX,m_sizeY,24);
		m_modelCamera.targetTexture = m_renderTexture;
		m_texture.mainTexture = m_renderTexture;
		m_modelCamera.depth = 1f;
	}
	
	void FixedUpdate () {
		ProcessScreenShot();
	}
	
	void Update()
	{
		RefreshObject();
	}
	
	void RefreshObject()
	{
		// Only a change in the number of children triggers a rebuild.
		if(m_modelPos.transform.childCount == m_childCount)
		{
			return;
		}
		
		m_childCount = m_modelPos.transform.childCount;
		if(m_modelPos.transform.childCount == 0)
		{
			Reset();
			return;
		}
		
		Transform child = m_modelPos.transform.GetChild(0);
		m_previewModel = child.gameObject;
		m_aniList.Clear();
		
		SetObject();
	}
	
	void ProcessScreenShot()
	{
		if(!m_startScreenshot)
		{
			return;
		}
		
		m_currFrame++;
		// With m_frame = 3, one capture is taken every third fixed step; m_frame must be at least
		// 1, because zero makes the modulo throw.
		if(m_currFrame % m_frame != 0)
		{
			return;
		}
		
		if(!m_previewModel.GetComponent<Animation>().IsPlaying(m_aniList[m_currAniIndex].name))
		{
			m_currAniIndex++;
			if(m_currAniIndex >= m_aniList.Count)
			{
				byte[] pngData = m_screenShot.EncodeToPNG();
				File.WriteAllBytes(string.Format("{0}.png",m_previewModel.name),pngData);
				m_startScreenshot = false;
				return;
			}
			// The extra increment leaves one empty cell between clips; for example, after shots 0
			// to 4 the counter is 5, it becomes 6, and cell 5 stays blank.
			m_numShot++;
			StartAnimation();
			return;
		}
			
		SaveRenderTexture();
	}
	
	void Reset()
	{
		m_previewModel = null;
		m_aniList.Clear();
	}
	
	void SetObject()
	{
		if(m_previewModel.GetComponent<Animation>() == null)
		{
			return;
		}
		
		foreach(AnimationState state in m_previewModel.GetComponent<Animation>())
		{
			// Only these four clip names are kept, in the order the Animation component enumerates
			// them.
			if(state.name != "idle" &&
				state.name != "attack01" &&
				state.name != "run" &&
				state.name != "die")
				continue;
			
			m_aniList.Add(state);
		}
		
		m_previewModel.GetComponent<Animation>().Stop();
	}
	
	void ScreenShotStart()
	{
		if(m_previewModel == null)
		{
			return;
		}
		
		m_screenShot = new Texture2D(m_outputTextureX,m_outputTextureY,TextureFormat.RGBA32,false);
		m_startScreenshot = true;
		m_currAniIndex = 0;
		m_numShot = 0;
		
		StartAnimation();
	}
	
	void StartAnimation()
	{
		m_currFrame = 0;
		// WrapMode.Once makes IsPlaying turn false at the clip's end, which is what advances
		// ProcessScreenShot to the next clip.
		m_aniList[m_currAniIndex].wrapMode = WrapMode.Once;
		m_previewModel.GetComponent<Animation>().Play(m_aniList[m_currAniIndex].name);
	}
	
	void SaveRenderTexture()
	{
		// Once every cell is used, further frames are dropped, but the clips still play through to
		// the final write.
		if(m_numShot >= m_numX * m_numY)
		{
			return;
		}
		
		RenderTexture.active = m_renderTexture;
		
		int posX = m_numShot % m_numX;
		// Texture2D pixel rows start at the bottom, so the row is flipped to fill the sheet from
		// the top; with 6×6 cells, shot 7 lands in column 1, row 4.
		int posY = (m_numY-1)-(int)(m_numShot / m_numX);
		
		m_screenShot.ReadPixels(new Rect(0,0,m_sizeX,m_sizeY),m_sizeX*posX,m_sizeY*posY);
		
		RenderTexture.active = null;
		
		m_numShot++;
	}
}
