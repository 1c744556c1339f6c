using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the stage's spawn triggers and places the units they release, one a frame, through
/// BattleScene.SettingGenUnit. It sits on the battle scene's object, so each battle starts empty.
/// </summary>
public class GenManager : FFMonoBehaviour
{
	static GenManager instance;
	public static GenManager Instance
	{
		get
		{
			//전투 씬이 만들어 두지 않으므로 처음 쓸 때 붙인다(스테이지 파싱 중)
			if (instance == null)
			{
				instance = BattleScene.Instance.gameObject.AddComponent<GenManager>();
			}
			return instance;
		}
	}

	List<GenBase> m_genList = new List<GenBase>();
	//배치를 기다리는 유닛
	List<GenInfo> m_activeGenList = new List<GenInfo>();

	public void AddGenByTurn(GenInfo info)
	{
		GenTurn gen = new GenTurn();
		gen.SetGenInfo(info);
		gen.Init();
		m_genList.Add(gen);
	}

	public void AddGenByUnlimit(GenInfo info, ActionEventMessage msg)
	{
		GenUnlimitActionEvent gen = new GenUnlimitActionEvent();
		gen.SetGenInfo(info, msg);
		gen.Init();
		m_genList.Add(gen);
	}

	public void RemoveGenBase(GenBase gen)
	{
		gen.Release();
		m_genList.Remove(gen);
	}

	public void AddActiveGen(GenInfo info)
	{
		m_activeGenList.Add(info);
	}

	public int GetNumGen()
	{
		return m_genList.Count;
	}

	public bool IsActiveGenManager()
	{
		return m_activeGenList.Count > 0;
	}

	public void UpdateFrame()
	{
		// Backwards, because a one-shot GenTurn removes itself inside its UpdateFrame.
		for (int i = m_genList.Count - 1; i >= 0; --i)
		{
			m_genList[i].UpdateFrame();
		}

		if (m_activeGenList.Count == 0)
			return;

		GenInfo info = m_activeGenList[0];
		m_activeGenList.RemoveAt(0);
		BattleScene.Instance.SettingGenUnit(info);

		// ObjectManager counts only NPC and enemy units itself; the player side is added from outside.
		if (info._teamIndex == TeamIndex.PLAYER)
		{
			ObjectManager.Instance.AddNumPlayerTeam(1);
		}
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		for (int i = m_genList.Count - 1; i >= 0; --i)
		{
			m_genList[i].OccurEventActionMessage(msg, paramList);
		}
	}
}
