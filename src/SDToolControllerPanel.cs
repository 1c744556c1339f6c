/*
 * Edits and plays a skill's timed directions in a tool scene. Each direction is a DirectionBasic
 * paired with a DirectionInfo marker slider; m_directionList holds the pairs and is re-sorted by
 * time value after every add. ParserDirection reads an XML asset from Resources, clears the list
 * and rebuilds it through the Add methods, while SaveDirection writes the list back to the
 * matching file under Assets/Resources. PlayButton starts playback, Update advances the shared
 * timeline slider m_effectSlider from 0 toward 1 over m_endTime seconds and feeds each started
 * direction the current value, and ResetController puts directions, hands and characters back.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;


public class SDToolControllerPanel : FFMonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the panel that woke last; markers reach the panel through Instance to delete
	/// or edit themselves.
	/// </summary>
	private static SDToolControllerPanel		instance;
	public static SDToolControllerPanel Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Timeline length in seconds; a slider value of 1 maps to this time. It must be positive,
	/// since ProcessPlay divides by it.
	/// </summary>
	public float	m_endTime = 1.0f;
	/// <summary>
	/// Seconds shown in m_sliderLabel, derived in SliderChange and zeroed by ResetController.
	/// </summary>
	float			m_currTime;

	/// <summary>
	/// Main timeline slider: its 0 to 1 value is the playback position, the standard slider of
	/// every marker, and the parent of effect markers.
	/// </summary>
	public UISlider			m_effectSlider;
	public UISlider			m_eventSlider;
	public UISlider			m_lTrailSlider;
	public UISlider			m_rTrailSlider;
	public UISlider			m_cameraSlider;
	public UISlider			m_soundSlider;

	public UILabel			m_sliderLabel;
	public UIInput			m_endTimeInput;

	public CustomButton		m_playButton;
	/// <summary>
	/// True while playback runs; ProcessPlay returns at once while it is false.
	/// </summary>
	public bool				m_play;

	public SDToolEffectPanel		m_effectSettingPanel;
	public SDToolSoundPanel			m_soundSettingPanel;
	public SDToolEventPanel			m_eventSettingPanel;
	
	/// <summary>
	/// Kept in ascending order of each direction's time value by ListSort, so saving writes entries
	/// in time order.
	/// </summary>
	public List<DirectionInfo>		m_directionList = new List<DirectionInfo>();
	/// <summary>
	/// Scratch list used only inside ListSort and left empty between calls.
	/// </summary>
	List<DirectionInfo>				m_sortList = new List<DirectionInfo>();

	override public void Awake()
	{
		base.Awake();
		
		instance = this;

		UIEventListener uIEventListner = UIEventListener.Get(m_effectSlider.thumb.gameObject); 
		uIEventListner.onPress += OnPressThumb;
	}
	
	public void Update () 
	{
		ProcessPlay();
	}
	
	/// <summary>
	/// Replaces the current directions with those in the named asset; the path has no extension
	/// because Resources.Load takes none. Existing markers are released only after the asset is
	/// found, so a missing file leaves the current list as it was.
	/// </summary>
	public void	ParserDirection(string fileName)
	{
		string xmlPath = "GameData/Skill/SkillDirection/" + fileName;
		
		TextAsset textAsset = Resources.Load(xmlPath) as TextAsset;
		
		if (textAsset == null)
		{
			Debug.Log(string.Format("{0}.xml file is null!!", xmlPath));
			return;
		}
		
		for (int i = 0; i < m_directionList.Count; i++)		// 기존의 데이타를 날린다.
		{
			m_directionList[i]._basic.Release();
			
			Object.Destroy(m_directionList[i].gameObject);
		}
		
		m_directionList.Clear();
		
		XmlDocument xmlDocument = new XmlDocument();
		// The text must be well-formed XML with a ROOT element; otherwise LoadXml throws or
		// rootNode is null when the loop reads it.
		xmlDocument.LoadXml(textAsset.text);
		
		XmlNode		rootNode = xmlDocument.SelectSingleNode("ROOT");
		
		for (int i = 0; i < rootNode.ChildNodes.Count; i++)
		{
			XmlNode childNode = rootNode.ChildNodes[i];
			
			// Children are dispatched by element name, and each Parse method ends in an Add call
			// that re-sorts the list, so entries may appear in any order in the file. Unknown
			// names are logged and skipped.
			switch (childNode.Name)
			{
			case "Info" :
				ParseInfo(childNode);
				break;
				
			case "Effect" :
				ParseEffect(childNode);
				break;
				
			case "Sound" :
				ParseSound(childNode);
				break;
				
			case "Event" :
				ParseEvent(childNode);
				break;
				
			case "LTrail" :
				ParseLTrail(childNode);
				break;
				
			case "RTrail" :
				ParseRTrail(childNode);
				break;
				
			default :
				Debug.Log(string.Format("알수없는 Direction!{0}", childNode.Name));
				break;
			}
		}
	}
	
	void	ParseInfo(XmlNode node)
	{
		// Without an EndTime attribute, m_endTime becomes 0.
		float endTime = 0f;
		
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
			case "EndTime":
				endTime = float.Parse(attr.Value);
				break;
				
			default :
				Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
				break;
			}
		}
		
		m_endTime = endTime;
		// Mirrors the loaded length into the input field so SetEndTime reads back the same value.
		m_endTimeInput.value = string.Format("{0}", m_endTime);
	}
	
	void	ParseEffect(XmlNode node)
	{
		float				value = 0f;
		string				effectName = string.Empty; 
		string				attackerEffectName = string.Empty; 
		string				defenderEffectName = string.Empty; 
		// None means no AttachIndex attribute was seen, which the fallback below relies on.
		EffectAttachIndex	attachIndex = EffectAttachIndex.None;
		Vector3				localPos = Vector3.zero;
		
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
			case "Value":
				value = float.Parse(attr.Value);
				break;
				
			case "AttachIndex":
				attachIndex = (EffectAttachIndex)System.Enum.Parse(typeof(EffectAttachIndex), attr.Value);
				break;

			case "EffectName":
				effectName = attr.Value;
				break;
				
			case "AttackerEffect":
				attackerEffectName = attr.Value;
				break;
				
			case "DefenderEffect":
				defenderEffectName = attr.Value;
				break;
				
			case "PosX":
				localPos.x = float.Parse(attr.Value);
				break;
				
			case "PosY":
				localPos.y = float.Parse(attr.Value);
				break;
				
			case "PosZ":
				localPos.z = float.Parse(attr.Value);
				break;
				
			default :
				Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
				break;
			}
		}
		
		// 예전 버젼 호환성
		if (effectName == string.Empty)
		{
			// Without EffectName, AttackerEffect is used, else DefenderEffect, each taking the
			// matching attach target unless AttachIndex was given. For example, AttackerEffect="X"
			// alone yields effect X attached to Attacker. SaveDirection writes only EffectName and
			// AttachIndex, so a saved file no longer takes this path.
			if (attackerEffectName != string.Empty)
			{
				effectName = attackerEffectName;
				if (attachIndex == EffectAttachIndex.None)
					attachIndex = EffectAttachIndex.Attacker;
			}
			else if (defenderEffectName != string.Empty)
			{
				effectName = defenderEffectName;
				if (attachIndex == EffectAttachIndex.None)
					attachIndex = EffectAttachIndex.Defender;
			}
		}
		
		// If no name attribute was present, effectName stays empty and the direction is still
		// added.
		AddEffectDirection(attachIndex, effectName, localPos, value);
	}
	
	void	ParseSound(XmlNode node)
	{
		float		value = 0f;
		string		soundName = string.Empty; 
		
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
				
			default :
				Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
				break;
			}
		}
		
		// The sound name defaults to empty and the time to 0 when their attributes are missing.
		AddSoundDirection(soundName, value);
	}
	
	void	ParseEvent(XmlNode node)
	{
		float		value = 0f;
		string		attackerEventName = string.Empty; 
		string		defenderEventName = string.Empty; 

		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
			case "Value":
				value = float.Parse(attr.Value);
				break;

			case "AttackerEvent":
				attackerEventName = attr.Value;
				break;
				
			case "DefenderEvent":
				defenderEventName = attr.Value;
				break;
				
			default :
				Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
				break;
			}
		}
		
		AddEventDirection(attackerEventName, defenderEventName, value);
	}
	
	void	ParseLTrail(XmlNode node)
	{
		float		value = 0f;
		Vector3		localPos = Vector3.zero;
		Vector3		localScale = Vector3.one;
		// Rotation components are read one by one into an identity quaternion, so an omitted RotW
		// stays 1 and an omitted X, Y or Z stays 0; the values are used as stored, without
		// normalizing.
		Quaternion	localRot = Quaternion.identity;
		
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
			case "Value":
				value = float.Parse(attr.Value);
				break;
				
			case "PosX":
				localPos.x = float.Parse(attr.Value);
				break;
				
			case "PosY":
				localPos.y = float.Parse(attr.Value);
				break;
				
			case "PosZ":
				localPos.z = float.Parse(attr.Value);
				break;
				
			case "ScaleX":
				localScale.x = float.Parse(attr.Value);
				break;
				
			case "ScaleY":
				localScale.y = float.Parse(attr.Value);
				break;
				
			case "ScaleZ":
				localScale.z = float.Parse(attr.Value);
				break;
				
			case "RotX":
				localRot.x = float.Parse(attr.Value);
				break;
				
			case "RotY":
				localRot.y = float.Parse(attr.Value);
				break;
				
			case "RotZ":
				localRot.z = float.Parse(attr.Value);
				break;
				
			case "RotW":
				localRot.w = float.Parse(attr.Value);
				break;
				
			default :
				Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
				break;
			}
		}
		
		// A temporary parentless GameObject carries the parsed position, scale and rotation into
		// AddTrail, which takes a transform source rather than separate values.
		GameObject targetObject = new GameObject();
		targetObject.transform.localPosition = localPos;
		targetObject.transform.localScale = localScale;
		targetObject.transform.localRotation = localRot;
		
		AddTrail(true, targetObject, value);
		
		// Object.Destroy takes effect at the end of the current frame, after AddTrail has
		// returned.
		Object.Destroy(targetObject);
	}
	
	/// <summary>
	/// Same as ParseLTrail except that AddTrail receives false, selecting the right-hand row slider
	/// and the RTrail index.
	/// </summary>
	void	ParseRTrail(XmlNode node)
	{
		float		value = 0f;
		Vector3		localPos = Vector3.zero;
		Vector3		localScale = Vector3.one;
		Quaternion	localRot = Quaternion.identity;
		
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
			case "Value":
				value = float.Parse(attr.Value);
				break;
				
			case "PosX":
				localPos.x = float.Parse(attr.Value);
				break;
				
			case "PosY":
				localPos.y = float.Parse(attr.Value);
				break;
				
			case "PosZ":
				localPos.z = float.Parse(attr.Value);
				break;
				
			case "ScaleX":
				localScale.x = float.Parse(attr.Value);
				break;
				
			case "ScaleY":
				localScale.y = float.Parse(attr.Value);
				break;
				
			case "ScaleZ":
				localScale.z = float.Parse(attr.Value);
				break;
				
			case "RotX":
				localRot.x = float.Parse(attr.Value);
				break;
				
			case "RotY":
				localRot.y = float.Parse(attr.Value);
				break;
				
			case "RotZ":
				localRot.z = float.Parse(attr.Value);
				break;
				
			case "RotW":
				localRot.w = float.Parse(attr.Value);
				break;
				
			default :
				Debug.Log(string.Format("알수 없는 attr{0}", attr.Name));
				break;
			}
		}

		GameObject targetObject = new GameObject();
		targetObject.transform.localPosition = localPos;
		targetObject.transform.localScale = localScale;
		targetObject.transform.localRotation = localRot;
		
		AddTrail(false, targetObject, value);
		
		Object.Destroy(targetObject);
	}

	/// <summary>
	/// Rewrites the XML asset from m_directionList. The asset must already exist in Resources,
	/// because its document is loaded first and its ROOT element reused. The result is saved to the
	/// matching file under Assets/Resources, a path relative to the working directory.
	/// </summary>
	public void	SaveDirection(string fileName)
	{
		string xmlPath = "GameData/Skill/SkillDirection/" + fileName;
		
		TextAsset textAsset = Resources.Load(xmlPath) as TextAsset;
		
		if (textAsset == null)
		{
			Debug.Log(string.Format("{0}.xml file is null!!", xmlPath));
			return;
		}

		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text);
		
		XmlNode		rootNode = xmlDocument.SelectSingleNode("ROOT");
		
		// RemoveAll drops every child and attribute of ROOT, so the file is rebuilt entirely from
		// the list, with Info first.
		rootNode.RemoveAll();

		XmlElement infoNode = xmlDocument.CreateElement("Info");
		// Numbers are written with string.Format and read back with float.Parse, both using the
		// current culture.
		infoNode.SetAttribute("EndTime", string.Format("{0}", m_endTime));
		rootNode.AppendChild(infoNode);
		
		for (int i = 0; i < m_directionList.Count; i++)
		{
			DirectionInfo 	directionInfo = m_directionList[i];
			DirectionBasic	basic = directionInfo._basic;
			
			// Each element carries the attributes its Parse method reads. A direction whose index
			// matches no case is not written.
			switch (basic.GetDirectionIndex())
			{
			case DirectionIndex.Effect :
				{
					EffectDirection	effect = (EffectDirection)basic;
					
					XmlElement effectNode = xmlDocument.CreateElement("Effect");
					effectNode.SetAttribute("Value", string.Format("{0}", effect.GetValue()));
					effectNode.SetAttribute("AttachIndex", string.Format("{0}", effect.m_attachIndex));
					effectNode.SetAttribute("EffectName", effect.m_effectName);
					// The position comes from the effect's position object, so edits made to that
					// object are saved.
					effectNode.SetAttribute("PosX", string.Format("{0}", effect.m_effectPosObject.transform.localPosition.x));
					effectNode.SetAttribute("PosY", string.Format("{0}", effect.m_effectPosObject.transform.localPosition.y));
					effectNode.SetAttribute("PosZ", string.Format("{0}", effect.m_effectPosObject.transform.localPosition.z));

					rootNode.AppendChild(effectNode);
				}
				break;

			case DirectionIndex.Event :
				{
					EventDirection	ev = (EventDirection)basic;

					XmlElement eventNode = xmlDocument.CreateElement("Event");
					eventNode.SetAttribute("Value", string.Format("{0}", ev.GetValue()));
					eventNode.SetAttribute("AttackerEvent", ev.m_attackerEventName);
					eventNode.SetAttribute("DefenderEvent", ev.m_defenderEventName);

					rootNode.AppendChild(eventNode);
				}
				break;

			case DirectionIndex.LTrail :
				{
					TrailDirection	trail = (TrailDirection)basic;

					XmlElement lTrailNode = xmlDocument.CreateElement("LTrail");
					lTrailNode.SetAttribute("Value", string.Format("{0}", trail.GetValue()));
					// Trail transforms are read from the trail's target object, matching the
					// attributes ParseLTrail and ParseRTrail read back.
					lTrailNode.SetAttribute("PosX", string.Format("{0}", trail.m_targetObject.transform.localPosition.x));
					lTrailNode.SetAttribute("PosY", string.Format("{0}", trail.m_targetObject.transform.localPosition.y));
					lTrailNode.SetAttribute("PosZ", string.Format("{0}", trail.m_targetObject.transform.localPosition.z));
					lTrailNode.SetAttribute("ScaleX", string.Format("{0}", trail.m_targetObject.transform.localScale.x));
					lTrailNode.SetAttribute("ScaleY", string.Format("{0}", trail.m_targetObject.transform.localScale.y));
					lTrailNode.SetAttribute("ScaleZ", string.Format("{0}", trail.m_targetObject.transform.localScale.z));
					lTrailNode.SetAttribute("RotX", string.Format("{0}", trail.m_targetObject.transform.localRotation.x));
					lTrailNode.SetAttribute("RotY", string.Format("{0}", trail.m_targetObject.transform.localRotation.y));
					lTrailNode.SetAttribute("RotZ", string.Format("{0}", trail.m_targetObject.transform.localRotation.z));
					lTrailNode.SetAttribute("RotW", string.Format("{0}", trail.m_targetObject.transform.localRotation.w));

					rootNode.AppendChild(lTrailNode);
				}
				break;

			case DirectionIndex.RTrail :
				{
					TrailDirection	trail = (TrailDirection)basic;

					XmlElement rTrailNode = xmlDocument.CreateElement("RTrail");
					rTrailNode.SetAttribute("Value", string.Format("{0}", trail.GetValue()));
					rTrailNode.SetAttribute("PosX", string.Format("{0}", trail.m_targetObject.transform.localPosition.x));
					rTrailNode.SetAttribute("PosY", string.Format("{0}", trail.m_targetObject.transform.localPosition.y));
					rTrailNode.SetAttribute("PosZ", string.Format("{0}", trail.m_targetObject.transform.localPosition.z));
					rTrailNode.SetAttribute("ScaleX", string.Format("{0}", trail.m_targetObject.transform.localScale.x));
					rTrailNode.SetAttribute("ScaleY", string.Format("{0}", trail.m_targetObject.transform.localScale.y));
					rTrailNode.SetAttribute("ScaleZ", string.Format("{0}", trail.m_targetObject.transform.localScale.z));
					rTrailNode.SetAttribute("RotX", string.Format("{0}", trail.m_targetObject.transform.localRotation.x));
					rTrailNode.SetAttribute("RotY", string.Format("{0}", trail.m_targetObject.transform.localRotation.y));
					rTrailNode.SetAttribute("RotZ", string.Format("{0}", trail.m_targetObject.transform.localRotation.z));
					rTrailNode.SetAttribute("RotW", string.Format("{0}", trail.m_targetObject.transform.localRotation.w));

					rootNode.AppendChild(rTrailNode);
				}
				break;
				
			case DirectionIndex.Sound :
				{
					SoundDirection	sound = (SoundDirection)basic;

					XmlElement soundNode = xmlDocument.CreateElement("Sound");
					soundNode.SetAttribute("Value", string.Format("{0}", sound.GetValue()));
					soundNode.SetAttribute("SoundName", sound.m_soundName);

					rootNode.AppendChild(soundNode);
				}
				break;
			}
		}
		
		xmlDocument.Save("Assets/Resources/" + xmlPath + ".xml");
	}

	/// <summary>
	/// Converts the slider position to seconds for the label: a value of 0.25 with m_endTime 2
	/// gives 0.5, shown as "0.50".
	/// </summary>
	public void SliderChange()
	{
		m_currTime = m_effectSlider.value * m_endTime;
		m_sliderLabel.text = string.Format("{0:f2}", m_currTime);
	}

	public void SetEndTime()
	{
		// float.Parse throws FormatException on text that is not a number, leaving m_endTime
		// unchanged.
		m_endTime = float.Parse(m_endTimeInput.value);
	}

	/// <summary>
	/// Toggles playback. Both characters must be set and at least one direction must exist;
	/// otherwise it logs and returns without toggling. ResetController runs before the toggle, so
	/// both starting and stopping begin from time 0.
	/// </summary>
	public void PlayButton()
	{
		if (SDToolScene.Instance.m_attacker == null || SDToolScene.Instance.m_defender == null)
		{
			Debug.Log("Attacker와 Defender를 설정 하세요.");
			return;
		}

		if (m_directionList.Count == 0)
		{
			Debug.Log("Event가 하나도 없습니다.");
			return;
		}

		ResetController();

		m_play = !m_play;

		if (m_play == true)
		{
			m_playButton.m_text.SetText("Stop");

			for (int i = 0; i < m_directionList.Count; i++)
			{
				DirectionInfo directionInfo = m_directionList[i];
				
				// Every direction gets DirectionStart at once; each then acts only when
				// ProcessPlay finds it started at the current value.
				directionInfo._basic.DirectionStart();
			}
		}
		else
		{
			m_playButton.m_text.SetText("Play");

			ResetController();
		}
	}

	/// <summary>
	/// Advances playback by one frame. The slider value is both position and state: it is read,
	/// used for every direction, then raised by deltaTime / m_endTime and written back. With
	/// m_endTime 2 and a 0.016 s frame, the step is 0.008, so 1.0 is reached after 125 frames.
	/// </summary>
	void ProcessPlay()
	{
		if (m_play == false)
			return;
				
		float currValue = m_effectSlider.value;

		// Past the end, playback stops only when every direction reports IsEnd; until then,
		// directions keep being processed.
		if (currValue >= 1.0f)
		{
			bool isEnd = true;
			
			for (int i = 0; i < m_directionList.Count; i++)
			{
				DirectionInfo directionInfo = m_directionList[i];
				
				if (directionInfo._basic.IsEnd() == false)
				{
					isEnd = false;
					break;
				}
			}

			if (isEnd == true)
			{
				// PlayButton flips m_play from true to false here, which stops playback and sets
				// the button label back to Play.
				ResetController();
				PlayButton();
				return;
			}
		}
		
		for (int i = 0; i < m_directionList.Count; i++)
		{
			DirectionInfo directionInfo = m_directionList[i];
			
			// Directions are processed in sorted order, each only once IsStart accepts the current
			// value.
			if (directionInfo._basic.IsStart(currValue) == true)
			{
				directionInfo._basic.ProcessPlay(currValue);
			}
		}

		currValue += Time.deltaTime * (1.0f / m_endTime);

		m_effectSlider.value = currValue;
	}

	// EffectDirection

	void	AddEffect()
	{
		m_effectSettingPanel.ShowPanel(true);
	}

	void	EndEffect()
	{
		m_effectSettingPanel.ShowPanel(false);
	}

	/// <summary>
	/// Clones a marker slider, places it at value, attaches a new EffectDirection and re-sorts.
	/// Effect markers use m_effectSlider both as time reference and as parent.
	/// </summary>
	public void AddEffectDirection(EffectAttachIndex index, string effectName, Vector3 localPos, float value)
	{
		GameObject obj = ResourceManager.Instance.ClonePrefab("EventSlider");

		DirectionInfo	directionInfo = obj.GetComponent<DirectionInfo>();

		directionInfo.Init(m_effectSlider, m_effectSlider, value);

		EffectDirection	effect = new EffectDirection();
		effect.Init(DirectionIndex.Effect, value);
		effect.SetEffectDirection(index, effectName, localPos);

		// _basic is assigned after Init. Init sets the slider value before registering onChange,
		// so no change callback reaches the still-unset _basic.
		directionInfo._basic = effect;

		m_directionList.Add(directionInfo);

		ListSort();
	}

	// EventDirection

	void	AddEvent()
	{
		m_eventSettingPanel.ShowPanel(true);
	}

	void	EndEvent()
	{
		m_eventSettingPanel.ShowPanel(false);
	}

	/// <summary>
	/// Same pattern as AddEffectDirection, with the marker parented to m_eventSlider while still
	/// driving m_effectSlider.
	/// </summary>
	public void AddEventDirection(string attackerEvent, string defenderEvent, float value)
	{
		GameObject obj = ResourceManager.Instance.ClonePrefab("EventSlider");
		DirectionInfo	directionInfo = obj.GetComponent<DirectionInfo>();
		directionInfo.Init(m_effectSlider, m_eventSlider, value);

		EventDirection	eventDirection = new EventDirection();
		eventDirection.Init(DirectionIndex.Event, value);
		eventDirection.SetEventDirection(attackerEvent, defenderEvent);

		directionInfo._basic = eventDirection;

		m_directionList.Add(directionInfo);

		ListSort();
	}

	// CameraDirection

	void	AddCamera()
	{
	}
	
	// TrailDirection
	
	void	AddLTrail()
	{
		// Adds a left trail on the attacker's left hand at the timeline's current position; an
		// attacker must be set.
		AddTrail(true, SDToolScene.Instance.m_attacker.m_lHand, Instance.m_effectSlider.value);
	}
	
	void	AddRTrail()
	{
		AddTrail(false, SDToolScene.Instance.m_attacker.m_rHand, Instance.m_effectSlider.value);
	}
	
	/// <summary>
	/// Picks the row slider and direction index from lHand, then builds the marker like the other
	/// Add methods. targetObject supplies the transform the trail uses: a hand for interactive
	/// adds, a temporary object when parsing.
	/// </summary>
	void	AddTrail(bool lHand, GameObject targetObject, float value)
	{
		UISlider			slider = null;
		DirectionIndex		index = DirectionIndex.None;
		
		if (lHand == true)
		{
			slider = m_lTrailSlider;
			index = DirectionIndex.LTrail;
		}
		else
		{
			slider = m_rTrailSlider;
			index = DirectionIndex.RTrail;
		}
		
		GameObject obj = ResourceManager.Instance.ClonePrefab("EventSlider");

		DirectionInfo	directionInfo = obj.GetComponent<DirectionInfo>();
		directionInfo.Init(m_effectSlider, slider, value);
		
		TrailDirection	trailDirection = new TrailDirection();
		trailDirection.Init(index, value);
		trailDirection.SetTrailDirection(lHand, targetObject);
		
		directionInfo._basic = trailDirection;
		
		m_directionList.Add(directionInfo);

		ListSort();
	}
	
	// SoundDirection

	void	AddSound()
	{
		m_soundSettingPanel.ShowPanel(true);
	}

	void	EndSound()
	{
		m_soundSettingPanel.ShowPanel(false);
	}
	
	public void AddSoundDirection(string soundName, float value)
	{
		GameObject obj = ResourceManager.Instance.ClonePrefab("EventSlider");
		DirectionInfo	directionInfo = obj.GetComponent<DirectionInfo>();
		directionInfo.Init(m_effectSlider, m_soundSlider, value);
		
		SoundDirection	soundDirection = new SoundDirection();
		soundDirection.Init(DirectionIndex.Sound, value);
		soundDirection.SetSoundDirection(soundName);
		
		directionInfo._basic = soundDirection;
		
		m_directionList.Add(directionInfo);

		ListSort();
	}
	
	// 리셋
	
	public void	Reset()
	{
		for (int i = 0; i < m_directionList.Count; i++)
		{
			DirectionInfo directionInfo = m_directionList[i];
			
			directionInfo._basic.Release();

			Destroy(directionInfo.gameObject);
		}
		
		m_directionList.Clear();
	}

	/// <summary>
	/// Ends every direction, restores both hands to identity local transforms, moves attacker and
	/// defender back onto their current tiles' positions, and rewinds the timeline to 0. Both
	/// characters must be set.
	/// </summary>
	void	ResetController()
	{
		for (int i = 0; i < m_directionList.Count; i++)
		{
			DirectionInfo directionInfo = m_directionList[i];

			directionInfo._basic.DirectionEnd();
		}
       
        ResetTrail();

		SDToolScene.Instance.m_attacker.pos = SDToolScene.Instance.m_attacker.GetCurrTile().pos;
		SDToolScene.Instance.m_defender.pos = SDToolScene.Instance.m_defender.GetCurrTile().pos;

		m_effectSlider.value = 0f;
		m_currTime = 0f;
	}

	void	ResetTrail()
	{
        SDToolScene.Instance.m_attacker.m_lHand.transform.localScale = Vector3.one;
        SDToolScene.Instance.m_attacker.m_lHand.transform.localRotation = Quaternion.identity;
        SDToolScene.Instance.m_attacker.m_lHand.transform.localPosition = Vector3.zero;

        SDToolScene.Instance.m_attacker.m_rHand.transform.localScale = Vector3.one;
        SDToolScene.Instance.m_attacker.m_rHand.transform.localRotation = Quaternion.identity;
        SDToolScene.Instance.m_attacker.m_rHand.transform.localPosition = Vector3.zero;
    }

	/// <summary>
	/// Removes the first marker whose GameObject matches; removing one entry keeps the rest in
	/// sorted order.
	/// </summary>
	public void DeleteEvent(GameObject gameObject)
	{
		for (int i = 0; i < m_directionList.Count; i++)
		{
			DirectionInfo	directionInfo = m_directionList[i];
		
			if (directionInfo.gameObject == gameObject)
			{
				Destroy(directionInfo.gameObject);
				m_directionList.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Forwards a right-click on a marker to its direction's EditDirection.
	/// </summary>
	public void	EditEvent(GameObject gameObject)
	{
		for (int i = 0; i < m_directionList.Count; i++)
		{
			DirectionInfo	directionInfo = m_directionList[i];

			if (directionInfo.gameObject == gameObject)
			{
				directionInfo._basic.EditDirection();
				break;
			}
		}
	}

	public void OnPressThumb(GameObject thumb, bool pressed)
	{
		if (pressed == true)
		{
		}
	}

	/// <summary>
	/// Selection sort by GetValue: each pass moves the smallest remaining entry to m_sortList, then
	/// all entries are appended back in order. Strict &gt; keeps the first of equal values, so ties
	/// keep their previous order. For values 0.5, 0.2, 0.5, the result is 0.2, then the first 0.5,
	/// then the second. Cost grows with the square of the count.
	/// </summary>
	public void ListSort()
	{
		m_sortList.Clear();

		while (true)
		{
			if (m_directionList.Count == 0)
				break;

			DirectionInfo	min = null;

			for (int j = 0; j < m_directionList.Count; j++)
			{
				if (min == null)
				{
					min = m_directionList[j];
					continue;
				}

				DirectionInfo	direction = m_directionList[j];

				if (min._basic.GetValue() > direction._basic.GetValue())
				{
					min = direction;
				}
			}

			m_sortList.Add(min);
			m_directionList.Remove(min);
		}

		for (int j = 0; j < m_sortList.Count; j++)
		{
			m_directionList.Add(m_sortList[j]);
		}

		m_sortList.Clear();
	}
}
