// Stand-in for the ads plug-in: ready once initialised; an ad shows at once and ends Finished, or as the environment variable GAME_AD_RESULT (Skipped or Failed) says.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool s_initialized;
		static bool s_showing;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return s_initialized; }
		}

		public static bool isShowing
		{
			get { return s_showing; }
		}

		public static void Initialize(string gameId)
		{
			s_initialized = true;
		}

		public static bool IsReady(string zoneId = null)
		{
			return s_initialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			s_showing = true;
			ShowResult result = ShowResult.Finished;
			string setting = Environment.GetEnvironmentVariable("GAME_AD_RESULT");
			if (!string.IsNullOrEmpty(setting))
			{
				result = (ShowResult)Enum.Parse(typeof(ShowResult), setting);
			}
			Debug.Log(string.Format("Advertisement: showed an ad ({0}), {1}", zoneId ?? "default", result));
			s_showing = false;

			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
