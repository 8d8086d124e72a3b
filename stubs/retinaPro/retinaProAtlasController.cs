// Stand-in for retinaPro (NGUI add-on for retina atlases): retinaProAtlasController, which finds the device matching the screen.
using System;
using UnityEngine;

public class retinaProAtlasController
{
	private static readonly retinaProAtlasController instance = new retinaProAtlasController();

	public static retinaProAtlasController sharedInstance
	{
		get { return instance; }
	}

	// The devices set up for this game: name, pixel size and landscape screen sizes (width, height).
	private static readonly DeviceEntry[] devices =
	{
		new DeviceEntry("iPad", 1f, new int[,] { { 1024, 768 } }),
		new DeviceEntry("iPad@2x", 0.5f, new int[,] { { 2048, 1536 } }),
		new DeviceEntry("iPhone@2x", 0.5f, new int[,] { { 960, 640 }, { 1136, 640 } }),
	};

	// Gives the device whose screen matches Screen.width x Screen.height, or null.
	public bool getActiveDevice(out retinaProRuntimeDevice device)
	{
		device = null;
		DeviceEntry entry;
		int screenIndex;
		if (!FindActive(out entry, out screenIndex))
			return false;
		device = new retinaProRuntimeDevice();
		device.name = entry.name;
		device.pixelSize = entry.pixelSize;
		return true;
	}

	// Gives the matching screen size, or null.
	public bool getActiveScreen(out retinaProRuntimeScreen screen)
	{
		screen = null;
		DeviceEntry entry;
		int screenIndex;
		if (!FindActive(out entry, out screenIndex))
			return false;
		screen = new retinaProRuntimeScreen();
		screen.width = entry.screens[screenIndex, 0];
		screen.height = entry.screens[screenIndex, 1];
		return true;
	}

	// Landscape: the larger side of the screen is its width.
	private static bool FindActive(out DeviceEntry entry, out int screenIndex)
	{
		int width = Math.Max(Screen.width, Screen.height);
		int height = Math.Min(Screen.width, Screen.height);
		foreach (DeviceEntry candidate in devices)
		{
			for (int i = 0; i < candidate.screens.GetLength(0); i++)
			{
				if (candidate.screens[i, 0] == width && candidate.screens[i, 1] == height)
				{
					entry = candidate;
					screenIndex = i;
					return true;
				}
			}
		}
		entry = null;
		screenIndex = -1;
		return false;
	}

	private class DeviceEntry
	{
		public readonly string name;
		public readonly float pixelSize;
		public readonly int[,] screens;

		public DeviceEntry(string name, float pixelSize, int[,] screens)
		{
			this.name = name;
			this.pixelSize = pixelSize;
			this.screens = screens;
		}
	}
}
