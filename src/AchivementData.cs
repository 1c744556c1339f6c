/*
 * Keeps achievement progress in binary-format keys and copies it to and from an XML "Achive"
 * element. GoogleSaveData writes only entries that hold progress. GoogleLoadData first deletes
 * every local key, then writes back what the XML holds, so anything missing there ends at -1 or 0.
 */
using System.Xml;

/// <summary>
/// Achievement progress: the last completed stage of each achievement ("CompleteAchivement{index}",
/// -1 when none), the running total of every item ever gained ("AcquireItem{itemIndex}") and the
/// number of masu met ("MeetMasu").
/// </summary>
public class AchivementData
{
	// Google //

	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement achiveNode = doc.CreateElement("Achive");
		achiveNode.SetAttribute("MeetMasu", LoadMeetMasu().ToString());

		for (AchiveIndex i = AchiveIndex.TutorialClear; i < AchiveIndex.Max; ++i)
		{
			int completeIndex = LoadCompleteAchivement(i);
			if (completeIndex == -1)
				continue;

			XmlElement completeNode = doc.CreateElement("Complete");
			// The index is written as the enum's name, and loading joins it straight onto
			// "CompleteAchivement", giving the same key as string.Format.
			completeNode.SetAttribute("Index", i.ToString());
			completeNode.SetAttribute("Array", completeIndex.ToString());
			achiveNode.AppendChild(completeNode);
		}

		// Only item indexes in the item script list are saved or cleared.
		foreach (int itemIndex in ScriptManager.Instance.GetItemScriptList().Keys)
		{
			int num = LoadAcquireItem(itemIndex);
			// Zero counts are left out; loading reads an absent key as 0.
			if (num == 0)
				continue;

			XmlElement acquireNode = doc.CreateElement("Acquire");
			acquireNode.SetAttribute("Index", itemIndex.ToString());
			acquireNode.SetAttribute("Num", num.ToString());
			achiveNode.AppendChild(acquireNode);
		}

		rootNode.AppendChild(achiveNode);
	}

	public void GoogleLoadData(XmlNode rootNode)
	{
		// 기존 정보는 다 지우고 시작한다.
		for (AchiveIndex i = AchiveIndex.TutorialClear; i < AchiveIndex.Max; ++i)
		{
			Util.DeleteBinaryFormat(string.Format("CompleteAchivement{0}", i));
		}
		foreach (int itemIndex in ScriptManager.Instance.GetItemScriptList().Keys)
		{
			Util.DeleteBinaryFormat(string.Format("AcquireItem{0}", itemIndex));
		}
		Util.DeleteBinaryFormat("MeetMasu");

		XmlNode achiveNode = rootNode.SelectSingleNode("Achive");
		// Without the element, all progress stays cleared.
		if (achiveNode == null)
			return;

		foreach (XmlAttribute attr in achiveNode.Attributes)
		{
			switch (attr.Name)
			{
				case "MeetMasu":
					Util.SaveBinaryFormat("MeetMasu", int.Parse(attr.Value));
					break;
				default:
					UnityEngine.Debug.LogError("No Name!!!");
					break;
			}
		}

		for (int i = 0; i < achiveNode.ChildNodes.Count; i++)
		{
			XmlNode childNode = achiveNode.ChildNodes[i];
			string index = string.Empty;
			// A child without Num or Array stores 0.
			int value = 0;

			foreach (XmlAttribute attr in childNode.Attributes)
			{
				switch (attr.Name)
				{
					case "Index":
						index = attr.Value;
						break;
					case "Array":
					// Array and Num share one value; the child's element name decides which key
					// gets it.
					case "Num":
						value = int.Parse(attr.Value);
						break;
					default:
						UnityEngine.Debug.LogError("No Name!!!");
						break;
				}
			}

			switch (childNode.Name)
			{
				case "Complete":
					Util.SaveBinaryFormat("CompleteAchivement" + index, value);
					break;
				case "Acquire":
					Util.SaveBinaryFormat("AcquireItem" + index, value);
					break;
			}
		}
	}

	// Achivement //

	public int LoadCompleteAchivement(AchiveIndex index)
	{
		object data = Util.LoadBinaryFormat(string.Format("CompleteAchivement{0}", index));
		if (data == null)
			return -1;

		return (int)data;
	}

	/// <summary>
	/// Marks the next stage of the achievement complete.
	/// </summary>
	public void SaveAchivement(AchiveIndex index)
	{
		// From -1 the first call stores 0, the first stage; a stored 1 becomes 2.
		Util.SaveBinaryFormat(string.Format("CompleteAchivement{0}", index), LoadCompleteAchivement(index) + 1);
	}

	public void AddAcquireItem(int itemIndex, int num)
	{
		// Adds to the running total; a negative num lowers it.
		Util.SaveBinaryFormat(string.Format("AcquireItem{0}", itemIndex), LoadAcquireItem(itemIndex) + num);
	}

	public int LoadAcquireItem(int itemIndex)
	{
		object data = Util.LoadBinaryFormat(string.Format("AcquireItem{0}", itemIndex));
		if (data == null)
			return 0;

		return (int)data;
	}

	public void AddMeetMasu()
	{
		Util.SaveBinaryFormat("MeetMasu", LoadMeetMasu() + 1);
	}

	public int LoadMeetMasu()
	{
		object data = Util.LoadBinaryFormat("MeetMasu");
		if (data == null)
			return 0;

		return (int)data;
	}
}
