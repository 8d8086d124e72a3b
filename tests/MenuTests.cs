/*
 * Checks the boot, the menus, the shops, the sound and the saved progress by running scenes with
 * the host's commands and reading the captured log, labels and PlayerPrefs. Many asserts look for
 * lines the plug-ins write to the console, and Count tallies how often one appears. Restart
 * between steps drops objects and the singleton but keeps the saved file, so PlayerPrefs and
 * singleton values read after it are what the game saved. Saved and Default list every saved
 * singleton value and its new-install value for the first-run round trip.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the start, the menus, the shops and the saved progress do,
/// driven as the example drives them.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Counts matches that do not overlap, comparing ordinally: each search resumes after the last
	/// match, so "aa" is found once in "aaa".
	/// </summary>
	static int Count(string text, string part)
	{
		int count = 0;
		for (int at = text.IndexOf(part, StringComparison.Ordinal); at >= 0; at = text.IndexOf(part, at + part.Length, StringComparison.Ordinal))
			count++;
		return count;
	}

	/// <summary>
	/// True when the points lie less than 0.1 apart.
	/// </summary>
	internal static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.1f; }

	[Fact]
	public void BootRegistersTheStoreTriesSignInAtMostThreeTimesAndLoadsTheMainMenu()
	{
		Boot();

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Game.GABridge);
		Assert.Equal(1, Game.PlayerConnectionAttemps);
		Assert.Contains("product added: " + AppEventHandler.CrateOfNutsId, log.ToString());
		Assert.Contains("listening to ON_PRODUCT_CONSUMED", log.ToString());
		Assert.Contains("analytics session started", log.ToString());
		Assert.Contains("Playhaven content cross: offline", log.ToString());

		// Three more boots raise the attempts from 1 only to 3, and three refusals are logged in
		// all: the fourth boot no longer tries.
		for (int i = 0; i < 3; i++)
		{
			Restart();
			Boot();
		}
		Assert.Equal(3, Game.PlayerConnectionAttemps);
		Assert.Equal(3, Count(log.ToString(), "sign-in refused"));
	}

	[Fact]
	public void PauseSavesSchedulesNotificationsAndOpensThePauseMenuResumeCancelsThemQuitSaves()
	{
		Play(1);
		Game.CoinsEarned = 7;

		// Pausing schedules 7 notifications, and the coins read after Restart show that it also
		// saved.
		Run("pause");
		Assert.True(Active("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(7, Count(log.ToString(), "notification scheduled in"));
		Restart();
		Assert.Equal(7, PlayerPrefs.GetInt("CoinsEarned"));

		Boot();
		// Only the log written after this mark counts, so the cancel line must come from the
		// resume.
		int mark = log.ToString().Length;
		Run("resume");
		Assert.Contains("local notifications cancelled", log.ToString().Substring(mark));

		Game.CoinsEarned = 9;
		// Quitting saves the coins changed after the pause.
		Run("quit");
		Restart();
		Assert.Equal(9, PlayerPrefs.GetInt("CoinsEarned"));
	}

	[Fact]
	public void BackKeyAsksToQuitNoStaysAndYesSchedulesNotificationsAndQuits()
	{
		Boot();

		Run("hold Escape", "release Escape");
		Assert.Contains("[Dialog] \"Quit\"", log.ToString());
		// Answering no keeps the app running and schedules nothing; yes below quits and schedules
		// the 7 notifications.
		Run("answer no", "frames 2");
		Assert.False(Engine.HasQuit);
		Assert.DoesNotContain("notification scheduled", log.ToString());

		Run("hold Escape", "release Escape", "answer yes");
		Assert.True(Engine.HasQuit);
		Assert.Equal(7, Count(log.ToString(), "notification scheduled in"));
	}

	// The values the game saves: every settable number and flag of the singleton but the session ones
	internal static PropertyInfo[] Saved()
	{
		// Session values and every string property are left out; every other writable property of
		// the singleton counts as saved.
		string[] session = { "Badge", "GamesPlayed", "EveryPlayReady", "EveryPlayRecordingFinished", "PlayerBuying", "ShowingAd", "ShowingMoreGames", "ShouldShowLeaderboard" };
		return typeof(SingletonManager).GetProperties().Where(p => p.CanWrite && p.PropertyType != typeof(string) && !session.Contains(p.Name)).ToArray();
	}

	// A new install: 0 or false everywhere, but the first truck is owned, sound is on, coins count once
	static object Default(PropertyInfo value)
	{
		// The four names listed start at 1, every other int at 0, bools at false and floats at 0.
		int one = new[] { "IsFirstTimePlaying", "IsSoundEnabled", "Car00Purchased", "X2Multiplier" }.Contains(value.Name) ? 1 : 0;
		return value.PropertyType == typeof(bool) ? false : value.PropertyType == typeof(float) ? 0f : (object)one;
	}

	[Fact]
	public void FirstRunSavesTheDefaultsAndResetDataWritesThemAgain()
	{
		// The first run finds no saved file and writes the defaults
		Assert.Equal(0, Game.indexSelectedCar);
		// Reading Game above made the first instance and saved the defaults; after Restart the
		// next read loads them from the file.
		Restart();
		foreach (PropertyInfo value in Saved())
			Assert.True(Default(value).Equals(value.GetValue(Game)), value.Name + " on the first run");

		// Every saved value is moved off its default: true, 2.5 or 2.
		foreach (PropertyInfo value in Saved())
			value.SetValue(Game, value.PropertyType == typeof(bool) ? true : value.PropertyType == typeof(float) ? 2.5f : (object)2);
		Game.indexSelectedCar = 2;
		Game.SaveData();
		// ResetData after SaveData must write the defaults again, as the reload after Restart
		// shows.
		Game.ResetData();
		Restart();
		foreach (PropertyInfo value in Saved())
			Assert.True(Default(value).Equals(value.GetValue(Game)), value.Name + " after ResetData");
		Assert.Equal(0, Game.indexSelectedCar);
	}

	[Fact]
	public void MusicStartsAtBootClipsGoAfterTheirLengthAndMutedMusicSilencesTheNextScene()
	{
		Boot();
		AudioManager audio = Game.audioManager;
		Assert.True(audio.sourceMusic.isPlaying);

		// The tap plays a clip that is destroyed within 1.1 s.
		Run("tap 300 300");
		Assert.True(Host.Find("Audio: Yaw").GetComponent<AudioSource>().isPlaying);
		Run("wait 1.1");
		Assert.DoesNotContain(Engine.SceneObjects(), go => go.name == "Audio: Yaw");

		// After 0.6 s the stopped music leaves the manager muted and the listener at volume 0.
		audio.StopMusic();
		Run("wait 0.6");
		Assert.True(audio.AudioMute);
		Assert.False(audio.sourceMusic.isPlaying);
		Assert.Equal(0, AudioListener.volume);
		// PlayMusic(true) brings the music back at volume 0.8.
		audio.PlayMusic(true);
		Assert.Equal(0.8f, audio.sourceMusic.volume);
		audio.StopMusic(true);

		// The volume is raised by hand so that loading the next scene can be seen to silence it
		// again while muted.
		AudioListener.volume = 1;
		Run("load SelectLevel", "frames 1");
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void FadeInRaisesFinishFadeInAtItsEndAndFadeOutLoadsTheNamedScene()
	{
		Boot();
		Run("load SelectLevel", "frames 1");
		ScreenFadeInOut fade = Get<ScreenFadeInOut>("ScreenFade");
		bool finished = false;
		fade.finishFadeIn += () => finished = true;

		// With 0.25 passed, the fade has not finished after 0.4 s, drawing the fade texture at
		// alpha 0.20, and has finished after 0.55 s.
		fade.FadeIn(0.25f);
		Run("wait 0.4");
		Assert.False(finished);
		Assert.Contains("texture Fade at alpha 0.20", GUI.Drawn);
		Run("wait 0.15");
		Assert.True(finished);

		// The fade out still shows SelectLevel after 0.9 s and has loaded MainMenu by 1.1 s.
		fade.FadeOut("MainMenu");
		Run("wait 0.9");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void BrowsingGlidesToEachTruckAndShowsItsEngineNutsLockAndPrice()
	{
		// Life level 3 on truck 1 lights its third nut when the camera reaches it.
		Game.Car01Life = 3;
		Boot();

		// The tap glides to truck 1 in 3 s and plays its engine; the truck is locked, priced 100
		// coins, with no play arrow.
		Run("tap 300 300", "wait 3");
		Assert.True(Near(Host.Find("CameraPosition1").transform.position, Camera.main.transform.position));
		Assert.True(Get<AudioSource>("Engine1").isPlaying);
		Assert.False(Get<AudioSource>("Engine0").isPlaying);
		Assert.True(Active("LifeNut3"));
		Assert.Equal("100", Label("CarPrice"));
		Assert.True(Active("CoinIcon"));
		Assert.False(Active("PlayArrow"));

		// NextCar reaches truck 2, then the rightward swipe truck 3, priced 20 nuts; the swipe
		// back returns to truck 2, priced 1000.
		Run("press MainMenu NextCar", "wait 3", "swipe 300 300 1000 300", "wait 3");
		Assert.True(Near(Host.Find("CameraPosition3").transform.position, Camera.main.transform.position));
		Assert.True(Get<AudioSource>("Engine3").isPlaying);
		Assert.False(Active("LifeNut3"));
		Assert.Equal("20", Label("CarPrice"));
		Assert.True(Active("NutIcon"));
		Assert.False(Active("CoinIcon"));

		Run("swipe 1000 300 300 300", "wait 3");
		Assert.Equal("1000", Label("CarPrice"));
		Assert.True(Get<AudioSource>("Engine2").isPlaying);
	}

	[Fact]
	public void BuyingALockedTruckTakesItsPriceUnlocksAndSavesIt()
	{
		Game.CoinsEarned = 150;
		Boot();

		// Pressing play on the locked truck 1 buys it: 150 minus its price of 100 leaves 50.
		Run("tap 300 300", "wait 3", "press MainMenu LoadSelectLevelMenu");
		Assert.Equal(50, Game.CoinsEarned);
		Assert.Equal("50", Label("CoinsLabel"));
		Assert.True(Active("PlayArrow"));
		Assert.Contains("analytics event: Car Purchased / Brown (First Car)", log.ToString());

		Restart();
		Assert.Equal(1, PlayerPrefs.GetInt("Car01Purchased"));
		Assert.Equal(50, PlayerPrefs.GetInt("CoinsEarned"));
	}

	[Fact]
	public void PlayGoesStraightToLevelOneTheFirstTimeThenToTheMapWithTheChosenTruck()
	{
		Boot();
		// The first Play loads level 1 directly; with IsFirstTimePlaying at 0 and truck 1 owned,
		// the same press opens the map with truck 1 chosen.
		Run("press MainMenu LoadSelectLevelMenu", "wait 1.1");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1, Game.indexSelectedLevel);

		Restart();
		Game.IsFirstTimePlaying = 0;
		Game.Car01Purchased = 1;
		Boot();
		Run("tap 300 300", "wait 3", "press MainMenu LoadSelectLevelMenu", "wait 1.1");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Assert.Equal(1, Game.indexSelectedCar);
	}

	[Fact]
	public void SoundSwitchedOffInOptionsStaysOffAfterARestartAndSwitchesBackOn()
	{
		Boot();
		Run("press MainMenu EnableOptions_Button");
		Assert.True(Active("OptionsMenuRoot"));
		Assert.False(Active("MainMenuRoot"));
		Assert.True(Active("SoundOn"));

		// Switching the sound off also sets the listener volume to 0, and the setting survives a
		// quit and a restart.
		Run("press MainMenu SwitchSound");
		Assert.Equal(0, Game.IsSoundEnabled);
		Assert.True(Active("SoundOff"));
		Assert.False(Active("SoundOn"));
		Assert.Equal(0, AudioListener.volume);

		Run("quit");
		Restart();
		Boot();
		Assert.True(Game.audioManager.AudioMute);
		Assert.False(Game.audioManager.sourceMusic.isPlaying);
		Assert.Equal(0, AudioListener.volume);

		Run("press MainMenu EnableOptions_Button");
		Assert.True(Active("SoundOff"));
		Run("press MainMenu SwitchSound");
		Assert.Equal(1, Game.IsSoundEnabled);
		Assert.True(Active("SoundOn"));
		Assert.True(Game.audioManager.sourceMusic.isPlaying);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void MenuExtrasSignInOnYesRateMailRestoreAndMoreGamesHidesTheBadge()
	{
		Boot();
		// UpdateBadge shows the badge count of 3.
		Game.Badge = 3;
		Run("press MainMenu UpdateBadge");
		Assert.Equal("3", Label("MoreGamesBadge"));
		Assert.True(Active("MoreGamesBadgeSprite"));

		Run("press MainMenu ShowLeaderboards");
		Assert.Contains("[Dialog] \"Leaderboard\"", log.ToString());
		int mark = log.ToString().Length;
		// Answering yes tries to sign in; after the refusal the attempt count from the boot is
		// back at 0.
		Run("answer yes", "frames 2");
		Assert.Equal(0, Game.PlayerConnectionAttemps);
		Assert.Contains("sign-in refused", log.ToString().Substring(mark));

		Run("press MainMenu RateUs", "press MainMenu SendFeedback", "press MainMenu Restore", "frames 2");
		Assert.Contains("[UniRate] no network here", log.ToString());
		Assert.Contains("mail to support@studio.example: ", log.ToString());
		Assert.Contains("feedback! v1.2.1 (Android)", log.ToString());
		Assert.Contains("message \"Restore Failed\"", log.ToString());

		// More games clears the badge to 0 and hides it.
		Run("press MainMenu ShowMoreGames");
		Assert.False(Active("MoreGamesBadge"));
		Assert.False(Active("MoreGamesBadgeSprite"));
		Assert.Equal(0, Game.Badge);
		Assert.Contains("Playhaven content more_games: offline", log.ToString());
	}

	[Fact]
	public void EveryScenesShopShowsBuyWhileTheStoreIsNotLoadedAndAFreeVideoAddsCoins()
	{
		Boot();
		Game.indexSelectedLevel = 1;
		// Each row gives a scene, the name its shop buttons answer to, and its coin label; level 1
		// answers as GUI and shows TotalCoins.
		string[,] scenes = { { "MainMenu", "MainMenu", "CoinsLabel" }, { "SelectLevel", "SelectLevel", "CoinsLabel" }, { "CarUpgrades", "CarUpgrades", "CoinsLabel" }, { "Level1", "GUI", "TotalCoins" } };
		for (int i = 0; i < scenes.GetLength(0); i++)
		{
			Run("load " + scenes[i, 0], "frames 1", "press " + scenes[i, 1] + " EnableShop_Button");
			Assert.True(Active("ShopMenu"));
			// Without payments the store is not loaded, so the prices read BUY.
			Assert.Equal("BUY", Label("CoinsPack1Price"));
			Assert.Equal("10000", Label("CoinsPack3Count"));
			Assert.Equal("BUY", Label("NutsPack2Price"));

			Run("press ShopMenu PurchaseFreeCoins", "frames 2");
			// Each free video adds 100, so after the four scenes the saved total is 400.
			Assert.Equal(100 * (i + 1), Game.CoinsEarned);
			Assert.Equal((100 * (i + 1)).ToString(), Label(scenes[i, 2]));
		}
		Restart();
		Assert.Equal(400, PlayerPrefs.GetInt("CoinsEarned"));
	}

	[Fact]
	public void PaidCoinPackIsPurchasedThenConsumedThenGrantedAndSaved()
	{
		// Paid lets billing take payments, so two frames after boot the store shows real prices.
		Paid();
		Boot();
		Run("frames 2", "press MainMenu EnableShop_Button");
		Assert.Equal("0.99 €", Label("CoinsPack1Price"));

		// The first pack is consumed and grants 1000 coins, shown at once and saved.
		Run("press ShopMenu BuyFirstPackCoins", "frames 2");
		Assert.Contains("consuming " + AppEventHandler.StackOfCoinsId, log.ToString());
		Assert.Equal(1000, Game.CoinsEarned);
		Assert.Equal("1000", Label("CoinsLabel"));

		Restart();
		Assert.Equal(1000, PlayerPrefs.GetInt("CoinsEarned"));
	}

	[Fact]
	public void MapOpensAnUnlockedLevelShakesTheLockOfALockedOneAndGoesBack()
	{
		// One star on level 1 unlocks level 2 but not level 3.
		Game.Level1GoldStars = 1;
		Boot();
		Run("load SelectLevel", "frames 1");

		// A locked level stays on the map and scales its padlock past 1.1.
		Run("press SelectLevel LoadLevel_Three", "wait 1.1");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Assert.True(Host.Find("Level3Padlock").transform.localScale.x > 1.1f);

		// An unlocked level opens the upgrades with its index chosen.
		Run("press SelectLevel LoadLevel_Two", "wait 1.1");
		Assert.Equal("CarUpgrades", Application.loadedLevelName);
		Assert.Equal(2, Game.indexSelectedLevel);

		Run("load SelectLevel", "frames 1", "press SelectLevel LoadPreviousScene", "wait 1.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void UpgradesAreBoughtWithCoinsShownByArrowsAndPricesAndLeadToTheLevelOrBack()
	{
		Game.CoinsEarned = 150;
		Game.Car00Fuel = 8;
		Game.indexSelectedLevel = 1;
		Boot();
		Run("load CarUpgrades", "frames 1");
		UpgradeManager upgrades = Get<UpgradeManager>("CarUpgrades");
		// At life level 0 the upgrade costs 100; fuel at level 8 shows "---" with its button
		// disabled.
		Assert.Equal("100", Label("LifePrice"));
		Assert.True(Active("UpgradeCoin1"));
		Assert.Equal("---", Label("FuelPrice"));
		Assert.False(Get<UIButton>("FuelButton").enabled);
		Assert.True(Active("FuelArrow8"));
		Assert.Equal("BUY", upgrades.x2_Price.text);

		Run("press CarUpgrades UpgradeLife");
		Assert.Equal(1, Game.Car00Life);
		Assert.Equal("50", Label("CoinsLabel"));
		Assert.True(Active("LifeArrow1"));

		// The next life level costs 200, and with 50 left the second press fails: 200 minus 50 is
		// the 150 the message asks for.
		Run("press CarUpgrades UpgradeLife");
		Assert.Equal(1, Game.Car00Life);
		Assert.Equal(50, Game.CoinsEarned);
		Assert.Contains("message \"Not enough coins!\": You need 150 more coins. Buy more in the Store.", log.ToString());

		Restart();
		Game.indexSelectedLevel = 1;
		Boot();
		Run("load CarUpgrades", "frames 1");
		Assert.True(Active("LifeArrow1"));
		Assert.Equal("200", Label("LifePrice"));
		Assert.Equal("50", Label("CoinsLabel"));

		Run("press CarUpgrades LoadPreviousScene", "wait 1.1");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Run("load CarUpgrades", "frames 1", "press CarUpgrades LoadSingleplayerLevel", "wait 1.1");
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void AndroidLoaderWaitsForTheExpansionFileThenLoadsBootScene()
	{
		// The expansion folder is a new temporary directory; the finally block restores the
		// variable and deletes it.
		string folder = Path.Combine(Path.GetTempPath(), "obb-" + Guid.NewGuid().ToString("N"));
		string setting = Environment.GetEnvironmentVariable("EXPANSION_FILE_PATH");
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("EXPANSION_FILE_PATH", folder);
		try
		{
			Run("load AndroidLoader", "wait 1");
			Assert.Equal("AndroidLoader", Application.loadedLevelName);
			Assert.Contains("[GooglePlayDownloader] no Google Play here", log.ToString());
			// Exactly one coroutine waits for the expansion file.
			Assert.Single((System.Collections.IEnumerable)typeof(Engine).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));

			File.WriteAllText(Path.Combine(folder, "main.1.com.game.obb"), "obb");
			// At most 120 steps are given for the loader to notice the file and load BootScene.
			for (int i = 0; i < 120 && Application.loadedLevelName != "BootScene"; i++)
				Engine.Step();
			Assert.Equal("BootScene", Application.loadedLevelName);
			Run("frames 2");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
		finally
		{
			Environment.SetEnvironmentVariable("EXPANSION_FILE_PATH", setting);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void BackgroundOnAnIPhone960ScreenIsTheIPhone960TextureAtHalfItsPixels()
	{
		try
		{
			// 960 by 640 matches the iPhone@2x row with pixel size 0.5, so the 960 by 640
			// background is sized 480 by 320.
			Run("screen 960 640");
			Boot();
			Run("frames 1");
			UITexture background = Get<UITexture>("Background");
			Assert.Equal("BackgroundiPhone960", background.mainTexture.name);
			Assert.Equal(480, background.width);
			Assert.Equal(320, background.height);
		}
		finally
		{
			// The screen goes back to 1280 by 720 for the tests that follow.
			Screen.width = 1280;
			Screen.height = 720;
		}
	}
}
