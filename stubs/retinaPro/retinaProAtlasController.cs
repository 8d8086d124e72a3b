// Stand-in for retinaPro (NGUI add-on for retina atlases): retinaProAtlasController, which finds the device matching the screen.
using System;
using UnityEngine;

public class retinaProAtlasController
{
	public static readonly retinaProAtlasController sharedInstance = new retinaProAtlasController();

	// The devices set up for this game, a screen size (landscape) a row.
	private static readonly (string name, float pixelSize, int width, int height)[] screens =
	{
		("iPad", 1f, 1024, 768),
		("iPad@2x", 0.5f, 2048, 1536),
		("iPhone@2x", 0.5f, 960, 640),
		("iPhone@2x", 0.5f, 1136, 640),
	};

	// Landscape: the larger side of the screen is its width. -1 when no device matches.
	private static int Active()
	{
		int width = Math.Max(Screen.width, Screen.height), height = Math.Min(Screen.width, Screen.height);
		return Array.FindIndex(screens, s => s.width == width && s.height == height);
	}

	// Gives the device whose screen matches Screen.width x Screen.height, or null.
	public void getActiveDevice(out retinaProRuntimeDevice device)
	{
		int i = Active();
		device = i < 0 ? null : new retinaProRuntimeDevice { name = screens[i].name, pixelSize = screens[i].pixelSize };
	}

	// Gives the matching screen size, or null.
	public void getActiveScreen(out retinaProRuntimeScreen screen)
	{
		int i = Active();
		screen = i < 0 ? null : new retinaProRuntimeScreen { width = screens[i].width };
	}
}
