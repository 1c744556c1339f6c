/*
 * Schedules unit spawns for the GenManager. The Frame attribute gives one start value shared by
 * every child node, and each child is parsed into a GenInfo. TurnGen and UnlimitGen entries go
 * straight to GenManager during parsing when Frame is 0 in "Phase1"; otherwise they are buffered
 * here. Once BattleScene.totalTurn reaches the start value, CheckFrame hands the buffered entries
 * over and sets m_SettingComplete. UpdateFrame then waits until GenManager reports it is no longer
 * active before completing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class GenAction : QuestAction
{
	/// <summary>
	/// Pairs a GenInfo with the event message that UnlimitGen entries are registered with.
	/// </summary>
	public class unlimitGenInfo
	{
		public GenInfo _info;
		public ActionEventMessage _msg;
	}

	/// <summary>
	/// Compared against BattleScene.totalTurn in CheckFrame.
	/// </summary>
	int m_starFrame;
	
	bool m_SettingComplete = false;

	List<GenInfo> m_genList = new List<GenInfo>();
	List<unlimitGenInfo> m_unlimitGenList = new List<unlimitGenInfo>();
	
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		int starFrame = 0;
	
		foreach(XmlAttribute attr in node.Attributes)
		{
			switch(attr.Name){
			case "Frame":
				starFrame = int.Parse(attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Parse Gen attribute! {0}" , attr.Name));
				break;
			}
		}
		
		foreach(XmlNode n1 in node.ChildNodes)
		{
			GenInfo info = new GenInfo();
			info._startFrame = starFrame;
			
			// Reset per child; only UnlimitGen entries pass it on.
			ActionEventMessage message = ActionEventMessage.None;
			
			foreach(XmlAttribute attr in n1.Attributes)
			{
				switch(attr.Name)
				{
				case "UnitIndex":
					info._unitIndex = Util.ChangeFromUnitNameToUnitIndex(attr.Value);
					break;
				case "GenType1":
					info._unitcategory1 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value);
					break;
				case "GenType2":
					info._unitcategory2 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value);
					break;
				case "GenType3":
					info._unitcategory3 = (UnitCategory1)System.Enum.Parse(typeof(UnitCategory1), attr.Value);
					break;
				case "TeamIndex":
					info._teamIndex = (TeamIndex)System.Enum.Parse(typeof(TeamIndex), attr.Value);
					break;
				case "Auto":
					info._auto = bool.Parse(attr.Value);
					break;
				case "Level":
					info._level = int.Parse(attr.Value);
					break;
				case "Grade":
					info._grade = int.Parse(attr.Value);
					break;
				case "NextFrame":
					info._nextFrame = int.Parse(attr.Value);
					break;
				case "GenIndex":
					info._genIndex = int.Parse(attr.Value);
					break;
				case "AIIndex":
					info._aiKind = (AiType)System.Enum.Parse(typeof(AiType), attr.Value);
					break;
				case "ActionEventMessage":
					message = (ActionEventMessage)System.Enum.Parse(typeof(ActionEventMessage), attr.Value);
					break;
				default:
					Debug.Log( string.Format("Invalid Parse Gen Error! {0}", attr.Name) );
					break;
				}
			}
			
			// Units on any team other than PLAYER always run automatically, whatever Auto says.
			if(info._teamIndex != TeamIndex.PLAYER)
			{
				info._auto = true;		//자동 진행으로 설정함.
			}

			switch(n1.Name)
			{
			case "TurnGen":
				// Frame="0" in "Phase1" registers during parsing, and such entries never reach the
				// buffer. Frame="0" in "Phase2" is buffered and handed over on StartAction, since
				// 0 <= totalTurn when totalTurn is not negative.
				if(starFrame == 0 && phaseName == "Phase1")	//즉시 배치
				{
					GenManager.Instance.AddGenByTurn(info);
				}
				else
				{
					AddGenByTurn(info);
				}
				break;
			case "UnlimitGen":
				if(starFrame == 0 && phaseName == "Phase1")
				{
					GenManager.Instance.AddGenByUnlimit(info, message);
				}
				else
				{
					AddGenByUnlimit(info, message);
				}
				break;
			default:
				Debug.Log(string.Format("Invalid GenAction={0}" , n1.Name));
				break;
			}
		}

		SetStartFrame(starFrame);
	}

	/// <summary>
	/// Before the hand-off it polls CheckFrame every frame; after it, it waits for GenManager to go
	/// inactive.
	/// </summary>
	public override void UpdateFrame()
	{
		if(m_SettingComplete == false)
		{
			CheckFrame();
			return;
		}

		if(GenManager.Instance.IsActiveGenManager() == false)
		{
			//모든 유닛을 배치하였습니다.
			CompleteAction();
		}
	}

	public override void StartAction()
	{
		m_SettingComplete = false;
		
		CheckFrame();
	}

	void CheckFrame()
	{
		if(m_SettingComplete == true)
			return;

		// With Frame="3", nothing happens while totalTurn is 0 to 2. At turn 3, both buffers are
		// handed over and cleared in one call.
		if(m_starFrame <= BattleScene.Instance.totalTurn)
		{
			for(int i=0; i<m_genList.Count; i++)
			{
				GenManager.Instance.AddGenByTurn(m_genList[i]);
			}
			
			// The buffers are emptied, so a later StartAction has nothing left to hand over even
			// though it resets m_SettingComplete.
			m_genList.Clear();
			
			for(int i=0; i<m_unlimitGenList.Count; i++)
			{
				GenManager.Instance.AddGenByUnlimit(m_unlimitGenList[i]._info, m_unlimitGenList[i]._msg);
			}
			m_unlimitGenList.Clear();
			
			m_SettingComplete = true;
		}
	}

	public void SetStartFrame(int frame)
	{
		m_starFrame = frame;
	}

	public void AddGenByTurn(GenInfo genInfo)
	{
		m_genList.Add(genInfo);
	}

	public void AddGenByUnlimit(GenInfo genInfo, ActionEventMessage msg)
	{
		unlimitGenInfo info = new unlimitGenInfo();
		info._info = genInfo;
		info._msg = msg;
		
		m_unlimitGenList.Add(info);
	}
	
	/// <summary>
	/// True only after the buffered spawns have been handed to GenManager.
	/// </summary>
	public override bool IsStopProcessByQuest() {
		return m_SettingComplete;
	}
}
