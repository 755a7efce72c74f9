// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): a service that is not here; it only
// records its calls in Calls.
using System.Collections.Generic;

namespace Umeng
{
	public class Analytics
	{
		public static List<string> Calls = new List<string>();

		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			Calls.Add("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		public static void SetLogEnabled(bool value) { Calls.Add("SetLogEnabled " + value); }

		public static void onResume(string appKey, string channelId) { Calls.Add("onResume " + appKey + " " + channelId); }

		public static void onPause() { Calls.Add("onPause"); }

		public static void onKillProcess() { Calls.Add("onKillProcess"); }
	}

	public class GA : Analytics
	{
		public static void StartLevel(string level) { Calls.Add("StartLevel " + level); }

		public static void FinishLevel(string level) { Calls.Add("FinishLevel " + level); }
	}
}
