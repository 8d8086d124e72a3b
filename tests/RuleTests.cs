using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the menus rest on, at their edges: upgrade prices, the saved progress, the map's locks
/// and stars, the music switch and fades, device textures, billing outcomes and truck purchases.
/// </summary>
public class RuleTests : GameTest
{
	// UpgradeController, as the example sets it: prices 100..600, 5, 10; the last 2 cost nuts
	[Fact]
	public void UpgradesCostCoinsBelowTheLastTwoLevelsNutsFromThereAndNothingPastTheEnd()
	{
		Boot();
		UpgradeController upgrades = Game.upgradeController;
		Assert.Equal(10, upgrades.CalculatePrice(7));
		Assert.Equal(0, upgrades.CalculatePrice(8));
		Assert.True(upgrades.isNextUpgradeNormal(5));
		Assert.False(upgrades.isNextUpgradeNormal(6));

		Game.CoinsEarned = 600;
		Game.PremiumCoinsEarned = 1000;
		Assert.True(upgrades.CanUpgrade(5));
		Assert.Equal(0, Game.CoinsEarned);
		Assert.False(upgrades.CanUpgrade(5));
		Assert.Equal(1000, Game.PremiumCoinsEarned);

		Game.CoinsEarned = 1000;
		Game.PremiumCoinsEarned = 5;
		Assert.True(upgrades.CanUpgrade(6));
		Assert.Equal(0, Game.PremiumCoinsEarned);
		Assert.False(upgrades.CanUpgrade(7));
		Assert.Equal(1000, Game.CoinsEarned);

		Assert.True(upgrades.CanUpgrade(8));
		Assert.Equal(1000, Game.CoinsEarned);
		Assert.Equal(0, Game.PremiumCoinsEarned);
	}

	// SingletonManager: the cap, then every saved int, float and bool back after a restart
	[Fact]
	public void UpgradeLevelsStopAtEightAndEverySavedValueIsReadBackAfterARestart()
	{
		PropertyInfo[] saved = MenuTests.Saved();
		foreach (PropertyInfo upgrade in saved.Where(p => p.Name.StartsWith("Car") && !p.Name.EndsWith("Purchased")))
		{
			upgrade.SetValue(Game, 8);
			upgrade.SetValue(Game, 9);
			Assert.True(8.Equals(upgrade.GetValue(Game)), upgrade.Name);
		}

		for (int round = 0; round < 2; round++)
		{
			Func<int, object>[] values = { i => (i + round) % 7 + 2, i => i + round + 0.5f, i => (i + round) % 2 == 0 };
			Func<int, PropertyInfo, object> value = (i, p) => p.PropertyType == typeof(int) ? values[0](i) : p.PropertyType == typeof(float) ? values[1](i) : values[2](i);
			for (int i = 0; i < saved.Length; i++)
				saved[i].SetValue(Game, value(i, saved[i]));
			Game.indexSelectedCar = 3 - round;
			Game.SaveData();
			Restart();
			for (int i = 0; i < saved.Length; i++)
				Assert.True(value(i, saved[i]).Equals(saved[i].GetValue(Game)), saved[i].Name + " in round " + round);
			Assert.Equal(3 - round, Game.indexSelectedCar);
		}
	}

	// SelectLevelManager: which levels open and how stars light
	[Fact]
	public void MapOpensALevelOnlyAfterAStarOnThePreviousOneAndLightsTwoStarsLeftAndRight()
	{
		Game.Level1GoldStars = 2;
		Game.Level3GoldStars = 3;
		Game.Level4GoldStars = 1;
		Game.Level9GoldStars = 1;
		Boot();
		Run("load SelectLevel", "frames 1");

		bool[] open = Enumerable.Range(1, 10).Select(n => !Active("Level" + n + "Padlock")).ToArray();
		Assert.Equal(new[] { true, true, false, true, true, false, false, false, false, true }, open);
		Assert.Equal("GEG", Stars(1));
		Assert.Equal("EEE", Stars(2));
		Assert.Equal("GGG", Stars(3));
		Assert.Equal("GEE", Stars(4));
	}

	// G for a gold star, E for an empty one, left to right; anything else shows both or neither
	static string Stars(int level)
	{
		return string.Concat(new[] { "Left", "Center", "Right" }.Select(place =>
		{
			bool gold = Active("Level" + level + place + "StarGold"), empty = Active("Level" + level + place + "StarEmpty");
			return gold == empty ? "?" : gold ? "G" : "E";
		}));
	}

