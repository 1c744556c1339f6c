// Stand-in for the UI toolkit: lays its active children out in one row of cells, in child order, on Start and after repositionNow.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	bool m_reposition;

	public bool repositionNow
	{
		set { if (value) { m_reposition = true; enabled = true; } }
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (m_reposition)
		{
			Reposition();
		}
	}

	public void Reposition()
	{
		m_reposition = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			float z = list[i].localPosition.z;
			list[i].localPosition = new Vector3(cellWidth * i, 0f, z);
		}
	}
}
