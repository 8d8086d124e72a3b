using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a new install of the app: no objects, no saved progress, no singleton,
/// the plug-ins unpaid. It drives the example's scenes with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();
	protected readonly Host host;

	protected GameTest()
	{
		Console.SetOut(log);
		Scenes.Register();
		Engine.Reset();
		File.Delete(PlayerPrefs.path);
		Restart();
		host = new Host(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.exceptions);
	}

	protected static SingletonManager Game { get { return SingletonManager.Instance; } }

	/// <summary>The app starts again: objects and memory go, the saved file stays.</summary>
	protected static void Restart()
	{
		Engine.Reset();
		typeof(SingletonManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Boots and stops in the main menu, as the app starts.</summary>
	protected void Boot()
	{
		Engine.LoadScene("BootScene");
		Host.Frames(2);
	}

	/// <summary>Billing takes payments: set by the tests alone.</summary>
	protected static void Paid()
	{
		typeof(AlleTro.Bridge).GetField("paid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
			host.Run(line);
	}

	/// <summary>Boots, then plays level n with truck 0 from the map: the level is in play at its start.</summary>
	protected void Play(int level = 1)
	{
		Boot();
		Game.IsFirstTimePlaying = 0;
		Game.indexSelectedLevel = level;
		Engine.LoadScene("Level" + level);
		Run("wait 3.1", "hold RightArrow", "release RightArrow");
	}

	protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

	protected static string Label(string name) { return Get<UILabel>(name).text; }

	protected static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
}
