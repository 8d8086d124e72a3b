// Stand-in for the Google Play expansion-file (OBB) plug-in: real file look-ups, no download.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	// The expansion-file folder: a setting, EXPANSION_FILE_PATH, else ./obb; null while it does not exist.
	public static string GetExpansionFilePath()
	{
		string folder = Environment.GetEnvironmentVariable("EXPANSION_FILE_PATH");
		if (string.IsNullOrEmpty(folder))
			folder = Path.Combine(Directory.GetCurrentDirectory(), "obb");
		return Directory.Exists(folder) ? folder : null;
	}

	// Full path of the main expansion file (main.*.obb) in folder, or null.
	public static string GetMainOBBPath(string folder)
	{
		return Directory.GetFiles(folder, "main.*.obb").OrderBy(f => f, StringComparer.Ordinal).Select(Path.GetFullPath).FirstOrDefault();
	}

	// The real plug-in starts the Google Play download of the missing files.
	public static void FetchOBB()
	{
		Debug.Log("[GooglePlayDownloader] no Google Play here to download the expansion file from");
	}
}
