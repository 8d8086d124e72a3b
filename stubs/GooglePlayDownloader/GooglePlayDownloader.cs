// Stand-in for the Google Play expansion-file (OBB) plug-in: real file look-ups, no download.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	// FetchOBB says once a run that it can't download.
	private static bool fetchLogged;

	static GooglePlayDownloader()
	{
		Engine.resetting += () => fetchLogged = false;
	}

	// The expansion-file folder: $EXPANSION_FILE_PATH, else ./obb; null while it does not exist.
	public static string GetExpansionFilePath()
	{
		string folder = Environment.GetEnvironmentVariable("EXPANSION_FILE_PATH");
		if (string.IsNullOrEmpty(folder))
			folder = Path.Combine(Directory.GetCurrentDirectory(), "obb");
		return Directory.Exists(folder) ? folder : null;
	}

	// Full path of the main expansion file in folder ("main.*.obb", else any "main*.obb"), or null.
	public static string GetMainOBBPath(string folder)
	{
		if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
			return null;
		string[] files = Directory.GetFiles(folder);
		Array.Sort(files, StringComparer.Ordinal);
		string fallback = null;
		foreach (string file in files)
		{
			string fileName = Path.GetFileName(file);
			if (!fileName.EndsWith(".obb", StringComparison.Ordinal) || !fileName.StartsWith("main", StringComparison.Ordinal))
				continue;
			// "main." and ".obb" must not overlap, as in the pattern main.*.obb.
			if (fileName.StartsWith("main.", StringComparison.Ordinal) && fileName.Length >= "main..obb".Length)
				return Path.GetFullPath(file);
			if (fallback == null)
				fallback = Path.GetFullPath(file);
		}
		return fallback;
	}

	// The real plug-in starts the Google Play download of the missing files.
	public static void FetchOBB()
	{
		if (fetchLogged)
			return;
		fetchLogged = true;
		Debug.Log("[GooglePlayDownloader] no Google Play here to download the expansion file from");
	}
}
