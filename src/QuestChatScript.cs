using UnityEngine;

using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One line of quest talk in each language, with the sound played with it; keyed by
/// "questIndexName_number" (the number counts the quest's Talk lines from 1).
/// </summary>
public class QuestChatScript : TextScript
{
	public string _soundName = string.Empty;

	public static void LoadScript(string fileName, Dictionary<string, QuestChatScript> list)
	{
		TextAsset asset = Resources.Load(fileName) as TextAsset;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		XmlNode root = doc.SelectSingleNode("ROOT");

		foreach(XmlNode node in root.ChildNodes)
		{
			string chatIndex = string.Empty;
			QuestChatScript script = new QuestChatScript();

			foreach(XmlAttribute attr in node.Attributes)
			{
				if(attr.Name == "Index")
					chatIndex = attr.Value;
				else if(attr.Name == "Sound")
					script._soundName = attr.Value;
				else if(script.LoadLanguageAttribute(attr) == false)
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
			}

			list.Add(chatIndex, script);
		}
	}
}
