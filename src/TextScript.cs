using UnityEngine;

using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One text of a language table: the same text in each language, keyed by its text index. A
/// language left out of the table stays empty, and ScriptManager shows Korean for it.
/// </summary>
public class TextScript
{
	public string _korea		= string.Empty;
	public string _english		= string.Empty;
	public string _japanese		= string.Empty;
	public string _chinese_ch	= string.Empty;
	public string _chinese_th	= string.Empty;

	//--------------------------------------------------------
	//현재 언어의 텍스트
	public static string GetText(string textIndex)
	{
		return ScriptManager.Instance.GetText(textIndex);
	}

	//--------------------------------------------------------
	//언어 속성이면 읽고 true
	protected bool LoadLanguageAttribute(XmlAttribute attr)
	{
		switch(attr.Name)
		{
		case "Korea":
			_korea = attr.Value;
			return true;
		case "English":
			_english = attr.Value;
			return true;
		case "Japanese":
			_japanese = attr.Value;
			return true;
		case "Chinese_ch":
			_chinese_ch = attr.Value;
			return true;
		case "Chinese_th":
			_chinese_th = attr.Value;
			return true;
		}
		return false;
	}

	//--------------------------------------------------------
	//텍스트 스크립트 로드 (ROOT 의 자식 하나가 텍스트 하나)
	public static void LoadScript(string fileName, Dictionary<string, TextScript> list)
	{
		TextAsset asset = Resources.Load(fileName) as TextAsset;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		XmlNode root = doc.SelectSingleNode("ROOT");

		foreach(XmlNode node in root.ChildNodes)
		{
			string textIndex = string.Empty;
			TextScript script = new TextScript();

			foreach(XmlAttribute attr in node.Attributes)
			{
				if(attr.Name == "Index")
					textIndex = attr.Value;
				else if(script.LoadLanguageAttribute(attr) == false)
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
			}

			// 같은 인덱스가 두 번 나오면 Add 가 예외를 던진다.
			list.Add(textIndex, script);
		}
	}
}
