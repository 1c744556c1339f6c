/*
 * Plays a skill's staged presentation, described by XML text assets that Awake loads from
 * Resources under GameData/Skill/SkillDirection and keys by asset name. SetDirection parses one
 * asset's ROOT children into DirectionBasic entries (effect, sound, event, left or right trail),
 * calls DirectionStart on each, and clears the end flag. Update then advances a normalized clock
 * toward 1 at a rate set by the Info node's EndTime, and calls ProcessPlay on each entry whose
 * IsStart accepts the clock. Once the clock reaches 1 and every entry reports IsEnd, Update calls
 * DirectionEnd on all entries, clears the list and sets the flag that IsEnd returns.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class SkillDirectionManager : FFMonoBehaviour
{
	// 스킬 연출
	private static SkillDirectionManager instance;

	public static SkillDirectionManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Keyed by TextAsset name, so two assets with the same name in the folder make Add throw
	/// during Awake.
	/// </summary>
	private Dictionary<string, TextAsset> m_skillDirectionInfoList = new Dictionary<string, TextAsset>();

	public List<DirectionBasic> m_directionList = new List<DirectionBasic>();

	private float m_endTime;
	private float m_currTime;

	private bool m_directionEnd;

	public override void Awake()
	{
		base.Awake();
		instance = this;

		foreach (TextAsset ta in Resources.LoadAll("GameData/Skill/SkillDirection"))
		{
			m_skillDirectionInfoList.Add(ta.name, ta);
		}
	}

	public void Update()
	{
		if (this.m_directionList.Count == 0)
			return;

		if (this.m_directionEnd)
			return;

		// 연출 연결 부분
		if (this.m_currTime >= 1.0f)
		{
			// 끝났는지 확인
			bool end = true;
			for (int i = 0; i < this.m_directionList.Count; i++)
			{
				if (!this.m_directionList[i].IsEnd())
				{
					end = false;
					break;
				}
			}

			// 마지막 연출을 끝냈으면 마무리 하도록하자
			if (end)
			{
				this.m_directionEnd = true;
				for (int i = 0; i < this.m_directionList.Count; i++)
				{
					this.m_directionList[i].DirectionEnd();
				}

				// SetDirection appends to this list without clearing it, so this Clear is what
				// empties it between sequences. The clock also returns to 0 here.
				this.m_directionList.Clear();
				this.m_currTime = 0.0f;

				return;
			}
		}

		for (int i = 0; i < this.m_directionList.Count; i++)
		{
			if (this.m_directionList[i].IsStart(this.m_currTime))
			{
				this.m_directionList[i].ProcessPlay(this.m_currTime);
			}
		}

		// The step is deltaTime divided by EndTime, so the clock goes from 0 to 1 in EndTime
		// seconds of scaled time. For example, with EndTime 2 and a 0.02 second frame, each frame
		// adds 0.01 and 1 is reached after 100 frames.
		this.m_currTime += Time.deltaTime* (1.0f / this.m_endTime);
	}

	#region Public Method
	public bool IsEnd()
	{
		return this.m_directionEnd;
	}

	public void SetDirection(string directionName)
	{
		// An unknown name only logs and returns, leaving the list, the clock and the end flag as
		// they were.
		if (!this.m_skillDirectionInfoList.ContainsKey(directionName))
		{
			Debug.Log(string.Format("{0} File not Found!", directionName));
			return;
		}

		// 시작
		this.m_directionEnd = false;

		TextAsset ta = this.m_skillDirectionInfoList[directionName];

		XmlDocument doc = new XmlDocument();
		// A null XmlResolver stops LoadXml from resolving external entities or DTDs.
		doc.XmlResolver = null;
		doc.LoadXml(ta.text);

		XmlNode rootNode = doc.SelectSingleNode("ROOT");

		// Children are parsed in document order, and entries enter the list in that order. An Info
		// node placed after other nodes still sets m_endTime before any Update uses it.
		for (int i = 0; i < rootNode.ChildNodes.Count; i++)
		{
			XmlNode node = rootNode.ChildNodes[i];
			switch (node.Name)
			{
				case "Info":
					this.ParseInfo(node);
					break;
				case "Effect":
					this.ParseEffect(node);
					break;
				case "Sound":
					this.ParseSound(node);
					break;
				case "Event":
					this.ParseEvent(node);
					break;
				case "LTrail":
					this.ParseLTrail(node);
					break;
				case "RTrail":
					this.ParseRTrail(node);
					break;
				default:
					Debug.Log(string.Format("알수없는 Direction!{0}", node.Name));
					break;
			}
		}

		for (int i = 0; i < this.m_directionList.Count; i++)
		{
			this.m_directionList[i].DirectionStart();
		}

		// Setting the clock to 1 makes the next Update check IsEnd on every entry at once. The
		// sequence then ends as soon as all entries report ended, instead of after EndTime
		// seconds.
		if (AutoTestManager.Instance)
		{
			//자동화 테스트일때.. 연출 빠르게 스킵
			m_currTime = 1.0f;
		}
		//적 턴
		else if (UserInfo.Instance.optionData.skipEnemyBattle || UserInfo.Instance.stageData.autoBattleSystem)
		{
			// In this branch the shortcut applies only when skip-enemy or auto-battle is on and
			// the unit taking its turn is not on the MY team.
			if (BattleScene.Instance && BattleScene.Instance.turnUnit && BattleScene.Instance.turnUnit.GetTeamIndex() != OwnerIndex.MY)
			{
				m_currTime = 1.0f;
			}
		}

		// 연출이 하나도 없으면 바로 끝낸다
		if (this.m_directionList.Count == 0)
		{
			// With no entries, Update returns early on every frame and would never set the flag,
			// so it is set here and IsEnd reports true at once.
			this.m_directionEnd = true;
			this.m_currTime = 0.0f;
		}
	}

	private void ParseInfo(XmlNode node)
	{
		float endTime = 0.0f;
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "EndTime":
					endTime = float.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
					break;
			}
		}
		this.m_endTime = endTime;
	}

	private void ParseEffect(XmlNode node)
	{
		// With skip-enemy on during a turn by a unit not on the MY team, effect nodes add no entry
		// at all, while sound, event and trail nodes are still added.
		if (UserInfo.Instance.optionData.skipEnemyBattle && BattleScene.Instance && 
			BattleScene.Instance.turnUnit && BattleScene.Instance.turnUnit.GetTeamIndex() != OwnerIndex.MY)
		{
			return;
		}

		float value = 0.0f;
		string effectName = string.Empty;
		string attackerEffect = string.Empty;
		string defenderEffect = string.Empty;
		EffectAttachIndex attachIndex = EffectAttachIndex.None;
		Vector3 pos = Vector3.zero;

		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Value":
					value = float.Parse(attr.Value);
					break;
				case "AttachIndex":
					// Enum.Parse throws on a name that EffectAttachIndex does not define, which
					// aborts the rest of SetDirection.
					attachIndex = (EffectAttachIndex)System.Enum.Parse(typeof(EffectAttachIndex), attr.Value);
					break;
				case "EffectName":
					effectName = attr.Value;
					break;
				case "AttackerEffect":
					attackerEffect = attr.Value;
					break;
				case "DefenderEffect":
					defenderEffect = attr.Value;
					break;
				case "PosX":
					pos.x = float.Parse(attr.Value);
					break;
				case "PosY":
					pos.y = float.Parse(attr.Value);
					break;
				case "PosZ":
					pos.z = float.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
					break;
			}
		}

		// An explicit EffectName wins. Otherwise AttackerEffect is preferred over DefenderEffect,
		// and the attach point defaults to that side only while AttachIndex is None. For example,
		// DefenderEffect="Hit" alone gives effect Hit attached to Defender.
		if (effectName == string.Empty)
		{
			if (attackerEffect != string.Empty)
			{
				effectName = attackerEffect;

				if (attachIndex == EffectAttachIndex.None)
				{
					attachIndex = EffectAttachIndex.Attacker;
				}
			}
			else if (defenderEffect != string.Empty)
			{
				effectName = defenderEffect;

				if (attachIndex == EffectAttachIndex.None)
				{
					attachIndex = EffectAttachIndex.Defender;
				}
			}
		}

		EffectDirection effectDirection = new EffectDirection();
		effectDirection.Init(DirectionIndex.Effect, value);

		effectDirection.SetEffectDirection(attachIndex, effectName, pos);

		m_directionList.Add(effectDirection);
	}

	private void ParseSound(XmlNode node)
	{
		float value = 0.0f;
		string soundName = string.Empty;

		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Value":
					value = float.Parse(attr.Value);
					break;
				case "SoundName":
					soundName = attr.Value;
					break;
				default:
					Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
					break;
			}
		}

		SoundDirection soundDirection = new SoundDirection();
		soundDirection.Init(DirectionIndex.Sound, value);

		soundDirection.SetSoundDirection(soundName);

		m_directionList.Add(soundDirection);
	}

	private void ParseEvent(XmlNode node)
	{
		float value = 0.0f;
		string attackerEvent = string.Empty;
		string defenderEvent = string.Empty;

		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Value":
					value = float.Parse(attr.Value);
					break;
				case "AttackerEvent":
					attackerEvent = attr.Value;
					break;
				case "DefenderEvent":
					defenderEvent = attr.Value;
					break;
				default:
					Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
					break;
			}
		}

		EventDirection eventDirection = new EventDirection();
		eventDirection.Init(DirectionIndex.Event, value);

		eventDirection.SetEventDirection(attackerEvent, defenderEvent);

		this.m_directionList.Add(eventDirection);
	}

	private void ParseLTrail(XmlNode node)
	{
		float value = 0.0f;
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.one;
		Quaternion rot = Quaternion.identity;

		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Value":
					value = float.Parse(attr.Value);
					break;
				case "PosX":
					pos.x = float.Parse(attr.Value);
					break;
				case "PosY":
					pos.y = float.Parse(attr.Value);
					break;
				case "PosZ":
					pos.z = float.Parse(attr.Value);
					break;
				case "ScaleX":
					scale.x = float.Parse(attr.Value);
					break;
				case "ScaleY":
					scale.y = float.Parse(attr.Value);
					break;
				case "ScaleZ":
					scale.z = float.Parse(attr.Value);
					break;
				case "RotX":
					// Rotation attributes are written straight into the quaternion's x, y, z and w
					// components, not treated as angles.
					rot.x = float.Parse(attr.Value);
					break;
				case "RotY":
					rot.y = float.Parse(attr.Value);
					break;
				case "RotZ":
					rot.z = float.Parse(attr.Value);
					break;
				case "RotW":
					rot.w = float.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
					break;
			}
		}

		// The pivot GameObject only carries the parsed position, scale and rotation into
		// SetTrailDirection. Unity's Destroy takes effect after the current frame's update, so the
		// pivot still exists during that call.
		var pivot = new GameObject();

		pivot.transform.localPosition = pos;
		pivot.transform.localScale = scale;
		pivot.transform.localRotation = rot;

		TrailDirection trailDirection = new TrailDirection();
		trailDirection.Init(DirectionIndex.LTrail, value);

		trailDirection.SetTrailDirection(true, pivot);

		this.m_directionList.Add(trailDirection);

		UnityEngine.Object.Destroy(pivot);
	}

	private void ParseRTrail(XmlNode node)
	{
		float value = 0.0f;
		Vector3 pos = Vector3.zero;
		Vector3 scale = Vector3.one;
		Quaternion rot = Quaternion.identity;

		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Value":
					value = float.Parse(attr.Value);
					break;
				case "PosX":
					pos.x = float.Parse(attr.Value);
					break;
				case "PosY":
					pos.y = float.Parse(attr.Value);
					break;
				case "PosZ":
					pos.z = float.Parse(attr.Value);
					break;
				case "ScaleX":
					scale.x = float.Parse(attr.Value);
					break;
				case "ScaleY":
					scale.y = float.Parse(attr.Value);
					break;
				case "ScaleZ":
					scale.z = float.Parse(attr.Value);
					break;
				case "RotX":
					rot.x = float.Parse(attr.Value);
					break;
				case "RotY":
					rot.y = float.Parse(attr.Value);
					break;
				case "RotZ":
					rot.z = float.Parse(attr.Value);
					break;
				case "RotW":
					rot.w = float.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
					break;
			}
		}

		var pivot = new GameObject();

		pivot.transform.localPosition = pos;
		pivot.transform.localScale = scale;
		pivot.transform.localRotation = rot;

		TrailDirection trailDirection = new TrailDirection();
		// Differs from ParseLTrail only in the RTrail index and the false passed to
		// SetTrailDirection.
		trailDirection.Init(DirectionIndex.RTrail, value);

		trailDirection.SetTrailDirection(false, pivot);

		this.m_directionList.Add(trailDirection);

		UnityEngine.Object.Destroy(pivot);
	}

	#endregion
}
