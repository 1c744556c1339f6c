// Stand-in for the analytics plug-in: tracking only says that it started.
using UnityEngine;

namespace SA.Analytics.Google
{
	public static class GA_Manager
	{
		public static void StartTracking()
		{
			Debug.Log("Analytics: tracking started");
		}
	}
}
