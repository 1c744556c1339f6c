using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the persistent manager object: clones prefabs by name from the prefab folders loaded so far,
/// opens message boxes and hands out UI atlases.
/// </summary>
public class ResourceManager : FFMonoBehaviour
{
	static ResourceManager instance;
	public static ResourceManager Instance
	{
		get { return instance; }
	}

	Dictionary<string, GameObject> m_prefabList = new Dictionary<string, GameObject>();
	List<string> m_folderList = new List<string>();

	public override void Awake()
	{
		base.Awake();
		instance = this;

		// 공용 UI 프리팹. 전투용(Prefabs/BattlePrefab)은 전투 씬이 불러온다.
		LoadPrefabFloder("Prefabs/GUIPrefab");
	}

	public void LoadPrefabFloder(string folderName)
	{
		if (!m_folderList.Contains(folderName))
		{
			m_folderList.Add(folderName);
		}

		foreach (Object prefab in Resources.LoadAll(folderName, typeof(GameObject)))
		{
			m_prefabList[prefab.name] = (GameObject)prefab;
		}
	}

	/// <summary>
	/// Every prefab under Prefabs, for the design tools.
	/// </summary>
	public void LoadAllPrefab()
	{
		LoadPrefabFloder("Prefabs");
	}

	public GameObject ClonePrefab(string prefabName)
	{
		GameObject prefab;
		if (!m_prefabList.TryGetValue(prefabName, out prefab))
		{
			// A prefab that the folder listing did not return is looked up by path in the loaded
			// folders, newest first.
			for (int i = m_folderList.Count - 1; i >= 0 && prefab == null; i--)
			{
				prefab = Resources.Load(m_folderList[i] + "/" + prefabName, typeof(GameObject)) as GameObject;
			}

			if (prefab == null)
			{
				Debug.LogError(string.Format("ClonePrefab: no prefab named {0}", prefabName));
				return null;
			}
			m_prefabList.Add(prefabName, prefab);
		}

		GameObject clone = (GameObject)Instantiate(prefab);
		clone.name = prefab.name;
		return clone;
	}

	public GameObject ClonePrefab(string prefabName, Vector3 position)
	{
		GameObject clone = ClonePrefab(prefabName);
		clone.transform.position = position;
		return clone;
	}

	public void OpenMessageBox(string text)
	{
		ClonePrefab("MessageBoxOK").GetComponent<MessageBoxOK>().SetExplain(text);
	}

	public void OpenMessageBoxArgumentByTextScript(string textIndex, params object[] args)
	{
		OpenMessageBox(string.Format(ScriptManager.Instance.GetText(textIndex), args));
	}

	public UIAtlas GetAtlas(string atlasName)
	{
		return Resources.Load("Atlas/" + atlasName, typeof(UIAtlas)) as UIAtlas;
	}
}
