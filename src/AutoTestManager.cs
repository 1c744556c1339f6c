using UnityEngine;

/// <summary>
/// Marks an automated play-through: while it exists, quest actions, battles and reward panels click
/// for the player.
/// </summary>
public class AutoTestManager : FFMonoBehaviour
{
	static AutoTestManager instance;
	public static AutoTestManager Instance
	{
		get { return instance; }
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void SetLog()
	{
		StageScript stageScript = UserInfo.Instance.stageData.stageScript;
		LogSystem.Instance.Log(string.Format("AutoTest Stage={0} Time={1}", stageScript._stageIndexName, Time.realtimeSinceStartup));
	}
}
