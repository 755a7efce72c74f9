// Stand-in for the Google Play OBB downloader plug-in: off Android there is no expansion file, so it
// reports none and fetches nothing.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return false; }

	public static string GetExpansionFilePath() { return null; }

	public static string GetMainOBBPath(string expansionFilePath) { return null; }

	public static string GetPatchOBBPath(string expansionFilePath) { return null; }

	public static void FetchOBB() { }
}
