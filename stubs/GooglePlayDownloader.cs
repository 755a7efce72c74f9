// Stand-in for the Google Play expansion-file (OBB) downloader plug-in, a store service that is not here. On the
// Android platform the expansion files are found in the folder the setting OBB_PATH names (the host may set folder),
// as main.*.obb and patch.*.obb; FetchOBB, the store's download, only counts the requests: a file is there once
// the host puts it there. Off Android there is no expansion file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string folder = Environment.GetEnvironmentVariable("OBB_PATH");
	public static int fetches;

	public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

	public static string GetExpansionFilePath() { return RunningOnAndroid() ? folder : null; }

	public static string GetMainOBBPath(string expansionFilePath) { return Find(expansionFilePath, "main"); }

	public static string GetPatchOBBPath(string expansionFilePath) { return Find(expansionFilePath, "patch"); }

	static string Find(string path, string kind)
	{
		return path != null && Directory.Exists(path) ? Directory.GetFiles(path, kind + ".*.obb").FirstOrDefault() : null;
	}

	public static void FetchOBB() { fetches++; }
}
