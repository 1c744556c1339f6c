using UnityEngine;

/// <summary>
/// Notice that a Masu dungeon has opened among the event dungeons. Seeing it counts as meeting
/// the Masu (MeetMasu).
/// </summary>
public class MasuPanel : GuiPanel
{
	public void OpenPanel()
	{
		ShowPanel();
		UserInfo.Instance.achivementData.AddMeetMasu();
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.MeetMasu);
	}
}
