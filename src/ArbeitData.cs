using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Part-time work: a team mate works in a slot for gold or soul over a recruiting time. The slot
/// count is saved under "ArbeitNum" (one slot at first, five at most) and each slot under
/// "ArbeitSaveData_{slot}".
/// </summary>
public class ArbeitData
{
	List<ArbeitSaveData> m_arbeitList = new List<ArbeitSaveData>();

	public void FirstSettingAfterPlay()
	{
		m_arbeitList.Clear();

		int arbeitNum = LoadArbeitNum();
		for (int i = 0; i < arbeitNum; i++)
		{
			m_arbeitList.Add(LoadArbeitData(i));
		}
	}

	// Google //

	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement arbeitNode = doc.CreateElement("Arbeit");

		int arbeitNum = LoadArbeitNum();
		arbeitNode.SetAttribute("Num", arbeitNum.ToString());

		// 빈 슬롯은 쓰지 않는다.
		for (int i = 0; i < arbeitNum; i++)
		{
			ArbeitSaveData saveData = LoadArbeitData(i);
			if (saveData._unitIndex == 0)
				continue;

			XmlElement slotNode = doc.CreateElement("Slot");
			slotNode.SetAttribute("Index", i.ToString());
			slotNode.SetAttribute("UnitIndex", saveData._unitIndex.ToString());
			slotNode.SetAttribute("Gold", saveData._gold.ToString());
			slotNode.SetAttribute("AssetPerMinute", saveData._assetPerMinute.ToString());
			slotNode.SetAttribute("StartTime", saveData._startTime.totalSeconds.ToString());
			slotNode.SetAttribute("RecruitingTime", saveData._recruitingTime.totalSeconds.ToString());
			arbeitNode.AppendChild(slotNode);
		}

		rootNode.AppendChild(arbeitNode);
	}

	/// <summary>
	/// Local slots are deleted first; without an "Arbeit" node the player is back to one empty slot.
	/// </summary>
	public void GoogleLoadData(XmlNode rootNode)
	{
		int arbeitNum = LoadArbeitNum();
		for (int i = 0; i < arbeitNum; i++)
		{
			Util.DeleteBinaryFormat(string.Format("ArbeitSaveData_{0}", i));
		}
		Util.DeleteBinaryFormat("ArbeitNum");
		m_arbeitList.Clear();

		XmlNode arbeitNode = rootNode.SelectSingleNode("Arbeit");
		if (arbeitNode == null)
			return;

		foreach (XmlAttribute attr in arbeitNode.Attributes)
		{
			switch (attr.Name)
			{
				case "Num":
					Util.SaveBinaryFormat("ArbeitNum", int.Parse(attr.Value));
					break;
				default:
					UnityEngine.Debug.LogError("No Name!!!");
					break;
			}
		}

		for (int i = 0; i < arbeitNode.ChildNodes.Count; i++)
		{
			int arrayIndex = 0;
			ArbeitSaveData saveData = new ArbeitSaveData();

			foreach (XmlAttribute attr in arbeitNode.ChildNodes[i].Attributes)
			{
				switch (attr.Name)
				{
					case "Index":
						arrayIndex = int.Parse(attr.Value);
						break;
					case "UnitIndex":
						saveData._unitIndex = int.Parse(attr.Value);
						break;
					case "Gold":
						saveData._gold = bool.Parse(attr.Value);
						break;
					case "AssetPerMinute":
						saveData._assetPerMinute = int.Parse(attr.Value);
						break;
					case "StartTime":
						saveData._startTime.totalSeconds = int.Parse(attr.Value);
						break;
					case "RecruitingTime":
						saveData._recruitingTime.totalSeconds = int.Parse(attr.Value);
						break;
					default:
						UnityEngine.Debug.LogError("No Name!!!");
						break;
				}
			}

			Util.SaveBinaryFormat(string.Format("ArbeitSaveData_{0}", arrayIndex), saveData);
		}
	}

	// Save //

	public int LoadArbeitNum()
	{
		object data = Util.LoadBinaryFormat("ArbeitNum");
		if (data == null)
		{
			Util.SaveBinaryFormat("ArbeitNum", 1);
			return 1;
		}
		return (int)data;
	}

	/// <summary>
	/// A slot never written (or emptied) comes back as an empty record, never null.
	/// </summary>
	public ArbeitSaveData LoadArbeitData(int arrayIndex)
	{
		object data = Util.LoadBinaryFormat(string.Format("ArbeitSaveData_{0}", arrayIndex));
		if (data == null)
		{
			return new ArbeitSaveData();
		}
		return (ArbeitSaveData)data;
	}

	void SaveArbeitData(int arrayIndex, ArbeitSaveData saveData)
	{
		Util.SaveBinaryFormat(string.Format("ArbeitSaveData_{0}", arrayIndex), saveData);
		m_arbeitList[arrayIndex] = saveData;
	}

	// Public Method //

	public int GetArbeitNum()
	{
		return m_arbeitList.Count;
	}

	public ArbeitSaveData GetArbeitSaveData(int arrayIndex)
	{
		return m_arbeitList[arrayIndex];
	}

	/// <summary>
	/// Opens one more empty slot; ArbeitPanel keeps the count at five or below.
	/// </summary>
	public void AddArbeit()
	{
		Util.SaveBinaryFormat("ArbeitNum", LoadArbeitNum() + 1);
		m_arbeitList.Add(new ArbeitSaveData());
	}

	/// <summary>
	/// The work starts now, by TimerManager's clock.
	/// </summary>
	public void SetArbeit(int arrayIndex, string name, int unitIndex, bool gold, int assetPerMinute, TimeData recruitingTime)
	{
		ArbeitSaveData saveData = new ArbeitSaveData();
		saveData._name = name;
		saveData._unitIndex = unitIndex;
		saveData._gold = gold;
		saveData._assetPerMinute = assetPerMinute;
		saveData._recruitingTime = recruitingTime;
		saveData._startTime = TimerManager.Instance.totalSecond;

		SaveArbeitData(arrayIndex, saveData);
	}

	public void EndArbeit(int arrayIndex)
	{
		SaveArbeitData(arrayIndex, new ArbeitSaveData());
	}

	public bool IsArbeit(int unitIndex)
	{
		for (int i = 0; i < m_arbeitList.Count; i++)
		{
			if (m_arbeitList[i]._unitIndex == unitIndex)
				return true;
		}
		return false;
	}
}
