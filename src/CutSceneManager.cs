/*
 * Switches the main camera between a cut-scene view and the normal view by changing its culling
 * mask. While a cut scene is active, AddCutsceneObject moves objects onto the CutScene layer and
 * remembers them. Turning the cut scene off shows the status bar again and moves those objects
 * back to Default. enableCutscene(false) ends any active cut scene first and then makes
 * ActiveCutScene do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutSceneManager : FFMonoBehaviour
{
	static CutSceneManager instance;
	public static CutSceneManager Instance
	{
		get
		{
			return instance;
		}
	}

	bool m_activeCutScene = false;
	Camera m_camera;
	public GameObject m_statusBarPanel;

	bool m_enableCutscene = true;

	List<GameObject> m_gameObjectList = new List<GameObject>();

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void Start()
	{
		m_camera = Camera.main;
	}

	public void AddCutsceneObject(GameObject cutSceneObject)
	{
		if (!IsActiveCutScene())
		{
			return;
		}

		int cutSceneLayerIndex = LayerMask.NameToLayer("CutScene");
		Util.ChangeLayer(cutSceneObject, cutSceneLayerIndex);

		m_gameObjectList.Add(cutSceneObject);
	}

	public void ActiveCutScene(bool active)
	{
		if (!m_enableCutscene)
		{
			return;
		}

		m_activeCutScene = active;

		if (m_activeCutScene)
		{
			m_statusBarPanel.SetActive(false);

			int cutSceneLayerIndex = LayerMask.NameToLayer("CutScene");
			int AllRenderLayerIndex = LayerMask.NameToLayer("AllRender");

			// Only CutScene and AllRender are drawn, so anything still on Default disappears while
			// the cut scene is active.
			m_camera.cullingMask = 1 << cutSceneLayerIndex;
			m_camera.cullingMask |= 1 << AllRenderLayerIndex;
		}
		else
		{
			m_statusBarPanel.SetActive(true);

			int defaultLayerIndex = LayerMask.NameToLayer("Default");
			int AllRenderLayerIndex = LayerMask.NameToLayer("AllRender");

			m_camera.cullingMask = 1 << defaultLayerIndex;
			m_camera.cullingMask |= 1 << AllRenderLayerIndex;
	
			// Destroyed objects compare equal to null in Unity, so they are skipped. The list is
			// never cleared, so remembered objects are reset again each time the cut scene is
			// turned off.
			for (int i = 0; i < m_gameObjectList.Count; i++)
			{
				if (m_gameObjectList[i] == null)
				{
					continue;
				}

				Util.ChangeLayer(m_gameObjectList[i], defaultLayerIndex);
			}
		}
	}

	public void enableCutscene(bool enable)
	{
		if (!enable)
		{
			// This runs while the flag is still true, otherwise ActiveCutScene would return
			// without turning the cut scene off.
			ActiveCutScene(false);
		}
		
		m_enableCutscene = enable;
	}

	public bool IsActiveCutScene()
	{
		return m_activeCutScene;
	}
}