	// AudioManager: SwitchOnOffMusic's branches and the linear fades (music volume 0.8)
	[Fact]
	public void MusicSwitchTurnsMusicOnOnlyWhenMutedAndFadesAreLinear()
	{
		Boot();
		AudioManager audio = Game.audioManager;
		AudioSource music = audio.sourceMusic;
		audio.fadeInTotalTime = 3;

		Assert.False(audio.SwitchOnOffMusic(false, false));
		Run("wait 0.25");
		Assert.Equal(0.4, music.volume, 2);
		Run("wait 0.3");
		Assert.False(music.isPlaying);
		Assert.Equal(0, AudioListener.volume);

		Assert.False(audio.SwitchOnOffMusic(true, false));
		Run("frames 2");
		Assert.True(audio.AudioMute);
		Assert.False(music.isPlaying);

		Assert.True(audio.SwitchOnOffMusic(false, false));
		Assert.False(audio.AudioMute);
		Run("wait 1.5");
		Assert.Equal(0.4, music.volume, 2);
		Assert.True(music.isPlaying);
		Assert.Equal(1, AudioListener.volume);

		Assert.False(audio.SwitchOnOffMusic(true, true));
		Assert.False(music.isPlaying);
		Assert.Equal(0, AudioListener.volume);
	}

	// GUITextureResolution: device by screen size, pixel size from the device, fallback iPad@2x
	[Fact]
	public void BackgroundTextureFollowsTheDeviceAndFallsBackToIPad2x()
	{
		try
		{
			Boot();
			Run("frames 1");
			Assert.Equal("BackgroundiPad@2x", Get<UITexture>("Background").mainTexture.name);

			string[,] screens = { { "2048 1536", "BackgroundiPad@2x", "1024" }, { "1024 768", "BackgroundiPad", "1024" }, { "1136 640", "BackgroundiPhone1136", "568" } };
			for (int i = 0; i < screens.GetLength(0); i++)
			{
				Run("screen " + screens[i, 0], "load MainMenu", "frames 1");
				UITexture background = Get<UITexture>("Background");
				Assert.Equal(screens[i, 1], background.mainTexture.name);
				Assert.Equal(screens[i, 2], background.width.ToString());
			}
		}
		finally
		{
			Screen.width = 1280;
			Screen.height = 720;
		}
	}

	// AppEventHandler, billing unpaid: the purchase and the consumption fail with their message
	[Fact]
	public void UnpaidBillingFailsPurchasesAndConsumptionsWithTheBillingUnavailableMessage()
	{
		const string unavailable = "[Message] \"Purchase Failed\": In App Purchases are not enabled on this device.";
		Boot();
		Run("press MainMenu EnableShop_Button", "press ShopMenu BuyThirdPackPremiumCoins", "frames 2");
		Assert.Equal(0, Game.PremiumCoinsEarned);
		Assert.Single(log.ToString().Split('\n'), line => line.Trim() == unavailable);

		AlleTro.Bridge.Consume(AppEventHandler.StackOfCoinsId);
		Run("frames 2");
		Assert.Equal(0, Game.CoinsEarned);
		Assert.Equal(2, log.ToString().Split('\n').Count(line => line.Trim() == unavailable));
	}

	// AppEventHandler, billing paid: x2 refunded when the store does not own it, bought once, then owned
	[Fact]
	public void PaidX2IsRefundedWhenNotOwnedBoughtFromTheUpgradesAndRefusedOnceOwned()
	{
		Paid();
		Game.X2Multiplier = 2;
		Boot();
		Run("frames 2");
		Assert.Equal(1, Game.X2Multiplier);
		Restart();
		Assert.Equal(1, PlayerPrefs.GetInt("X2Multiplier"));

		Paid();
		Boot();
		Run("frames 2", "load CarUpgrades", "frames 1", "press ShopMenu BuyX2Coins", "frames 2");
		UpgradeManager upgrades = Get<UpgradeManager>("CarUpgrades");
		Assert.Equal(2, Game.X2Multiplier);
		Assert.Equal("DONE!", upgrades.x2_Price.text);
		Assert.False(upgrades.x2_Button.enabled);

		Run("press ShopMenu BuyX2Coins", "frames 2");
		Assert.Contains("[Message] \"Purchase Failed\": There is a purchase of this product in progress.", log.ToString());
		Assert.Equal(2, Game.X2Multiplier);
	}

	// CarsPurchasesManager: truck 2 costs 1000 coins, truck 3 costs 20 nuts
	[Fact]
	public void TrucksAreBoughtWithTheirOwnCoinTypeAndTooFewChangesNothing()
	{
		Boot();
		CarsPurchasesManager cars = Get<CarsPurchasesManager>("CarPurchasesManager");
		Game.CoinsEarned = 999;
		Game.PremiumCoinsEarned = 19;
		Assert.False(cars.TryToPurchase(2));
		Assert.False(cars.TryToPurchase(3));
		Assert.Equal(999, Game.CoinsEarned);
		Assert.Equal(19, Game.PremiumCoinsEarned);
		Assert.Equal(0, Game.Car02Purchased);
		Assert.Equal(0, Game.Car03Purchased);

		Game.PremiumCoinsEarned = 20;
		Assert.True(cars.TryToPurchase(3));
		Assert.Equal(0, Game.PremiumCoinsEarned);
		Assert.Equal(999, Game.CoinsEarned);
		Assert.Equal(1, Game.Car03Purchased);
	}
}
