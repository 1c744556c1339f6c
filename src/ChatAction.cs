/*
 * Plays a scripted conversation made of dialogue lines, screen effects and background changes,
 * shown one at a time through the TalkDialog panel. ParseAction turns each XML child node into one
 * entry, in document order. StartAction either completes at once, during auto battle or auto test,
 * or opens the panel and shows entry 0 through NextList. Each entry moves on through InfoComplete.
 * Background images call it directly, while talk and effect entries call it from the EndTalkDialog
 * or EndChatEffect messages. Past the last entry the panel closes, and m_completeChatAction makes
 * UpdateFrame wait for the hide effect before completing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class ChatAction : QuestAction
{
	public enum ChatKindIndex
	{
		None,
		Chat,
		Effect,
		BackImage,
		SelectButton,
	}

	/// <summary>
	/// Base entry type. NextList reads _index to decide which subclass to cast to. A plain InfoList
	/// is used only for BackImage entries, and _backImage is read only for them.
	/// </summary>
	public class InfoList
	{
		public ChatKindIndex _index;
		public string _soundName;
		
		public string _backImage;
	}
	
	public class EffectInfo : InfoList
	{
		public bool _whiteIn;
		public bool _blackIn;
		public bool _whiteOut;
		public bool _blackOut;
		public bool _shake;
		
		/// <summary>
		/// Passed as the first argument of TalkDialog.SetEffect.
		/// </summary>
		public float _Time;
	}

	public class TalkInfo : InfoList
	{
		public DialogInfo _dialogInfo;
	}

	/// <summary>
	/// Position in m_infoList of the entry now on screen. StartAction resets it to 0.
	/// </summary>
	int m_currIndex;
	
	/// <summary>
	/// Set once the list has run out; UpdateFrame does nothing until it is true.
	/// </summary>
	bool m_completeChatAction;
	
	List<InfoList> m_infoList = new List<InfoList>();
	public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
	{
		foreach(XmlNode chNode in node.ChildNodes)
		{
			// Reset for every child so a Sound from one Effect node is not carried into the next.
			// Only Effect nodes read a Sound attribute.
			string soundName = string.Empty;
			
			switch(chNode.Name){
			case "Talk":
				{
					string imageName = string.Empty;
					string name = string.Empty;
					string explain = string.Empty;
					
					foreach(XmlAttribute attr in chNode.Attributes)
					{
						switch(attr.Name){
						case "ImageName":
							imageName = attr.Value;
							break;
						case "Name":
							// Name is resolved through ScriptManager.GetText, while Explain is
							// stored as the raw attribute text.
							name = ScriptManager.Instance.GetText(attr.Value, false);
							break;
						case "Explain":
							explain = attr.Value;
							break;
						default:
							Debug.Log(string.Format("Invalid Parse Chat Error! QuestName={0} Name={1}", questBase.questName, attr.Name));
							break;
						}
					}
					
					// QuestParser.numChat is a shared counter bumped once per Talk node, so parse
					// order picks each line's script. If it held 2 before this node, the key
					// becomes "questIndexName_3".
					QuestParser.numChat++;
					QuestChatScript chatScript = ScriptManager.Instance.GetQuestChatScript(string.Format("{0}_{1}", questBase.questIndexName, QuestParser.numChat));
					
					AddChat(chatScript, imageName, name, explain);
				}
				break;
			case "Effect":
				{
					bool whiteIn = false;
					bool whiteOut = false;
					bool blackIn = false;
					bool blackOut = false;
					float time = 0f;
					
					foreach(XmlAttribute attr in chNode.Attributes)
					{
						switch(attr.Name){
						case "Index":
							// An Index value other than these four leaves every flag false. XML
							// allows only one Index attribute per element, so at most one flag is
							// set.
							switch(attr.Value){
							case "WhiteIn":
								whiteIn = true;
								break;
							case "WhiteOut":
								whiteOut = true;
								break;
							case "BlackIn":
								blackIn = true;
								break;
							case "BlackOut":
								blackOut = true;
								break;
							}
							break;
						case "Time":
							// float.Parse throws on text that is not a number, which stops the
							// whole parse.
							time = float.Parse(attr.Value);
							break;
						case "Sound":
							soundName = attr.Value;
							break;
						default:
							Debug.Log(string.Format("Invalid Parse Effect Error! {0}" , attr.Name));
							break;
						}
					}
					
					AddEffect(time, whiteIn, whiteOut, blackIn, blackOut, soundName);
				}
				break;
			case "BackImage":
				{
					string imageName = string.Empty;
					foreach(XmlAttribute attr in chNode.Attributes)
					{
						switch(attr.Name){
						case "ImageName":
							imageName = attr.Value;
							break;
						default:
							Debug.Log(string.Format("Invalid Parse Effect Error! {0}" , attr.Name));
							break;
						}
					}
					
					AddBackImage(imageName);
				}
				break;
			default:
				Debug.Log(string.Format("Invalid Action={0} Name={1}", chNode.Name, questBase.questName));
				break;
			}
		}
	}
	public override void UpdateFrame()
	{
		if(m_completeChatAction == false) return;
		// Completion waits until TalkDialog reports its hide effect is done. Clearing the flag
		// keeps CompleteAction from being called again on later frames.
		if(TalkDialog.Instance.IsCompleteHideEffect() == true)
		{
			CompleteAction();
			m_completeChatAction = false;
		}
	}

	public override void StartAction()
	{
		// In auto battle, or whenever an AutoTestManager exists, the whole conversation is skipped
		// without opening the panel.
		if(BattleScene.Instance && BattleScene.Instance.IsAutoBattle() == true)
		{
			CompleteAction();
		}
		else if (AutoTestManager.Instance)
		{
			CompleteAction();
		}
		else
		{
			TalkDialog.Instance.OpenPanel();
			// Cleared so a restarted action does not complete on its first UpdateFrame.
			m_completeChatAction = false;
			
			m_currIndex = 0;
			
			NextList();
		}
	}
	
	/// <summary>
	/// Talk and Effect entries stay on screen until their end message arrives. A BackImage entry
	/// calls InfoComplete at once, which calls back into NextList, so a run of background changes
	/// is applied in one call chain.
	/// </summary>
	public void NextList()
	{
		InfoList infoList = m_infoList[m_currIndex];
		
		if(infoList._index == ChatKindIndex.Chat)
		{
			TalkInfo talkInfo = infoList as TalkInfo;
			TalkDialog.Instance.SetDialogInfo(talkInfo._dialogInfo);
		}
		else if(infoList._index == ChatKindIndex.Effect)
		{
			EffectInfo effectInfo = infoList as EffectInfo;
			TalkDialog.Instance.SetEffect(effectInfo._Time, effectInfo._whiteIn, effectInfo._whiteOut, effectInfo._blackIn, effectInfo._blackOut);
		}
		else if(infoList._index == ChatKindIndex.BackImage)
		{
			TalkDialog.Instance.SetBackImaage(infoList._backImage);
			InfoComplete();
		}
		
		if(infoList._soundName != string.Empty)
		{
			SoundManager.Instance.PlayActionSound(infoList._soundName);
		}
	}
	
	public void AddChat(QuestChatScript chatScript, string imageName, string name, string explain)
	{
		TalkInfo info = new TalkInfo();
		info._index = ChatKindIndex.Chat;
		// A talk entry's sound comes from its chat script, not from the XML.
		info._soundName = chatScript._soundName;
		info._dialogInfo = new DialogInfo();
		// Reset runs before the fields are filled, so any DialogInfo fields not set here keep
		// Reset's values.
		info._dialogInfo.Reset();
		info._dialogInfo._chatScript = chatScript;
		info._dialogInfo.m_imageName = imageName;
		info._dialogInfo.m_name = name;
		info._dialogInfo.m_explain = explain;
		
		m_infoList.Add(info);
	}
	
	public void AddEffect(float time, bool whiteIn, bool whiteOut, bool blackIn, bool blackOut, string soundName)
	{
		EffectInfo info = new EffectInfo();
		
		info._index = ChatKindIndex.Effect;
		info._soundName = soundName;
		info._whiteIn = whiteIn;
		info._whiteOut = whiteOut;
		info._blackIn = blackIn;
		info._blackOut = blackOut;
		info._Time = time;
		
		m_infoList.Add(info);
	}

	public void AddBackImage(string imageName)
	{
		InfoList info = new InfoList();
		
		info._index = ChatKindIndex.BackImage;
		info._backImage = imageName;
		
		m_infoList.Add(info);
	}

	/// <summary>
	/// Moves to the next entry, or ends the chat once the index reaches Count. With 3 entries, the
	/// third completion moves the index to 3, which closes the panel instead of calling NextList.
	/// </summary>
	public void InfoComplete()
	{
		m_currIndex++;
		if(m_currIndex >= m_infoList.Count)
		{
			m_completeChatAction = true;
			
			TalkDialog.Instance.ClosePanel();
			return;
		}
	
		NextList();
	}
	
	public override bool IsChatAction()
	{
		return true;
	}
	
	public override string GetDetailExplain()
	{
		return string.Format(string.Format("대화가 끝나기를 기다리고 있습니다."));
	}

	/// <summary>
	/// Both end messages advance by one entry, whatever kind of entry is current.
	/// </summary>
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(msg == ActionEventMessage.EndTalkDialog)
		{
			InfoComplete();
		}
		else if(msg == ActionEventMessage.EndChatEffect)
		{
			InfoComplete();
		}
		
		if(msg == ActionEventMessage.ChatSkip)
		{
			// The index is set to Count, so InfoComplete's increment gives Count+1, which is still
			// at least Count, and the panel closes at once.
			m_currIndex = m_infoList.Count;
			InfoComplete();
		}
	}
}
